-- Schema of the ISEP connector (Czech offences register): request/response audit, stored
-- offence data and the connector's code lists. Load once into a fresh PostgreSQL 15 database:
--   psql -v ON_ERROR_STOP=1 -f isep_schema.sql

CREATE SCHEMA IF NOT EXISTS vas;

-- Request header / audit row, one per message sent to ISEP (GIsepAudit).
CREATE TABLE vas.ispsreq (
    zprava_isep      varchar(64) NOT NULL,
    cas_vytv_req     timestamp,
    agenda           varchar(64),
    agendova_role    varchar(64),
    ovm              varchar(64),
    uzivatel         varchar(254),
    duvod_ucel       varchar(254),
    typ_req          smallint,
    pozadavek_uid    varchar(64),
    prestupek_id     varchar(64),
    evidencni_cislo  varchar(64),
    cas_vytv_res     timestamp,
    typ_duv          smallint,
    ixs_esu          varchar(64),
    ixp              varchar(64),
    aktivita         smallint,
    dat_zmena        timestamp,
    zmenu_prov       varchar(64),
    CONSTRAINT ispsreq_pk PRIMARY KEY (zprava_isep)
);

-- Persons of a message. No primary key: saving a message twice inserts the rows again.
CREATE TABLE vas.ispsoso (
    zprava_isep      varchar(64),
    poradi_oso       integer,
    aifo             varchar(64),
    jmeno            varchar(254),
    prijmeni         varchar(254),
    rodne_prijmeni   varchar(254),
    rodne_cislo      varchar(64),
    datum_narozeni   timestamp,
    mist_narokrtxt   varchar(254),
    mist_narokrkod   integer,
    mist_nar_kod     integer,
    mist_nar_txt     varchar(254),
    mist_narstkod    integer,
    mist_narsttxt    varchar(254),
    obc_stat_kod     integer,
    obc_stat_txt     varchar(254),
    aktivita         smallint,
    dat_zmena        timestamp,
    zmenu_prov       varchar(64),
    s_prav           smallint,
    ico              integer,
    nazev_osoby      varchar(254),
    sidlo_obec       varchar(254),
    sidlo_ulice      varchar(254),
    sidlo_cp         varchar(64),
    sidlo_cor        varchar(64),
    sidlo_cor_p      varchar(64),
    sidlo_zip        varchar(64),
    sidlo_psc        text,
    sidlo_stat_kod   integer,
    sidlo_stat_txt   varchar(254)
);

-- Proceedings / deciding authorities of an offence.
CREATE TABLE vas.ispsorg (
    zprava_isep      varchar(64),
    poradi_oso       integer,
    poradi_org       integer,
    typ_org_isep     smallint,
    oznaceni         varchar(254),
    sidlo            varchar(254),
    cj               varchar(64),
    dat_rozhodnuti   timestamp,
    dat_prm          timestamp,
    ure_jmeno        varchar(254),
    ure_prijmeni     varchar(254),
    ure_cislo        varchar(64),
    ure_funkce       varchar(254),
    zaplaceno        smallint,
    aktivita         smallint,
    dat_zmena        timestamp,
    zmenu_prov       varchar(64)
);

-- Legal qualifications (law, paragraph, ...) of an offence.
CREATE TABLE vas.ispspar (
    zprava_isep      varchar(64),
    poradi_oso       integer,
    poradi_org       integer,
    poradi_par       integer,
    zakon            varchar(64),
    paragraf         varchar(64),
    odstavec         smallint,
    pismeno          varchar(64),
    typ_zav          smallint,
    aktivita         smallint,
    dat_zmena        timestamp,
    zmenu_prov       varchar(64),
    novela_zakona    varchar(64),
    bod              varchar(64)
);

-- Sanctions of an offence.
CREATE TABLE vas.ispssnk (
    zprava_isep      varchar(64),
    poradi_oso       integer,
    poradi_org       integer,
    poradi_snk       integer,
    typ_snk          smallint,
    dat_amnestie     timestamp,
    castka           numeric(15,2),
    druh_zakazu      varchar(254),
    pocet_jednotek   smallint,
    typ_udj          smallint,
    dat_ukonceni     timestamp,
    dat_upusteno     timestamp,
    misto_zakazu     varchar(254),
    omez_opatreni    varchar(254),
    aktivita         smallint,
    dat_zmena        timestamp,
    zmenu_prov       varchar(64),
    mena_sis_aaa     varchar(3)
);

-- Fine ticket / order ticket numbers of block and order proceedings.
CREATE TABLE vas.ispsblk (
    zprava_isep      varchar(64),
    poradi_oso       integer,
    poradi_org       integer,
    poradi_blk       integer,
    cislo_bloku      varchar(64),
    aktivita         smallint,
    dat_zmena        timestamp,
    zmenu_prov       varchar(64)
);

-- Code lists. k_v = 1: offered for selection; k_s: sort order; k_xml: the value's name in the
-- register's XML.

-- Reasons for cancelling (10-30) and changing (40-60) an offence record.
CREATE TABLE vas.ispcduv (
    typ_duv          smallint NOT NULL,
    typ_duv_txt      varchar(100),
    k_v              smallint,
    k_s              smallint,
    k_xml            varchar(64),
    CONSTRAINT ispcduv_pk PRIMARY KEY (typ_duv)
);

-- Kinds of proceedings / deciding authority.
CREATE TABLE vas.ispcorg (
    typ_org_isep     smallint NOT NULL,
    typ_org_isep_txt varchar(100),
    k_v              smallint,
    k_s              smallint,
    k_xml            varchar(64),
    CONSTRAINT ispcorg_pk PRIMARY KEY (typ_org_isep)
);

-- Kinds of sanctions.
CREATE TABLE vas.ispcsnk (
    typ_snk          smallint NOT NULL,
    typ_snk_txt      varchar(100),
    k_v              smallint,
    k_s              smallint,
    k_xml            varchar(64),
    CONSTRAINT ispcsnk_pk PRIMARY KEY (typ_snk)
);

-- Time units.
CREATE TABLE vas.ispcudj (
    typ_udj          smallint NOT NULL,
    typ_udj_txt      varchar(100),
    k_v              smallint,
    k_s              smallint,
    k_xml            varchar(64),
    CONSTRAINT ispcudj_pk PRIMARY KEY (typ_udj)
);

-- Forms of fault.
CREATE TABLE vas.ispczav (
    typ_zav          smallint NOT NULL,
    typ_zav_txt      varchar(100),
    k_v              smallint,
    k_s              smallint,
    k_xml            varchar(64),
    CONSTRAINT ispczav_pk PRIMARY KEY (typ_zav)
);

-- Reason codes (GIsepBase.getDuvodZmenyInt): 10-30 DuvodVyrazeniType, 40-60 DuvodZmenyType.
INSERT INTO vas.ispcduv (typ_duv, typ_duv_txt, k_v, k_s, k_xml) VALUES
    (10, 'vypršení doby evidence', 1, 1, 'VYPRSENI'),
    (20, 'amnestie', 1, 2, 'AMNESTIE'),
    (30, 'není přestupek', 1, 3, 'NENI'),
    (40, 'vyřízení věci', 1, 4, 'VYRIZENI'),
    (50, 'zastavení řízení', 1, 5, 'ZASTAVENI'),
    (60, 'postoupení věci', 1, 6, 'POSTOUPENI');

-- Kinds of proceedings (GIsepOpisPrestupkuDb.NaplnDataSet).
INSERT INTO vas.ispcorg (typ_org_isep, typ_org_isep_txt, k_v, k_s, k_xml) VALUES
    (10, 'blokové řízení', 1, 1, 'BlokoveRizeni'),
    (20, 'správní orgán – rozhodnutí', 1, 2, 'SpravniOrgan'),
    (30, 'odvolací orgán', 1, 3, 'OdvolaciOrgan'),
    (40, 'přezkumný orgán', 1, 4, 'PrezkumnyOrgan'),
    (50, 'obnova řízení', 1, 5, 'ObnovaRizeniOrgan'),
    (60, 'žaloba', 1, 6, 'Zaloba'),
    (70, 'rozhodnutí o odkladu', 1, 7, 'RozhodnutiOdklad'),
    (90, 'příkazní řízení', 1, 8, 'PrikazniRizeni');

-- Kinds of sanctions (GIsepZapisPrestupku: typ_snk -> SankceTypeXxx).
INSERT INTO vas.ispcsnk (typ_snk, typ_snk_txt, k_v, k_s, k_xml) VALUES
    (10, 'napomenutí', 1, 1, 'Napomenuti'),
    (20, 'pokuta', 1, 2, 'Pokuta'),
    (30, 'zákaz činnosti', 1, 3, 'ZakazCinnosti'),
    (40, 'propadnutí věci', 1, 4, 'PropadnutiVeci'),
    (50, 'zákaz pobytu', 1, 5, 'ZakazPobytu'),
    (60, 'upuštění od uložení', 1, 6, 'UpusteniOdUlozeni'),
    (70, 'omezující opatření', 1, 7, 'OmezujiciOpatreni'),
    (80, 'zabrání věci', 1, 8, 'ZabraniVeci'),
    (90, 'důtka', 1, 9, 'Dutka'),
    (100, 'zákaz nákupu alkoholu', 1, 10, 'ZakazNakupu'),
    (110, 'umístění do samovazby', 1, 11, 'UmisteniSamovazba'),
    (120, 'snížení kapesného', 1, 12, 'SnizeniKapesneho'),
    (130, 'zákaz přijetí balíčku', 1, 13, 'ZakazPrijetiBalicku'),
    (140, 'umístění do uzavřeného oddělení', 1, 14, 'UmisteniDoUzavrenehoOddeleni'),
    (150, 'celodenní umístění do uzavřeného oddělení', 1, 15, 'CelodenniUmisteniDoUzavrenehoOddeleni'),
    (160, 'odnětí výhod z odměny', 1, 16, 'OdnetiVyhodZOdmeny'),
    (170, 'snížení tarifu', 1, 17, 'SnizeniTarifu'),
    (180, 'odnětí medaile', 1, 18, 'OdnetiMedaile'),
    (190, 'odnětí hodnosti', 1, 19, 'OdnetiHodnosti'),
    (200, 'veřejná důtka', 1, 20, 'VerejnaDutka'),
    (210, 'odnětí osobních výhod', 1, 21, 'OdnetiOsobniVyhody'),
    (220, 'odnětí možnosti účasti', 1, 22, 'OdnetiMoznostiUcasti'),
    (230, 'propadnutí náhradní hodnoty', 1, 23, 'PropadnutiNahradniHodnoty'),
    (240, 'zveřejnění rozhodnutí o přestupku', 1, 24, 'ZverejneniRozhodnutiOPrestupku'),
    (250, 'upuštění od uložení správního trestu', 1, 25, 'UpusteniOdUlozeniSpravnihoTrestu'),
    (260, 'podmíněné upuštění od uložení správního trestu', 1, 26, 'PodmineneUpusteniOdUlozeniSpravnihoTrestu'),
    (270, 'zabrání náhradní hodnoty', 1, 27, 'ZabraniNahradniHodnoty'),
    (280, 'propadnutí zbraně nebo střeliva', 1, 28, 'PropadnutiZbraneNeboStreliva'),
    (290, 'zabrání zbraně nebo střeliva', 1, 29, 'ZabraniZbraneNeboStreliva'),
    (300, 'zrušen výrok o správním trestu bez zrušení výroku o vině', 1, 30, 'ZrusenVyrokOSpravnimTrestuBezZruseniVyrokuOVine');

-- Time units (GIsepBase.getCasovyUdaj).
INSERT INTO vas.ispcudj (typ_udj, typ_udj_txt, k_v, k_s, k_xml) VALUES
    (10, 'minuty', 1, 1, 'MINUTY'),
    (20, 'měsíce', 1, 2, 'MESICE'),
    (30, 'roky', 1, 3, 'ROKY');

-- Forms of fault (GIsepZapisPrestupku: typ_zav -> KvalifikacePrestupkuTypeFormaZavineni).
INSERT INTO vas.ispczav (typ_zav, typ_zav_txt, k_v, k_s, k_xml) VALUES
    (10, 'úmyslné zavinění', 1, 1, 'Umysln'),
    (20, 'nedbalostní zavinění', 1, 2, 'Neumysln'),
    (30, 'zavinění podle kvalifikace', 1, 3, 'Kvalifikace');
