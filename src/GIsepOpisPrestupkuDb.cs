/*
 * Turns a register response listing a person's offences into rows of a typed data set, starting
 * from the audit record that the response's message ID selects. NaplnDataSet writes one person
 * row, then walks the offences in order. For each offence it adds an organ row, its block numbers,
 * its legal qualifications and its sanctions. Every child row is keyed by the message ID, person
 * order 1 and the offence's running order. DoplnitOpis runs last and rebuilds the summary table
 * Ispsopi: it joins each qualification row with its organ row and with a text built from its
 * sanctions, so all the other tables must already be filled.
 */
using System;
using Telvovio.General;
using Telvovio.Isep.Interface;

namespace Telvovio.Isep.Server
{
    /// <summary>
    /// Zpracování odpovědi s opisem přestupků do datové sady
    /// </summary>
    public class GIsepOpisPrestupkuDb : GIsepBase, IGIsepOpisPrestupkuDb
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public GIsepOpisPrestupkuDb()
            : base()
        {
        }

        /// <summary>
        /// Metoda slouží k naplnění datové sady z odpovědi na požadavek na opis přestupků
        /// </summary>
        /// <param name="rs"></param>
        /// <param name="aifo"></param>
        public GIsepDataSetDataSet NaplnDataSet(OpisPrestupkuVystupType rs, GString aifo = null)
        {
            // The message ID is the first key column of every row added below, and it also selects
            // the audit record the data set is built on.
            GString zpravaIsep = rs.OdpovedInfo.ZpravaID;
            // Only one person is written per response, so the person order is fixed at 1 and is
            // passed on as part of every child key.
            GInt32 porOsoba = new GInt32(1);
            GString aifoTxt = GString.Null;
            // Without an aifo argument, the person row gets a null value in that column.
            if (aifo != null) aifoTxt = aifo;

            // The data set comes from the stored audit detail for this message, so the rows added
            // here extend it. When the response carries a PDF, it goes into the first Ispsreq row,
            // which must exist or the index throws.
            GIsepDataSetDataSet dataSet = new GIsepAudit().DetailIspsreq(zpravaIsep);
            if (rs.OpisPrestupkuPDF != null)
                dataSet.Ispsreq[0].pdf = rs.OpisPrestupkuPDF;

            // If the person item is neither the natural nor the legal person type, no Ispsoso row
            // is written, yet the offences below are still processed.
            if (rs.Osoba.Item is OsobaOpisTypeOsobaFyzicka)
            {
                // The as cast cannot yield null here, because the type test on the line above has
                // just succeeded.
                OsobaOpisTypeOsobaFyzicka osoba = (rs.Osoba.Item as OsobaOpisTypeOsobaFyzicka);

                GString rodneCislo = GString.Null;
                GDateTime datumNarozeni = GDateTime.Null;
                GString narMistoTxt = GString.Null;
                GString narOkresTxt = GString.Null;
                GInt32 narOkresKod = GInt32.Null;
                GInt32 narMistoKod = GInt32.Null;
                GString narStatTxt = GString.Null;
                GInt32 narStatKod = GInt32.Null;

                // The choice item holds either a birth number as a string or a birth date. A
                // string fills rodneCislo and leaves the date null; any other value is cast to
                // DateTime and fills the date instead, so an unexpected type would throw
                // InvalidCastException.
                if (osoba.Item != null)
                {
                    if (osoba.Item is string)
                    {
                        rodneCislo = new GString((string)osoba.Item);
                    }
                    else
                    {
                        datumNarozeni = new GDateTime((DateTime)osoba.Item);
                    }
                }

                if (osoba.MistoNarozeni != null)
                {
                    if (osoba.MistoNarozeni.Item != null)
                    {
                        // A Czech birthplace fills place and district names and codes, and it
                        // leaves the state columns null. Any other item is cast to the foreign
                        // variant, which fills only the place text and the state code and name.
                        if (osoba.MistoNarozeni.Item is MistoNarozeniTypeMistoNarozeniCR)
                        {
                            MistoNarozeniTypeMistoNarozeniCR mistoNarozeni = (MistoNarozeniTypeMistoNarozeniCR)osoba.MistoNarozeni.Item;

                            narMistoTxt = mistoNarozeni.MistoTxt;
                            narOkresTxt = mistoNarozeni.OkresTxt;
                            narOkresKod = mistoNarozeni.OkresKod;
                            narMistoKod = mistoNarozeni.MistoKod;
                        }
                        else
                        {
                            MistoNarozeniTypeMistoNarozeniSvet mistoNarozeni = (MistoNarozeniTypeMistoNarozeniSvet)osoba.MistoNarozeni.Item;

                            narMistoTxt = mistoNarozeni.MistoTxt;
                            narStatKod = mistoNarozeni.StatKod;
                            narStatTxt = mistoNarozeni.StatTxt;
                        }
                    }
                }

                // The natural-person variant fills the name, birth and citizenship columns and
                // nulls every seat column. The literal 0 here, against 1 in the legal-person call,
                // is the fixed value that tells the two kinds of row apart.
                dataSet.Ispsoso.AddIspsosoRow(zpravaIsep, porOsoba, aifoTxt, osoba.Jmeno, osoba.Prijmeni, osoba.RodnePrijmeni,
                    rodneCislo, datumNarozeni, narOkresTxt, narOkresKod, narMistoKod, narMistoTxt, narStatKod, narStatTxt, 
                    osoba.Obcanstvi.StatKodCSU, osoba.Obcanstvi.StatTxt, GInt16.Null, GDateTime.Null,
                    GString.Null, 0, GInt32.Null, GString.Null, GString.Null, 
                    GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GInt32.Null, GString.Null);
            }
            else if (rs.Osoba.Item is OsobaOpisTypeOsobaPravnicka)
            {
                // The as cast cannot yield null here, because the type test in the else-if has
                // just succeeded.
                OsobaOpisTypeOsobaPravnicka osoba = rs.Osoba.Item as OsobaOpisTypeOsobaPravnicka;

                GString sidloObec = GString.Null;
                GString sidloUlice = GString.Null;
                GString sidloCisloPopisne = GString.Null;
                GString sidloCisloOrientacni = GString.Null;
                GString sidloCisloOrientacniPismeno = GString.Null;
                GString sidloAdresaTxt = GString.Null;
                GString sidloXml = GString.Null;
                GInt32 sidloStatKod = GInt32.Null;
                GString sidloStatTxt = GString.Null;

                // Without a seat, all nine seat columns stay null, while IČO and name are still
                // written.
                if (osoba.SidloOsoby != null)
                {
                    sidloObec = osoba.SidloOsoby.SidloObec;
                    sidloUlice = osoba.SidloOsoby.SidloUlice;
                    sidloCisloPopisne = osoba.SidloOsoby.SidloCisloPopisne;
                    sidloCisloOrientacni = osoba.SidloOsoby.SidloCisloOrientacni;
                    sidloCisloOrientacniPismeno = osoba.SidloOsoby.SidloCisloOrientacniPismeno;

                    // ItemElementName tells whether the choice item holds plain address text or
                    // XML. Only the matching column is set, and any other element name leaves both
                    // null.
                    switch (osoba.SidloOsoby.ItemElementName)
                    {
                        case ItemChoiceType1.Item:
                            sidloAdresaTxt = (GString)osoba.SidloOsoby.Item;
                            break;
                        case ItemChoiceType1.XmlInfo:
                            sidloXml = (GString)osoba.SidloOsoby.Item;
                            break;
                    }

                    // State code and name are read whichever address form the choice item held.
                    sidloStatKod = osoba.SidloOsoby.SidloStatKod;
                    sidloStatTxt = osoba.SidloOsoby.SidloStatTxt;
                }

                // The legal-person variant nulls every name, birth and citizenship column and
                // passes 1 where the natural person passes 0. It then fills the IČO, name and seat
                // columns in the order they were gathered above.
                dataSet.Ispsoso.AddIspsosoRow(zpravaIsep, porOsoba, aifoTxt, GString.Null, GString.Null, GString.Null, GString.Null,
                    GDateTime.Null, GString.Null, GInt32.Null, GInt32.Null, GString.Null, GInt32.Null, GString.Null, GInt32.Null,
                    GString.Null, GInt16.Null, GDateTime.Null, GString.Null, 1, osoba.Ico,
                    osoba.NazevOsoby, sidloObec, sidloUlice, sidloCisloPopisne, sidloCisloOrientacni,
                    sidloCisloOrientacniPismeno, sidloAdresaTxt, sidloXml, sidloStatKod, sidloStatTxt);
            }

            if (rs.Prestupky != null)
            {
                // poradiOrg counts every offence, including ones with no recognised organ that
                // write no rows, so the keys can have gaps. For example, with three offences where
                // the second has no organ, Ispsorg holds orders 1 and 3.
                int poradiOrg = 0;

                foreach (OpisPrestupkuVystupTypePrestupek oprestupek in rs.Prestupky)
                {
                    // This starts true and is cleared only by the final else, when none of the
                    // eight organ properties is set.
                    bool bIsOrg = true;
                    poradiOrg++;

                    // These are the defaults kept when a branch does not set a column: organ type
                    // 0, paid flag 0, and null for everything else.
                    GInt16 typOrg = new GInt16(0);
                    GString oznaceniOrg = GString.Null;
                    GString sidloOrg = GString.Null;
                    GString cisloJednaciOrg = GString.Null;
                    GDateTime datVydRozhodnuti = GDateTime.Null;
                    GDateTime datPravMoci = GDateTime.Null;
                    GString jmenoUredniku = GString.Null;
                    GString prijmeniUredniku = GString.Null;
                    GString ifoUredniku = GString.Null;
                    GString druhRizeniTxt = GString.Null;
                    GInt16 flagZaplaceno = new GInt16(0);

                    // The branches are tested in this fixed order and only the first non-null
                    // organ is used, so any later organs on the same offence are ignored. The
                    // codes are SpravniOrgan 20, BlokoveRizeni 10, PrikazniRizeni 90,
                    // OdvolaciOrgan 30, PrezkumnyOrgan 40, ObnovaRizeniOrgan 50, Zaloba 60 and
                    // RozhodnutiOdklad 70.
                    if (oprestupek.SpravniOrgan != null)
                    {
                        typOrg = 20;
                        oznaceniOrg = oprestupek.SpravniOrgan.OznaceniOrganu;
                        sidloOrg = oprestupek.SpravniOrgan.Sidlo;
                        cisloJednaciOrg = oprestupek.SpravniOrgan.CisloJednaci;
                        datVydRozhodnuti = oprestupek.SpravniOrgan.DatumVydaniRozhodnuti;
                        datPravMoci = oprestupek.SpravniOrgan.DatumNabytiPravniMoci;
                    }
                    else if (oprestupek.BlokoveRizeni != null)
                    {
                        // Block proceedings have no reference number, so cisloJednaciOrg stays
                        // null. The date of imposition fills the decision date column. The
                        // official's name and identification number fill the three official
                        // columns, which only this branch and PrikazniRizeni set.
                        typOrg = 10;
                        oznaceniOrg = oprestupek.BlokoveRizeni.OznaceniOrganu;
                        sidloOrg = oprestupek.BlokoveRizeni.Sidlo;
                        datVydRozhodnuti = oprestupek.BlokoveRizeni.DatumUlozeni;
                        datPravMoci = oprestupek.BlokoveRizeni.DatumPravniMoci;
                        jmenoUredniku = oprestupek.BlokoveRizeni.Urednik.Jmeno;
                        prijmeniUredniku = oprestupek.BlokoveRizeni.Urednik.Prijmeni;
                        ifoUredniku = oprestupek.BlokoveRizeni.Urednik.IdentifikacniCislo;

                        // Only this branch can set the paid flag to 1; every other organ kind
                        // writes 0.
                        if (oprestupek.BlokoveRizeni.Zaplaceno == true) flagZaplaceno = 1;

                        //
                        //PokutovyBlokCislo
                        // 
                        if (oprestupek.BlokoveRizeni.PokutovyBlokCislo != null)
                        {
                            // Block numbers are counted from 1 within each offence and keyed by
                            // the same poradiOrg as the organ row. This links them to that row
                            // even though they are added before it.
                            int poradiBlk = 0;

                            foreach (string id in oprestupek.BlokoveRizeni.PokutovyBlokCislo)
                            {
                                poradiBlk++;

                                // The block number text fills the fifth column; the three trailing
                                // columns are always null here.
                                dataSet.Ispsblk.AddIspsblkRow(zpravaIsep, porOsoba, poradiOrg, poradiBlk, id,
                                    GInt16.Null, GDateTime.Null, GString.Null);
                            }
                        }
                    }
                    else if (oprestupek.PrikazniRizeni != null)
                    {
                        // Order proceedings are handled like block proceedings, except that no
                        // paid flag is read and the numbers come from PrikazovyBlokCislo.
                        typOrg = 90;
                        oznaceniOrg = oprestupek.PrikazniRizeni.OznaceniOrganu;
                        sidloOrg = oprestupek.PrikazniRizeni.Sidlo;
                        datVydRozhodnuti = oprestupek.PrikazniRizeni.DatumUlozeni;
                        datPravMoci = oprestupek.PrikazniRizeni.DatumPravniMoci;
                        jmenoUredniku = oprestupek.PrikazniRizeni.Urednik.Jmeno;
                        prijmeniUredniku = oprestupek.PrikazniRizeni.Urednik.Prijmeni;
                        ifoUredniku = oprestupek.PrikazniRizeni.Urednik.IdentifikacniCislo;

                        //
                        //PrikazovyBlokCislo
                        // 
                        if (oprestupek.PrikazniRizeni.PrikazovyBlokCislo != null)
                        {
                            // Numbering restarts at 1 per offence, as above. Both kinds of number
                            // share the Ispsblk table, and an offence only ever has one kind,
                            // since the branches are exclusive.
                            int poradiBlk = 0;

                            foreach (string id in oprestupek.PrikazniRizeni.PrikazovyBlokCislo)
                            {
                                poradiBlk++;

                                dataSet.Ispsblk.AddIspsblkRow(zpravaIsep, porOsoba, poradiOrg, poradiBlk, id,
                                    GInt16.Null, GDateTime.Null, GString.Null);
                            }
                        }
                    }
                    else if (oprestupek.OdvolaciOrgan != null)
                    {
                        // The remaining five organ kinds all carry a reference number, a decision
                        // date and a legal-force date. They have no official, so those three
                        // columns stay null.
                        typOrg = 30;
                        oznaceniOrg = oprestupek.OdvolaciOrgan.OznaceniOrganu;
                        sidloOrg = oprestupek.OdvolaciOrgan.Sidlo;
                        cisloJednaciOrg = oprestupek.OdvolaciOrgan.CisloJednaci;
                        datVydRozhodnuti = oprestupek.OdvolaciOrgan.DatumVydaniRozhodnuti;
                        datPravMoci = oprestupek.OdvolaciOrgan.DatumNabytiPravniMoci;
                    }
                    else if (oprestupek.PrezkumnyOrgan != null)
                    {
                        typOrg = 40;
                        oznaceniOrg = oprestupek.PrezkumnyOrgan.OznaceniOrganu;
                        sidloOrg = oprestupek.PrezkumnyOrgan.Sidlo;
                        cisloJednaciOrg = oprestupek.PrezkumnyOrgan.CisloJednaci;
                        datVydRozhodnuti = oprestupek.PrezkumnyOrgan.DatumVydaniRozhodnuti;
                        datPravMoci = oprestupek.PrezkumnyOrgan.DatumNabytiPravniMoci;
                    }
                    else if (oprestupek.ObnovaRizeniOrgan != null)
                    {
                        typOrg = 50;
                        oznaceniOrg = oprestupek.ObnovaRizeniOrgan.OznaceniOrganu;
                        sidloOrg = oprestupek.ObnovaRizeniOrgan.Sidlo;
                        cisloJednaciOrg = oprestupek.ObnovaRizeniOrgan.CisloJednaci;
                        datVydRozhodnuti = oprestupek.ObnovaRizeniOrgan.DatumVydaniRozhodnuti;
                        datPravMoci = oprestupek.ObnovaRizeniOrgan.DatumNabytiPravniMoci;
                    }
                    else if (oprestupek.Zaloba != null)
                    {
                        typOrg = 60;
                        oznaceniOrg = oprestupek.Zaloba.OznaceniOrganu;
                        sidloOrg = oprestupek.Zaloba.Sidlo;
                        cisloJednaciOrg = oprestupek.Zaloba.CisloJednaci;
                        datVydRozhodnuti = oprestupek.Zaloba.DatumVydaniRozhodnuti;
                        datPravMoci = oprestupek.Zaloba.DatumNabytiPravniMoci;
                    }
                    else if (oprestupek.RozhodnutiOdklad != null)
                    {
                        typOrg = 70;
                        oznaceniOrg = oprestupek.RozhodnutiOdklad.OznaceniOrganu;
                        sidloOrg = oprestupek.RozhodnutiOdklad.Sidlo;
                        cisloJednaciOrg = oprestupek.RozhodnutiOdklad.CisloJednaci;
                        datVydRozhodnuti = oprestupek.RozhodnutiOdklad.DatumVydaniRozhodnuti;
                        datPravMoci = oprestupek.RozhodnutiOdklad.DatumNabytiPravniMoci;
                    }
                    else
                        bIsOrg = false;


                    // Offences with no recognised organ write no organ, qualification or sanction
                    // rows, so they also produce no summary rows later.
                    if (bIsOrg == true)
                    {
                        // druhRizeniTxt is not assigned in any branch above, so that column is
                        // null for every organ row written here.
                        dataSet.Ispsorg.AddIspsorgRow(zpravaIsep, porOsoba, poradiOrg, typOrg, oznaceniOrg, sidloOrg, cisloJednaciOrg,
                            datVydRozhodnuti, datPravMoci, jmenoUredniku, prijmeniUredniku, ifoUredniku, druhRizeniTxt, flagZaplaceno,
                            GInt16.Null, GDateTime.Null, GString.Null);

                        //
                        // Kvalifikace přestupku
                        // 
                        if (oprestupek.SeznamKvalifikaci != null)
                            ZpracujKvalifikace(oprestupek.SeznamKvalifikaci, ref dataSet, zpravaIsep, porOsoba, poradiOrg);

                        //
                        // Sankce přestupku
                        // 
                        if (oprestupek.SeznamSankci != null)
                            ZpracujSankce(oprestupek.SeznamSankci, ref dataSet, zpravaIsep, porOsoba, poradiOrg);
                    }
                }
            }

            // The summary table is built only after every offence has been written, because it
            // reads Ispspar, Ispsorg and Ispssnk together.
            return DoplnitOpis(dataSet);
        }

        /// <summary>
        /// Metoda slouží k uložení kvalifikačích objektů
        /// </summary>
        /// <param name="kval"></param>
        /// <param name="ds"></param>
        /// <param name="zpravaIsep"></param>
        /// <param name="porOso"></param>
        /// <param name="porOrg"></param>
        private void ZpracujKvalifikace(KvalifikacePrestupkuType[] kval, ref GIsepDataSetDataSet ds,
            GString zpravaIsep, GInt32 porOso, int porOrg)
        {
            // Paragraph order restarts at 1 for each offence and becomes the fourth key column,
            // after message, person and organ order.
            int poradiPar = 0;

            foreach (KvalifikacePrestupkuType pKval in kval)
            {
                poradiPar++;

                GInt16 odstavec = GInt16.Null;
                // An unspecified subsection stays null instead of taking the deserialized default
                // value of the numeric field.
                if (pKval.OdstavecParagrafuSpecified)
                    odstavec = pKval.OdstavecParagrafu;

                // The fault form code defaults to 10. Neumysln maps to 20 and Kvalifikace to 30, and
                // any other form keeps 10.
                GInt16 typZav = new GInt16(10);
                if (pKval.FormaZavineni == KvalifikacePrestupkuTypeFormaZavineni.Neumysln)
                    typZav = 20;
                if (pKval.FormaZavineni == KvalifikacePrestupkuTypeFormaZavineni.Kvalifikace)
                    typZav = 30;

                // Each qualification writes one row. DoplnitOpis later turns each of these rows
                // into one summary row, using zakon, paragraf, odstavec, pismeno and novela_zakona
                // for the offence text.
                ds.Ispspar.AddIspsparRow(zpravaIsep, porOso, porOrg, poradiPar, pKval.ZakonPrestupku,
                    pKval.CisloParagrafu, odstavec, pKval.PismenoOdstavce, typZav, GInt16.Null,
                    GDateTime.Null, GString.Null, pKval.NovelaZakonPrestupku, pKval.BodPismene);
            }
        }

        /// <summary>
        /// Metoda slouží k uložení sankčních objektů
        /// </summary>
        /// <param name="seznamSankci"></param>
        /// <param name="ds"></param>
        /// <param name="zpravaIsep"></param>
        /// <param name="porOso"></param>
        /// <param name="porOrg"></param>
        private void ZpracujSankce(OpisPrestupkuVystupTypePrestupekSankce[] seznamSankci, ref GIsepDataSetDataSet ds, GString zpravaIsep,
            GInt32 porOso, int porOrg)
        {
            // Sanction order restarts at 1 for each offence. Every element produces exactly one
            // row; when its item matches none of the known types, the type code stays 0 and the
            // detail columns keep their defaults.
            int poradiSnkc = 0;

            foreach (SankceType snk in seznamSankci)
            {
                poradiSnkc++;

                // The defaults are type code 0 and time-unit code 0, with null for every other
                // column; each branch below fills only the columns its sanction type carries.
                GInt16 typSankce = new GInt16(0);
                GInt16 casovyUdajTyp = new GInt16(0);
                GDecimal castka = GDecimal.Null;
                GString mena = GString.Null;
                GDateTime amnestieDatum = GDateTime.Null;
                GDateTime upustenoOdVykonuDatum = GDateTime.Null;
                GDateTime datumUkonceni = GDateTime.Null;
                GString druhZakazu = GString.Null;
                GString popisOpatreni = GString.Null;
                GString mistoZakazu = GString.Null;
                GInt16 pocetJednotek = GInt16.Null;

                // Each known item type sets a fixed code in steps of ten, from 10 for
                // SankceTypeNapomenuti up to 300. The tests are separate ifs rather than else-ifs,
                // so every test is evaluated for each sanction.
                if (snk.Item is SankceTypePokuta)
                {
                    typSankce = new GInt16(20);
                    SankceTypePokuta sankce = snk.Item as SankceTypePokuta;
                    castka = sankce.Castka;
                    mena = sankce.Mena;

                    // The amnesty date is copied only when it is flagged as present and is later
                    // than GDateTime.MinValue, so a present but minimal date still leaves the
                    // column null. The same check repeats in every branch.
                    if (sankce.AmnestieDatumSpecified == true && sankce.AmnestieDatum > GDateTime.MinValue)
                        amnestieDatum = sankce.AmnestieDatum;
                }
                if (snk.Item is SankceTypeNapomenuti)
                {
                    typSankce = new GInt16(10);
                    SankceTypeNapomenuti sankce = snk.Item as SankceTypeNapomenuti;
                    if (sankce.AmnestieDatumSpecified == true && sankce.AmnestieDatum > GDateTime.MinValue)
                        amnestieDatum = sankce.AmnestieDatum;
                }
                // Time-limited types such as this one also fill the unit count and the time-unit
                // code from getCasovyUdajInt. They fill the end date and the waived-enforcement
                // date only when the matching Specified flags are set.
                if (snk.Item is SankceTypeZakazCinnosti)
                {
                    typSankce = new GInt16(30);
                    SankceTypeZakazCinnosti sankce = snk.Item as SankceTypeZakazCinnosti;
                    druhZakazu = sankce.DruhZakazu;
                    pocetJednotek = sankce.PocetJednotek;
                    casovyUdajTyp = getCasovyUdajInt(sankce.TypCasovehoUdaje);

                    if (sankce.DatumUkonceniSpecified == true)
                        datumUkonceni = sankce.DatumUkonceni;

                    if (sankce.UpustenoOdVykonuDatumSpecified == true)
                        upustenoOdVykonuDatum = sankce.UpustenoOdVykonuDatum;

                    if (sankce.AmnestieDatumSpecified == true && sankce.AmnestieDatum > GDateTime.MinValue)
                        amnestieDatum = sankce.AmnestieDatum;
                }
                if (snk.Item is SankceTypePropadnutiVeci)
                {
                    typSankce = new GInt16(40);
                    SankceTypePropadnutiVeci sankce = snk.Item as SankceTypePropadnutiVeci;
                    if (sankce.AmnestieDatumSpecified == true && sankce.AmnestieDatum > GDateTime.MinValue)
                        amnestieDatum = sankce.AmnestieDatum;
                }
                if (snk.Item is SankceTypeZakazPobytu)
                {
                    typSankce = new GInt16(50);
                    SankceTypeZakazPobytu sankce = snk.Item as SankceTypeZakazPobytu;
                    // Instead of a ban kind, this type fills the place of the ban; its time fields
                    // are read as in the branch above.
                    mistoZakazu = sankce.MistoZakazu;
                    pocetJednotek = sankce.PocetJednotek;
                    casovyUdajTyp = getCasovyUdajInt(sankce.TypCasovehoUdaje);

                    if (sankce.DatumUkonceniSpecified == true)
                        datumUkonceni = sankce.DatumUkonceni;

                    if (sankce.UpustenoOdVykonuDatumSpecified == true)
                        upustenoOdVykonuDatum = sankce.UpustenoOdVykonuDatum;

                    if (sankce.AmnestieDatumSpecified == true && sankce.AmnestieDatum > GDateTime.MinValue)
                        amnestieDatum = sankce.AmnestieDatum;
                }
                if (snk.Item is SankceTypeUpusteniOdUlozeni)
                {
                    typSankce = new GInt16(60);
                    SankceTypeUpusteniOdUlozeni sankce = snk.Item as SankceTypeUpusteniOdUlozeni;
                    if (sankce.AmnestieDatumSpecified == true && sankce.AmnestieDatum > GDateTime.MinValue)
                        amnestieDatum = sankce.AmnestieDatum;
                }
                if (snk.Item is SankceTypeOmezujiciOpatreni)
                {
                    typSankce = new GInt16(70);
                    SankceTypeOmezujiciOpatreni sankce = snk.Item as SankceTypeOmezujiciOpatreni;
                    // Only the measure description, unit count and time unit are copied here; no
                    // end date or waived-enforcement date is read for this type.
                    popisOpatreni = sankce.PopisOpatreni;
                    pocetJednotek = sankce.PocetJednotek;
                    casovyUdajTyp = getCasovyUdajInt(sankce.TypCasovehoUdaje);

                    if (sankce.AmnestieDatumSpecified == true && sankce.AmnestieDatum > GDateTime.MinValue)
                        amnestieDatum = sankce.AmnestieDatum;
                }
                if (snk.Item is SankceTypeZabraniVeci)
                {
                    typSankce = new GInt16(80);
                    SankceTypeZabraniVeci sankce = snk.Item as SankceTypeZabraniVeci;
                    if (sankce.AmnestieDatumSpecified == true && sankce.AmnestieDatum > GDateTime.MinValue)
                        amnestieDatum = sankce.AmnestieDatum;
                }
                if (snk.Item is SankceTypeDutka)
                {
                    typSankce = new GInt16(90);
                    SankceTypeDutka sankce = snk.Item as SankceTypeDutka;
                    if (sankce.AmnestieDatumSpecified == true && sankce.AmnestieDatum > GDateTime.MinValue)
                        amnestieDatum = sankce.AmnestieDatum;
                }
                if (snk.Item is SankceTypeZakazNakupu)
                {
                    typSankce = new GInt16(100);
                    SankceTypeZakazNakupu sankce = snk.Item as SankceTypeZakazNakupu;

                    if (sankce.AmnestieDatumSpecified == true && sankce.AmnestieDatum > GDateTime.MinValue)
                        amnestieDatum = sankce.AmnestieDatum;

                    pocetJednotek = sankce.PocetJednotek;
                    casovyUdajTyp = getCasovyUdajInt(sankce.TypCasovehoUdaje);
                }
                if (snk.Item is SankceTypeUmisteniSamovazba)
                {
                    typSankce = new GInt16(110);
                    SankceTypeUmisteniSamovazba sankce = snk.Item as SankceTypeUmisteniSamovazba;

                    if (sankce.AmnestieDatumSpecified == true && sankce.AmnestieDatum > GDateTime.MinValue)
                        amnestieDatum = sankce.AmnestieDatum;

                    pocetJednotek = sankce.PocetJednotek;
                    casovyUdajTyp = getCasovyUdajInt(sankce.TypCasovehoUdaje);
                }
                // Besides the time fields, this type carries an amount and a currency, as do
                // SankceTypePokuta and SankceTypeSnizeniTarifu.
                if (snk.Item is SankceTypeSnizeniKapesneho)
                {
                    typSankce = new GInt16(120);
                    SankceTypeSnizeniKapesneho sankce = snk.Item as SankceTypeSnizeniKapesneho;

                    if (sankce.AmnestieDatumSpecified == true && sankce.AmnestieDatum > GDateTime.MinValue)
                        amnestieDatum = sankce.AmnestieDatum;

                    pocetJednotek = sankce.PocetJednotek;
                    casovyUdajTyp = getCasovyUdajInt(sankce.TypCasovehoUdaje);
                    castka = sankce.Castka;
                    mena = sankce.Mena;

                    if (sankce.DatumUkonceniSpecified == true)
                        datumUkonceni = sankce.DatumUkonceni;

                    if (sankce.UpustenoOdVykonuDatumSpecified == true)
                        upustenoOdVykonuDatum = sankce.UpustenoOdVykonuDatum;
                }
                if (snk.Item is SankceTypeZakazPrijetiBalicku)
                {
                    typSankce = new GInt16(130);
                    SankceTypeZakazPrijetiBalicku sankce = snk.Item as SankceTypeZakazPrijetiBalicku;

                    if (sankce.AmnestieDatumSpecified == true && sankce.AmnestieDatum > GDateTime.MinValue)
                        amnestieDatum = sankce.AmnestieDatum;
                }
                if (snk.Item is SankceTypeUmisteniDoUzavrenehoOddeleni)
                {
                    typSankce = new GInt16(140);
                    SankceTypeUmisteniDoUzavrenehoOddeleni sankce = snk.Item as SankceTypeUmisteniDoUzavrenehoOddeleni;

                    if (sankce.AmnestieDatumSpecified == true && sankce.AmnestieDatum > GDateTime.MinValue)
                        amnestieDatum = sankce.AmnestieDatum;

                    pocetJednotek = sankce.PocetJednotek;
                    casovyUdajTyp = getCasovyUdajInt(sankce.TypCasovehoUdaje);

                    if (sankce.DatumUkonceniSpecified == true)
                        datumUkonceni = sankce.DatumUkonceni;

                    if (sankce.UpustenoOdVykonuDatumSpecified == true)
                        upustenoOdVykonuDatum = sankce.UpustenoOdVykonuDatum;
                }
                if (snk.Item is SankceTypeCelodenniUmisteniDoUzavrenehoOddeleni)
                {
                    typSankce = new GInt16(150);
                    SankceTypeCelodenniUmisteniDoUzavrenehoOddeleni sankce = snk.Item as SankceTypeCelodenniUmisteniDoUzavrenehoOddeleni;

                    if (sankce.AmnestieDatumSpecified == true && sankce.AmnestieDatum > GDateTime.MinValue)
                        amnestieDatum = sankce.AmnestieDatum;

                    pocetJednotek = sankce.PocetJednotek;
                    casovyUdajTyp = getCasovyUdajInt(sankce.TypCasovehoUdaje);

                    if (sankce.DatumUkonceniSpecified == true)
                        datumUkonceni = sankce.DatumUkonceni;

                    if (sankce.UpustenoOdVykonuDatumSpecified == true)
                        upustenoOdVykonuDatum = sankce.UpustenoOdVykonuDatum;
                }
                if (snk.Item is SankceTypeOdnetiVyhodZOdmeny)
                {
                    typSankce = new GInt16(160);
                    SankceTypeOdnetiVyhodZOdmeny sankce = snk.Item as SankceTypeOdnetiVyhodZOdmeny;

                    if (sankce.AmnestieDatumSpecified == true && sankce.AmnestieDatum > GDateTime.MinValue)
                        amnestieDatum = sankce.AmnestieDatum;
                }
                if (snk.Item is SankceTypeSnizeniTarifu)
                {
                    typSankce = new GInt16(170);
                    SankceTypeSnizeniTarifu sankce = snk.Item as SankceTypeSnizeniTarifu;

                    if (sankce.AmnestieDatumSpecified == true && sankce.AmnestieDatum > GDateTime.MinValue)
                        amnestieDatum = sankce.AmnestieDatum;

                    pocetJednotek = sankce.PocetJednotek;
                    casovyUdajTyp = getCasovyUdajInt(sankce.TypCasovehoUdaje);
                    castka = sankce.Castka;
                    mena = sankce.Mena;

                    if (sankce.DatumUkonceniSpecified == true)
                        datumUkonceni = sankce.DatumUkonceni;

                    if (sankce.UpustenoOdVykonuDatumSpecified == true)
                        upustenoOdVykonuDatum = sankce.UpustenoOdVykonuDatum;
                }
                if (snk.Item is SankceTypeOdnetiMedaile)
                {
                    typSankce = new GInt16(180);
                    SankceTypeOdnetiMedaile sankce = snk.Item as SankceTypeOdnetiMedaile;

                    if (sankce.AmnestieDatumSpecified == true && sankce.AmnestieDatum > GDateTime.MinValue)
                        amnestieDatum = sankce.AmnestieDatum;
                }
                if (snk.Item is SankceTypeOdnetiHodnosti)
                {
                    typSankce = new GInt16(190);
                    SankceTypeOdnetiHodnosti sankce = snk.Item as SankceTypeOdnetiHodnosti;

                    if (sankce.AmnestieDatumSpecified == true && sankce.AmnestieDatum > GDateTime.MinValue)
                        amnestieDatum = sankce.AmnestieDatum;
                }
                if (snk.Item is SankceTypeVerejnaDutka)
                {
                    typSankce = new GInt16(200);
                    SankceTypeVerejnaDutka sankce = snk.Item as SankceTypeVerejnaDutka;

                    if (sankce.AmnestieDatumSpecified == true && sankce.AmnestieDatum > GDateTime.MinValue)
                        amnestieDatum = sankce.AmnestieDatum;
                }
                if (snk.Item is SankceTypeOdnetiOsobniVyhody)
                {
                    typSankce = new GInt16(210);
                    SankceTypeOdnetiOsobniVyhody sankce = snk.Item as SankceTypeOdnetiOsobniVyhody;

                    if (sankce.AmnestieDatumSpecified == true && sankce.AmnestieDatum > GDateTime.MinValue)
                        amnestieDatum = sankce.AmnestieDatum;
                }
                if (snk.Item is SankceTypeOdnetiMoznostiUcasti)
                {
                    typSankce = new GInt16(220);
                    SankceTypeOdnetiMoznostiUcasti sankce = snk.Item as SankceTypeOdnetiMoznostiUcasti;

                    if (sankce.AmnestieDatumSpecified == true && sankce.AmnestieDatum > GDateTime.MinValue)
                        amnestieDatum = sankce.AmnestieDatum;
                }
                if (snk.Item is SankceTypePropadnutiNahradniHodnoty)
                {
                    typSankce = new GInt16(230);
                    SankceTypePropadnutiNahradniHodnoty sankce = snk.Item as SankceTypePropadnutiNahradniHodnoty;

                    if (sankce.AmnestieDatumSpecified == true && sankce.AmnestieDatum > GDateTime.MinValue)
                        amnestieDatum = sankce.AmnestieDatum;
                }
                // Unlike most of the time-limited types, only the end date is read here, not the
                // waived-enforcement date.
                if (snk.Item is SankceTypeZverejneniRozhodnutiOPrestupku)
                {
                    typSankce = new GInt16(240);
                    SankceTypeZverejneniRozhodnutiOPrestupku sankce = snk.Item as SankceTypeZverejneniRozhodnutiOPrestupku;

                    if (sankce.AmnestieDatumSpecified == true && sankce.AmnestieDatum > GDateTime.MinValue)
                        amnestieDatum = sankce.AmnestieDatum;

                    pocetJednotek = sankce.PocetJednotek;
                    casovyUdajTyp = getCasovyUdajInt(sankce.TypCasovehoUdaje);
                    
                    if (sankce.DatumUkonceniSpecified == true)
                        datumUkonceni = sankce.DatumUkonceni;
                }
                if (snk.Item is SankceTypeUpusteniOdUlozeniSpravnihoTrestu)
                {
                    typSankce = new GInt16(250);
                    SankceTypeUpusteniOdUlozeniSpravnihoTrestu sankce = snk.Item as
                        SankceTypeUpusteniOdUlozeniSpravnihoTrestu;

                    if (sankce.AmnestieDatumSpecified == true && sankce.AmnestieDatum > GDateTime.MinValue)
                        amnestieDatum = sankce.AmnestieDatum;
                }
                if (snk.Item is SankceTypePodmineneUpusteniOdUlozeniSpravnihoTrestu)
                {
                    typSankce = new GInt16(260);
                    SankceTypePodmineneUpusteniOdUlozeniSpravnihoTrestu sankce = snk.Item as
                        SankceTypePodmineneUpusteniOdUlozeniSpravnihoTrestu;

                    if (sankce.AmnestieDatumSpecified == true && sankce.AmnestieDatum > GDateTime.MinValue)
                        amnestieDatum = sankce.AmnestieDatum;

                    pocetJednotek = sankce.PocetJednotek;
                    casovyUdajTyp = getCasovyUdajInt(sankce.TypCasovehoUdaje);
                }
                if (snk.Item is SankceTypeZabraniNahradniHodnoty)
                {
                    typSankce = new GInt16(270);
                    SankceTypeZabraniNahradniHodnoty sankce = snk.Item as SankceTypeZabraniNahradniHodnoty;

                    if (sankce.AmnestieDatumSpecified == true && sankce.AmnestieDatum > GDateTime.MinValue)
                        amnestieDatum = sankce.AmnestieDatum;
                }
                if (snk.Item is SankceTypePropadnutiZbraneNeboStreliva)
                {
                    typSankce = new GInt16(280);
                    SankceTypePropadnutiZbraneNeboStreliva sankce = snk.Item as
                        SankceTypePropadnutiZbraneNeboStreliva;

                    if (sankce.AmnestieDatumSpecified == true && sankce.AmnestieDatum > GDateTime.MinValue)
                        amnestieDatum = sankce.AmnestieDatum;
                }
                if (snk.Item is SankceTypeZabraniZbraneNeboStreliva)
                {
                    typSankce = new GInt16(290);
                    SankceTypeZabraniZbraneNeboStreliva sankce = snk.Item as SankceTypeZabraniZbraneNeboStreliva;

                    if (sankce.AmnestieDatumSpecified == true && sankce.AmnestieDatum > GDateTime.MinValue)
                        amnestieDatum = sankce.AmnestieDatum;
                }
                if (snk.Item is SankceTypeZrusenVyrokOSpravnimTrestuBezZruseniVyrokuOVine)
                {
                    typSankce = new GInt16(300);
                    SankceTypeZrusenVyrokOSpravnimTrestuBezZruseniVyrokuOVine sankce = snk.Item as
                        SankceTypeZrusenVyrokOSpravnimTrestuBezZruseniVyrokuOVine;

                    if (sankce.AmnestieDatumSpecified == true && sankce.AmnestieDatum > GDateTime.MinValue)
                        amnestieDatum = sankce.AmnestieDatum;
                }

                // The currency goes into the last column. ZiskatSankce later reads typ_snk, castka
                // and druh_zakazu from these rows to build the summary text.
                ds.Ispssnk.AddIspssnkRow(zpravaIsep, porOso, porOrg, poradiSnkc, typSankce, amnestieDatum,
                    castka, druhZakazu, pocetJednotek, casovyUdajTyp, datumUkonceni, upustenoOdVykonuDatum,
                    mistoZakazu, popisOpatreni, GInt16.Null, GDateTime.Null, GString.Null, mena);
            }
        }

        /// <summary>
        /// Metoda doplní souhrnné řádky opisu do Ispsopi
        /// </summary>
        /// <param name="dataSet">Objekt s daty</param>
        /// <returns></returns>
        private GIsepDataSetDataSet DoplnitOpis(GIsepDataSetDataSet dataSet)
        {
            // When there are no qualification rows, Ispsopi is left as it came from the audit
            // detail. Otherwise it is emptied first, so that rebuilding does not add summary rows
            // next to earlier ones.
            if (dataSet != null && dataSet.Ispspar != null && dataSet.Ispspar.Count > 0)
            {
                dataSet.Ispsopi.Clear();

                // Each qualification row gives one summary row. An offence with two qualifications
                // therefore gets two summary rows that share the same organ data and sanction
                // text.
                foreach (GIsepDataSetDataSet.IspsparRow row in dataSet.Ispspar)
                {
                    // The fault text is derived from the stored fault code, and ZiskatPrestupekTxt
                    // builds the offence text from this row's law reference.
                    GString prestupekTxt = VratTypZavTxt(row.typ_zav);
                    GString popisPrestupku = ZiskatPrestupekTxt(row);

                    GDateTime datRozhodnuti = GDateTime.Null;
                    GDateTime datPrm = GDateTime.Null;
                    GString oznaceniOrg = GString.Null;
                    GString sidloOrg = GString.Null;
                    GString sankceTxt = GString.Null;
                    GInt16 typOrgIsep = GInt16.Null;
                    GString typOrgIsepTxt = GString.Null;

                    // Organ columns and sanctions are looked up by the shared key of message ID,
                    // person order and organ order. If no organ row matches, the nulls set above
                    // remain.
                    ZiskatDataZIspsorg(dataSet.Ispsorg, row.zprava_isep, row.poradi_oso, row.poradi_org, ref typOrgIsep,
                        ref oznaceniOrg, ref sidloOrg, ref datRozhodnuti, ref datPrm);
                    sankceTxt = ZiskatSankce(dataSet.Ispssnk, row.zprava_isep, row.poradi_oso, row.poradi_org);

                    // The organ type text is looked up only when an organ row was found and
                    // supplied a type code.
                    if (!typOrgIsep.IsNull) typOrgIsepTxt = VratTypOrgIsepTxt(typOrgIsep);

                    // The row repeats the qualification's own key and law columns and adds the
                    // joined organ, sanction and text columns, so the summary can be read without
                    // joining tables.
                    dataSet.Ispsopi.AddIspsopiRow(row.zprava_isep, row.poradi_oso, row.poradi_org, row.poradi_par,
                        row.zakon, row.paragraf, row.odstavec, row.pismeno, row.typ_zav, prestupekTxt,
                        popisPrestupku, datRozhodnuti, datPrm, oznaceniOrg, sidloOrg, sankceTxt, typOrgIsep, typOrgIsepTxt);
                }
            }

            // The instance passed in is returned, changed in place.
            return dataSet;
        }

        /// <summary>
        /// Metoda slouží k nalezení informací k organu Ispsorg
        /// </summary>
        /// <param name="table"></param>
        private void ZiskatDataZIspsorg(GIsepDataSetDataSet.IspsorgDataTable table, GString zpravaIsep, GInt32 poradiOso,
            GInt32 poradiOrg, ref GInt16 typOrg, ref GString oznaceni, ref GString sidlo, ref GDateTime datRozhodnuti,
            ref GDateTime datPrm)
        {
            // This is a linear scan where the first match wins. Because DoplnitOpis calls it once
            // per qualification row, its cost grows with the product of both table sizes. With no
            // match, the ref arguments keep the values the caller passed in.
            if (table != null && table.Count > 0)
            {
                foreach (GIsepDataSetDataSet.IspsorgRow row in table)
                {
                    if (row.zprava_isep == zpravaIsep && row.poradi_oso == poradiOso && row.poradi_org == poradiOrg)
                    {
                        typOrg = row.typ_org_isep;
                        oznaceni = row.oznaceni;
                        sidlo = row.sidlo;
                        datRozhodnuti = row.dat_rozhodnuti;
                        datPrm = row.dat_prm;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Metoda slouží k sestavení textu sankcí k organu z Ispssnk
        /// </summary>
        /// <param name="table"></param>
        private GString ZiskatSankce(GIsepDataSetDataSet.IspssnkDataTable table, GString zpravaIsep, GInt32 poradiOso,
            GInt32 poradiOrg)
        {
            // The text starts empty rather than null, so a key with no sanctions yields an empty
            // string in the summary.
            GString sankceTxt = "";

            if (table != null && table.Count > 0)
            {
                foreach (GIsepDataSetDataSet.IspssnkRow row in table)
                {
                    if (row.zprava_isep == zpravaIsep && row.poradi_oso == poradiOso && row.poradi_org == poradiOrg)
                    {
                        // Matching sanctions are joined with newlines in table order. For example,
                        // type 20 with castka 500 and type 30 with druh_zakazu X give the type 20
                        // text plus " - 500 CZK", a newline, then the type 30 text plus " - X".
                        if (!sankceTxt.IsNullOrEmpty)
                            sankceTxt += "\n";
                        sankceTxt += VratTypSnkTxt(row.typ_snk);
                        // A positive amount takes precedence over the ban kind, and the suffix is
                        // the fixed text CZK. A sanction with neither an amount nor a ban kind
                        // shows only its type text.
                        if (row.castka.BaseValue > 0)
                            sankceTxt += " - " + row.castka.BaseValue.ToString() + " CZK";
                        else if (!row.druh_zakazu.IsNullOrEmpty)
                            sankceTxt += " - " + row.druh_zakazu;
                    }
                }
            }

            return sankceTxt;
        }

        /// <summary>
        /// Metoda slouží k vrácení textu popisjící přestupek
        /// </summary>
        /// <param name="paragraf">Datový řádek paragrafu</param>
        /// <returns>Vrací text se zněním přestupku</returns>
        private GString ZiskatPrestupekTxt(GIsepDataSetDataSet.IspsparRow paragraf)
        {
            // The method returns an empty string, not null, when no row is passed.
            GString vrat = "";

            if (paragraf != null)
            {
                // For example, zakon 100/2000, paragraf 5, odstavec 2, pismeno b and an empty
                // novela give "Zák. 100/2000, § 5, odst. 2, písm. b)".
                vrat = string.Format("Zák. {0}, § {1}", paragraf.zakon, paragraf.paragraf);
                // A subsection whose text form is blank or "0" is left out, so an unset or zero
                // subsection adds nothing.
                if ((paragraf.odstavec).ToString().Trim() != "" && (paragraf.odstavec).ToString() != "0")
                    vrat += ", odst. " + (paragraf.odstavec).ToString();
                // A letter that is blank or "0" is skipped; otherwise it is trimmed and closed
                // with a parenthesis.
                if (paragraf.pismeno.BaseValue.Trim() != "" && paragraf.pismeno != "0")
                    vrat += ", písm. " + paragraf.pismeno.BaseValue.Trim() + ")";
                // A non-blank amendment is trimmed and appended in parentheses after all the other
                // parts.
                if (paragraf.novela_zakona.BaseValue.Trim() != "")
                    vrat += " (novela " + paragraf.novela_zakona.BaseValue.Trim() + ")";
            }

            return vrat;
        }
    }
}
