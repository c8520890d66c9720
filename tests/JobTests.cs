using System;
using System.IO;
using System.Linq;
using System.Text;
using Telvovio.General;
using Telvovio.General.Service;
using Telvovio.Isep.Interface;
using Telvovio.Isep.Server;
using Xunit;

namespace Telvovio.Isep.Tests
{
    /// <summary>One test per job of the connector, through the classes as the host joins them.</summary>
    [Collection("isep")]
    public class JobTests
    {
        private readonly IsepHost _Host;

        public JobTests(IsepHost host)
        {
            // xUnit passes in the single host that the isep collection shares.
            _Host = host;
        }

        [Fact]
        public void ExtractStoresThePersonsOffencesWithSummaryAndPdf()
        {
            _Host.Use();
            String ixsEsu = _Host.NewEntity();
            // Records one offence first, so the extract below has exactly one authority row to
            // return.
            _Host.Zapis(ixsEsu);

            // With the last argument true, the request row is expected to hold a PDF, checked by
            // its first five bytes %PDF-.
            GIsepDataSetDataSet ds = _Host.NewOpis.OpisPrestupku(ixsEsu, "SZ/1", "IXP1", true);
            Assert.Equal(Encoding.ASCII.GetBytes("%PDF-"), ds.Ispsreq[0].pdf.Take(5).ToArray());
            // s_prav reads 0 for this entity's person, whereas the ICO record in the record test
            // is stored with 1.
            Assert.Equal(0, ds.Ispsoso[0].s_prav.BaseValue);
            Assert.Equal(10, ds.Ispsorg.Single().typ_org_isep.BaseValue);
            Assert.Equal(new[] { "B-1", "B-2" }, ds.Ispsblk.Select(b => b.cislo_bloku.BaseValue));
            GIsepDataSetDataSet.IspsopiRow summary = ds.Ispsopi.Single();
            // The summary row turns codes into text. Fault code 10 becomes the intentional-fault
            // text. The paragraph fields are joined into one citation. Sanctions are joined by a
            // newline, with the fine's amount and currency. Authority type 10 gives the
            // block-proceedings text.
            Assert.Equal("úmyslné zavinění", summary.typ_zav_txt.BaseValue);
            Assert.Equal("Zák. 251/2016, § 4, odst. 2, písm. a)", summary.popis_prestupku.BaseValue);
            Assert.Equal("pokuta - 1500 CZK\nzabrání věci", summary.sankce_txt.BaseValue);
            Assert.Equal("blokové řízení", summary.typ_org_isep_txt.BaseValue);
            // The sanctions are also stored under the extract's own message id, one row per
            // recorded sanction.
            Assert.Equal(2L, _Host.Scalar("SELECT count(*) FROM vas.ispssnk WHERE zprava_isep = @p0", ds.Ispsreq[0].zprava_isep.BaseValue));

            String aifo = (String)_Host.Scalar("SELECT aifo FROM vas.szrvrob WHERE ixs_esu = @p0", ixsEsu);
            // Looking up by the register identifier itself finds the same single offence.
            Assert.Equal(1, _Host.NewOpis.OpisPrestupkuAifo(aifo, "SZ/1", "IXP1", false).Ispsorg.Count);

            // A random eight-digit ICO keeps this legal person's offences apart from those of
            // other tests sharing the database.
            int ico = new Random().Next(10000000, 99999999);
            _Host.NewZapis.ZapisPrestupku(GString.Null, ico, IsepHost.Offence(90, new[] { "P-1" }, new short[] { 20 }, new short[] { 10 }), "IXP1");
            ds = _Host.NewOpis.OpisPrestupku(GString.Null, ico, "SZ/2", "IXP1", false);
            Assert.Equal(ico, ds.Ispsoso[0].ico.BaseValue);
            Assert.Equal(90, ds.Ispsorg.Single().typ_org_isep.BaseValue);

            String nazev = "Firma " + ico;
            // A foreign legal person is identified by name, city, street, number, postcode and
            // state code, and the extract must be called with the same values to find it.
            _Host.NewZapis.ZapisPrestupkuCiziPravnickeOsoby(nazev, "Wien", "Ring", "1", "1010", 40, IsepHost.Offence(20, new String[0], new short[] { 10 }, new short[] { 10 }), "IXP1", GString.Null);
            ds = _Host.NewOpis.OpisPrestupku(GString.Null, nazev, "Wien", "Ring", "1", "1010", 40, "SZ/3", "IXP1", false);
            Assert.Equal(nazev, ds.Ispsoso[0].nazev_osoby.BaseValue);
            Assert.Equal("MUP/1/2026", ds.Ispsorg.Single().cj.BaseValue);

            String prijmeni = "Müller" + ico;
            // The long overload for a foreign person carries extra place numbers; 3100 must come
            // back in mist_narokrkod.
            _Host.NewZapis.ZapisPrestupkuCizinec("Hans", prijmeni, new DateTime(1980, 5, 6), 276, "Německo", "Praha", 203, "Česká republika", 3100, "Praha", 554782,
                IsepHost.Offence(10, new[] { "B-9" }, new short[] { 10 }, new short[] { 20 }), "IXP1", GString.Null);
            ds = _Host.NewOpis.OpisPrestupkuCizinec("Hans", prijmeni, new DateTime(1980, 5, 6), 276, "Německo", "Praha", 203, "Česká republika", 3100, "Praha", 554782, "SZ/4", "IXP1", false);
            Assert.Equal(prijmeni, ds.Ispsoso[0].prijmeni.BaseValue);
            Assert.Equal(3100, ds.Ispsoso[0].mist_narokrkod.BaseValue);

            // The short overload without those extra fields must still find the person again by
            // name, birth date and birthplace.
            _Host.NewZapis.ZapisPrestupkuCizinec("Anna", prijmeni, new DateTime(1990, 1, 2), 40, "Rakousko", "Linz", 40, "Rakousko",
                IsepHost.Offence(10, new[] { "B-8" }, new short[] { 10 }, new short[] { 20 }), "IXP1", GString.Null);
            ds = _Host.NewOpis.OpisPrestupkuCizinec("Anna", prijmeni, new DateTime(1990, 1, 2), 40, "Rakousko", "Linz", 40, "Rakousko", "SZ/5", "IXP1", false);
            Assert.Equal("Linz", ds.Ispsoso[0].mist_nar_txt.BaseValue);
            Assert.Equal("B-8", ds.Ispsblk.Single().cislo_bloku.BaseValue);
        }

        [Fact]
        public void RecordSendsTheOffenceAndStoresItUnderTheReplysMessage()
        {
            _Host.Use();
            String ixsEsu = _Host.NewEntity();
            String aifo = (String)_Host.Scalar("SELECT aifo FROM vas.szrvrob WHERE ixs_esu = @p0", ixsEsu);

            GString zprava = _Host.Zapis(ixsEsu);
            // The person row stored under the reply's message holds the aifo that was looked up
            // for the entity.
            Assert.Equal(aifo, _Host.Scalar("SELECT aifo FROM vas.ispsoso WHERE zprava_isep = @p0", zprava.BaseValue));
            Assert.Equal(2L, _Host.Scalar("SELECT count(*) FROM vas.ispsblk WHERE zprava_isep = @p0", zprava.BaseValue));
            // A non-empty offence id shows that the register's reply was saved onto the request
            // row.
            Assert.False(String.IsNullOrEmpty(_Host.PrestupekId(zprava)));

            // Passing both an entity and an ICO records a legal person, whose row has s_prav 1 and
            // carries the ICO.
            GString poIco = _Host.NewZapis.ZapisPrestupku(ixsEsu, 27074358, IsepHost.Offence(20, new String[0], new short[] { 10 }, new short[] { 10 }), "IXP1");
            Assert.Equal(27074358, _Host.Scalar("SELECT ico FROM vas.ispsoso WHERE zprava_isep = @p0 AND s_prav = 1", poIco.BaseValue));

            // A foreign person recorded with an entity given last; the stored surname shows that
            // the person data comes from the arguments.
            GString cizinec = _Host.NewZapis.ZapisPrestupkuCizinec("Jana", "Kowalska", new DateTime(1975, 2, 3), 616, "Polsko", "Krakow", 616, "Polsko", 0, GString.Null, 0,
                IsepHost.Offence(10, new[] { "B-3" }, new short[] { 20 }, new short[] { 20 }), "IXP1", ixsEsu);
            Assert.Equal("Kowalska", _Host.Scalar("SELECT prijmeni FROM vas.ispsoso WHERE zprava_isep = @p0", cizinec.BaseValue));
            GString cizinecStary = _Host.NewZapis.ZapisPrestupkuCizinec("Jan", "Kowalski", new DateTime(1976, 2, 3), 616, "Polsko", "Krakow", 616, "Polsko",
                IsepHost.Offence(10, new[] { "B-4" }, new short[] { 20 }, new short[] { 20 }), "IXP1", ixsEsu);
            // The short overload stores the birthplace text as well.
            Assert.Equal("Krakow", _Host.Scalar("SELECT mist_nar_txt FROM vas.ispsoso WHERE zprava_isep = @p0", cizinecStary.BaseValue));

            GString ciziPo = _Host.NewZapis.ZapisPrestupkuCiziPravnickeOsoby("Acme GmbH", "Berlin", "Allee", "5", "10115", 276,
                IsepHost.Offence(10, new[] { "B-5" }, new short[] { 10 }, new short[] { 20 }), "IXP1", ixsEsu);
            Assert.Equal("Acme GmbH", _Host.Scalar("SELECT nazev_osoby FROM vas.ispsoso WHERE zprava_isep = @p0", ciziPo.BaseValue));

            String bezMapy = _Host.NewEntity();
            // With an empty aifo, the record fails with a non-fatal exception before anything is
            // stored, so no request row exists for that entity afterwards.
            _Host.Sql("UPDATE vas.szrvrob SET aifo = '' WHERE ixs_esu = @p0", bezMapy);
            Assert.Throws<GNonFatalException>(() => _Host.Zapis(bezMapy));
            Assert.Equal(0L, _Host.Scalar("SELECT count(*) FROM vas.ispsreq WHERE ixs_esu = @p0", bezMapy));
        }

        [Fact]
        public void ChangeReplacesTheRecordedOffence()
        {
            _Host.Use();
            String ixsEsu = _Host.NewEntity();
            String prestupekId = _Host.PrestupekId(_Host.Zapis(ixsEsu));

            GIsepDataSetDataSet ds = IsepHost.Offence(90, new[] { "P-7" }, new short[] { 20 }, new short[] { 30 });
            // A change needs a person row in its data set; this one has s_prav 0, as for a natural
            // person.
            ds.Ispsoso.AddIspsosoRow(GString.Null, 1, "x", GString.Null, GString.Null, GString.Null, GString.Null, GDateTime.Null, GString.Null, GInt32.Null, GInt32.Null,
                GString.Null, GInt32.Null, GString.Null, GInt32.Null, GString.Null, GInt16.Null, GDateTime.Null, GString.Null, (GInt16)0, GInt32.Null,
                GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GInt32.Null, GString.Null);
            GString zprava = _Host.NewZmena.ZmenaPrestupku(ixsEsu, "IXP1", prestupekId, ds, DuvodZmenyType.ZASTAVENI);
            // Reason ZASTAVENI is stored as code 50 on the change's request row.
            Assert.Equal(50, (short)_Host.Scalar("SELECT typ_duv FROM vas.ispsreq WHERE zprava_isep = @p0", zprava.BaseValue));
            GIsepDataSetDataSet opisDs = _Host.NewOpis.OpisPrestupku(ixsEsu, "SZ/6", "IXP1", false);
            // The extract now shows authority type 90 and ticket P-7 instead of the recorded
            // values, so the change replaced the offence rather than adding a second one.
            Assert.Equal(90, opisDs.Ispsorg.Single().typ_org_isep.BaseValue);
            Assert.Equal("P-7", opisDs.Ispsblk.Single().cislo_bloku.BaseValue);
            _Host.Sql("UPDATE vas.szrvrob SET aifo = '' WHERE ixs_esu = @p0", ixsEsu);
            // After the aifo is cleared, a further change fails non-fatally, just as recording
            // does.
            Assert.Throws<GNonFatalException>(() => _Host.NewZmena.ZmenaPrestupku(ixsEsu, "IXP1", prestupekId, ds, DuvodZmenyType.ZASTAVENI));

            // The surname is derived from the offence id, which keeps this foreign person apart
            // from people recorded by other tests.
            String prijmeni = "Horvat" + prestupekId.GetHashCode();
            String cizinecId = _Host.PrestupekId(_Host.NewZapis.ZapisPrestupkuCizinec("Ivan", prijmeni, new DateTime(1970, 7, 8), 191, "Chorvatsko", "Split", 191, "Chorvatsko",
                IsepHost.Offence(10, new[] { "B-6" }, new short[] { 10 }, new short[] { 20 }), "IXP1", GString.Null));
            // Changing to authority type 20 with sanction 10 makes the extract summary read the
            // sanction text napomenutí.
            _Host.NewZmena.ZmenaPrestupkuCizinec("Ivan", prijmeni, new DateTime(1970, 7, 8), 191, "Chorvatsko", "Split", 191, "Chorvatsko",
                IsepHost.Offence(20, new String[0], new short[] { 10 }, new short[] { 10 }), "IXP1", GString.Null, cizinecId, DuvodZmenyType.VYRIZENI);
            opisDs = _Host.NewOpis.OpisPrestupkuCizinec("Ivan", prijmeni, new DateTime(1970, 7, 8), 191, "Chorvatsko", "Split", 191, "Chorvatsko", "SZ/7", "IXP1", false);
            Assert.Equal("napomenutí", opisDs.Ispsopi.Single().sankce_txt.BaseValue);
        }

        [Fact]
        public void CancelRemovesTheOffenceFromTheRegister()
        {
            _Host.Use();
            String ixsEsu = _Host.NewEntity();
            String prestupekId = _Host.PrestupekId(_Host.Zapis(ixsEsu));

            GString zprava = ((IGIsepZruseniPrestupku)_Host.Create<GIsepZruseniPrestupku>()).ZruseniPrestupku(ixsEsu, "IXP1", prestupekId, DuvodVyrazeniType.AMNESTIE);
            // Cancelling with AMNESTIE is stored as request type 40 with reason 20, and the
            // extract afterwards no longer finds any authority row.
            Assert.Equal(20, (short)_Host.Scalar("SELECT typ_duv FROM vas.ispsreq WHERE zprava_isep = @p0 AND typ_req = 40", zprava.BaseValue));
            Assert.Equal(0, _Host.NewOpis.OpisPrestupku(ixsEsu, "SZ/8", "IXP1", false).Ispsorg.Count);
        }

        [Fact]
        public void BlockStateHidesTheOffenceFromTheExtract()
        {
            _Host.Use();
            String ixsEsu = _Host.NewEntity();
            String prestupekId = _Host.PrestupekId(_Host.Zapis(ixsEsu));
            // Unlike the other jobs, block state takes a request structure built by hand, and the
            // reply must echo its message id in OdpovedInfo.
            ZmenaStavuBlokaceVstupType vstup = new ZmenaStavuBlokaceVstupType()
            {
                PozadavekInfo = new PozadavekInfoType() { ZpravaID = Guid.NewGuid().ToString(), CasVytvoreni = DateTime.Now, Agenda = "A1000", AgendovaRole = "CR1000", OVM = "00000001" },
                PrestupekID = prestupekId,
                Blokace = true
            };

            ZmenaStavuBlokaceVystupType vystup = ((IGIsepZmenaStavuBlokace)_Host.Create<GIsepZmenaStavuBlokace>()).IsepZmenaStavuBlokace(vstup);
            Assert.Equal(vstup.PozadavekInfo.ZpravaID, vystup.OdpovedInfo.ZpravaID);
            // Once the offence is blocked, the extract no longer returns it.
            Assert.Equal(0, _Host.NewOpis.OpisPrestupku(ixsEsu, "SZ/9", "IXP1", false).Ispsorg.Count);
        }

        [Fact]
        public void PendingListHoldsWritesWithoutReply()
        {
            _Host.Use();
            // A random IXP limits the pending list to the writes made by this test.
            String ixp = "IXP" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The first write gets an answer. The change for the unknown offence id NEEXISTUJE
            // ends in a SOAP fault, so its request row is left without a reply.
            GString zodpovezeny = _Host.NewZapis.ZapisPrestupku(GString.Null, 25596641,
                IsepHost.Offence(20, new String[0], new short[] { 10 }, new short[] { 10 }), ixp);
            Assert.Throws<GIsepSOAPException>(() => _Host.NewZmena.ZmenaPrestupkuCizinec("Eva", "Nova",
                new DateTime(1985, 1, 1), 40, "Rakousko", "Graz", 40, "Rakousko", IsepHost.Offence(20, new String[0], new short[0], new short[0]), ixp, GString.Null,
                "NEEXISTUJE", DuvodZmenyType.VYRIZENI));

            // The pending list then holds only the unanswered change, of type 30, whose message id
            // differs from the answered write's id.
            GIsepDataSetDataSet ds = ((IGIsepBase)new GIsepBase()).SeznamZapisuPrestupku(ixp, GString.Null);
            Assert.Equal(30, ds.Ispsreq.Single().typ_req.BaseValue);
            Assert.NotEqual(zodpovezeny.BaseValue, ds.Ispsreq[0].zprava_isep.BaseValue);
        }

        [Fact]
        public void DetailGivesTheStoredRequestWithItsRows()
        {
            _Host.Use();
            GString zprava = _Host.Zapis(_Host.NewEntity());

            GIsepDataSetDataSet ds = ((IGIsepBase)new GIsepBase()).DetailZapisuPrestupku(zprava);
            // Detail returns the type-10 request row with everything stored for it. That is one
            // person, one authority, two tickets, one qualification and two sanctions, with the
            // fine in CZK.
            Assert.Equal(10, ds.Ispsreq.Single().typ_req.BaseValue);
            Assert.Equal(_Host.PrestupekId(zprava), ds.Ispsreq[0].prestupek_id.BaseValue);
            Assert.Equal(new[] { 1, 1, 2, 1, 2 }, new[] { ds.Ispsoso.Count, ds.Ispsorg.Count, ds.Ispsblk.Count, ds.Ispspar.Count, ds.Ispssnk.Count });
            Assert.Equal("CZK", ds.Ispssnk[0].mena_sis_aaa.BaseValue);

            // The edited data set is saved back under the same message id with the flag true, and
            // reading the detail again shows the new birth number.
            ds.Ispsoso[0].rodne_cislo = "800101/1234";
            ((IGIsepOpisPrestupkuDb)new GIsepZapisPrestupkuDb()).UlozDataSet(ds, zprava, true);
            Assert.Contains("800101/1234", ((IGIsepBase)new GIsepBase()).DetailZapisuPrestupku(zprava).Ispsoso.Select(o => o.rodne_cislo.BaseValue));
        }

        [Fact]
        public void CodeListsReadFromTheDatabase()
        {
            _Host.Use();
            // The code-list sizes come from the schema script: six reasons, eight authority types,
            // thirty sanctions and three unit types. The reason list is read without a filter, and
            // the others accept null.
            Assert.Equal(6, ((IGIspcduv)new GIspcduv()).GetData().Count);
            Assert.Equal(8, ((IGIspcorg)new GIspcorg()).GetData(null).Count);
            Assert.Equal(30, ((IGIspcsnk)new GIspcsnk()).GetData(null).Count);
            Assert.Equal(3, ((IGIspcudj)new GIspcudj()).GetData(null).Count);
            Assert.Equal("nedbalostní zavinění", ((IGIspczav)new GIspczav()).GetData(null).Single(r => r.typ_zav == 20).typ_zav_txt.BaseValue);

            // A filter takes a field, an operator and a value, and is passed alone or in an array;
            // each of these filters must select exactly one row.
            GIspcduvDataSet.SeznamDataTable duv = ((IGIspcduv)new GIspcduv()).GetData(new GFilter<FilterIspcduv>(FilterIspcduv.typ_duv, OperatorEnum.Eq, (GInt16)40));
            Assert.Equal("VYRIZENI", duv.Single().k_xml.BaseValue);
            Assert.Single(((IGIspcsnk)new GIspcsnk()).GetData(new[] { new GFilter<FilterIspcsnk>(FilterIspcsnk.k_xml, OperatorEnum.Equals, "ZabraniVeci") }));
            Assert.Single(((IGIspcorg)new GIspcorg()).GetData(new[] { new GFilter<FilterIspcorg>(FilterIspcorg.typ_org_isep, OperatorEnum.Eq, (GInt16)20) }));
            Assert.Single(((IGIspcudj)new GIspcudj()).GetData(new[] { new GFilter<FilterIspcudj>(FilterIspcudj.typ_udj, OperatorEnum.Eq, (GInt16)10) }));
        }

        [Fact]
        public void ConfigurationComesFromDatabaseParameters()
        {
            _Host.Use();
            try
            {
                // The spaces around the proxy URL must be trimmed. The login, domain and user
                // joined by a backslash, must be split into AIB_Domain and AIB_UserName. Setting a
                // proxy turns AIB_Enabled on.
                _Host.SetParameter("gin_isep_proxs", " https://proxy.example/ ");
                _Host.SetParameter("gin_isep_proxu", @"DOMENA\uzivatel");
                _Host.SetParameter("gin_isep_proxp", "heslo");
                // The template expands @(ginis) to the install path given by Use and @(faze) to
                // the session phase, which yields /opt/ginis/log/T.
                _Host.SetParameter("gin_isep_logws", "@(ginis)/log/@(faze)");
                // Without the clerk's first name, the user gets a placeholder first name, while
                // the surname and login still come from the seeded rows.
                _Host.Sql("UPDATE vas.ginszmp SET jmeno = NULL WHERE ixs_zmp = 'ZMP1'");

                ISEPConfiguration config = ((IGISEPConfigurationFactory)new GISEPConfigurationFactory()).CreateISEPGINISConfiguration();
                Assert.Equal(new Object[] { true, "https://proxy.example/", "DOMENA", "uzivatel", "heslo" },
                    new Object[] { config.AIB_Enabled, config.WS_UrlBase, config.AIB_Domain, config.AIB_UserName, config.AIB_Password });
                Assert.True(config.LOG_Filesystem);
                Assert.Equal("/opt/ginis/log/T", config.LOG_Directory);
                Assert.Equal(new[] { "Neznámé jméno", "Novák", "jnovak" },
                    new[] { config.ISEP_PozadavekInfo.Uzivatel.Jmeno, config.ISEP_PozadavekInfo.Uzivatel.Prijmeni, config.ISEP_PozadavekInfo.Uzivatel.Login });
                // These are the authority, agenda, role and short-name values for sessions that
                // are not demo; the demo values are checked in the rule tests.
                Assert.Equal(new[] { "00000001", "A1000", "CR1000", "OUPRI" },
                    new[] { config.ISEP_PozadavekInfo.OVM, config.ISEP_PozadavekInfo.Agenda, config.ISEP_PozadavekInfo.AgendovaRole, config.ISEP_PozadavekInfo.ZkratkaOVM });
            }
            finally
            {
                // Runs even when an assertion fails, because every later test reads its
                // configuration from these same rows.
                _Host.SetParameter("gin_isep_proxs", null);
                _Host.SetParameter("gin_isep_proxu", null);
                _Host.SetParameter("gin_isep_proxp", null);
                _Host.SetParameter("gin_isep_logws", null);
                _Host.Sql("UPDATE vas.ginszmp SET jmeno = 'Jan' WHERE ixs_zmp = 'ZMP1'");
            }

            ISEPConfiguration plain = ((IGISEPConfigurationFactory)new GISEPConfigurationFactory()).CreateISEPGINISConfiguration();
            Assert.Equal(new Object[] { false, _Host.RegisterUrl, false, "Jan" },
                new Object[] { plain.AIB_Enabled, plain.WS_UrlBase, plain.LOG_Filesystem, plain.ISEP_PozadavekInfo.Uzivatel.Jmeno });
        }

        [Fact]
        public void AuditRowPerRequestUpdatedByTheReplyAndXmlFiles()
        {
            _Host.Use();
            String folder = Path.Combine(Path.GetTempPath(), "isep-log-" + Guid.NewGuid().ToString("N"));
            // Setting a fresh folder as gin_isep_logws turns on file logging into that folder.
            _Host.SetParameter("gin_isep_logws", folder);
            try
            {
                String ixsEsu = _Host.NewEntity();
                GString zprava = _Host.Zapis(ixsEsu);
                // Reads the audit fields of the request. uzivatel is the clerk's full name, and
                // agenda and ovm come from the configuration. The UID and response time are set
                // once the reply arrives. aktivita stays null, and zmenu_prov holds the clerk id.
                Object[] row = _Host.Row("SELECT typ_req, ixs_esu, ixp, uzivatel, agenda, ovm, pozadavek_uid IS NOT NULL, cas_vytv_res IS NOT NULL, aktivita, zmenu_prov" +
                    " FROM vas.ispsreq WHERE zprava_isep = @p0", zprava.BaseValue);
                Assert.Equal(new Object[] { (short)10, ixsEsu, "IXP1", "Jan Novák", "A1000", "00000001", true, true, DBNull.Value, "ZMP1" }, row);
                // One write produces exactly two log files, a request and a response, and the
                // response file contains the message id returned to the caller.
                Assert.Equal(new[] { "REQUEST", "RESPONSE" }, Directory.GetFiles(folder).Select(f => f.Contains("REQUEST") ? "REQUEST" : "RESPONSE").OrderBy(f => f));
                Assert.Contains(zprava.BaseValue, File.ReadAllText(Directory.GetFiles(folder, "*RESPONSE*").Single()));
            }
            finally
            {
                // Turns file logging off again for the tests that follow.
                _Host.SetParameter("gin_isep_logws", null);
            }
        }
    }
}
