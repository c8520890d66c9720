-- Stand-in for the host program's own database schema (clerks, logins, entities, population
-- register identifiers, database parameters, schema version). That schema belongs to the host
-- application and is not part of this project; only the tables and columns the ISEP connector
-- reads are created here, for tests on a fresh PostgreSQL 15 database:
--   psql -v ON_ERROR_STOP=1 -f host_schema.sql

CREATE SCHEMA IF NOT EXISTS vas;

-- Clerks (GIsepBase.getUzivatelIsep).
CREATE TABLE vas.ginszmp (
    ixs_zmp      varchar(64) PRIMARY KEY,
    jmeno        varchar(254),
    prijmeni     varchar(254),
    ixs_ref      varchar(64)
);

-- Logins of the clerks (joined to ginszmp on ixs_ref).
CREATE TABLE vas.ginsref (
    ixs_ref      varchar(64) PRIMARY KEY,
    login_name   varchar(254)
);

-- Entities (persons and companies); typ_esu 30 = entity with an ico (GIsepBase.VratAifo).
CREATE TABLE vas.ginsesu (
    ixs_esu      varchar(64) PRIMARY KEY,
    typ_esu      smallint,
    ico          varchar(14)
);

-- Register identifiers (aifo) of entities per information system and agenda.
CREATE TABLE vas.szrvrob (
    ixs_esu      varchar(64),
    ais          integer,
    agenda       varchar(64),
    aifo         varchar(64)
);

-- Register identifiers (aifo) of companies by ico; only aktivita = 100 rows are used.
CREATE TABLE vas.szrsosa (
    ico          integer,
    ais          integer,
    agenda       varchar(64),
    aifo         varchar(64),
    aktivita     smallint
);

-- The host's database parameters, read by name; a missing name gives the caller's default.
CREATE TABLE vas.ginsprm (
    nazev        varchar(64) PRIMARY KEY,
    hodnota      text
);

-- Version of the host schema.
CREATE TABLE vas.ginsver (
    major        integer,
    minor        integer,
    build        integer
);

INSERT INTO vas.ginsver (major, minor, build) VALUES (530, 1, 0);

-- Shared-logic values (the authority and its certificate).
INSERT INTO vas.ginsprm (nazev, hodnota) VALUES
    ('IszrOvm', '00000001'),
    ('IszrDefaultAgenda', 'A1000'),
    ('IszrDefaultRole', 'CR1000'),
    ('IszrSubjekt', 'Obecní úřad Příklad'),
    ('IsepZkratkaOvm', 'OUPRI'),
    ('IsepCertificateHash', ''),
    ('IsepSidloOvm', 'Příklad 1, 100 00 Příklad');

-- Population-register (ISZR) settings.
INSERT INTO vas.ginsprm (nazev, hodnota) VALUES
    ('gin_iszr_ais', '1234');

-- Offences register (ISEP) address: the register stand-in on this machine.
INSERT INTO vas.ginsprm (nazev, hodnota) VALUES
    ('gin_isep_url', 'http://localhost:8701');
