/*
 * Checks the rules the jobs rely on rather than whole workflows. It covers how a change finds the
 * person kind from its data set and which inputs are refused with which error codes. It also
 * covers how an entity without its own register row is resolved and how codes and ticket numbering
 * read back. The last two cases are the values demo sessions send and how the proxy request path
 * is built. Like the job tests, each test runs in the isep collection, calls Use first and keeps
 * its data apart with random ids or its own IXP value.
 */
using System;
using System.IO;
using System.Linq;
using Telvovio.General;
using Telvovio.Isep.Interface;
using Telvovio.Isep.Server;
using Xunit;

namespace Telvovio.Isep.Tests
{
    /// <summary>The rules, branches and error paths the jobs rest on.</summary>
    [Collection("isep")]
    public class RuleTests
    {
        private readonly IsepHost _Host;

        public RuleTests(IsepHost host)
        {
            _Host = host;
        }

        private static GIsepDataSetDataSet WithPerson(GIsepDataSetDataSet ds, GString jmeno, GDateTime narozeni, GInt32 stat, GInt16 sPrav, GInt32 ico, GString nazev)
        {
            // Appends the person row a change needs. Only name, birth date, s_prav, ICO and legal
            // name vary, and the state code is used in two places. All other fields are fixed, so
            // the three change calls below differ only in the kind of person.
            ds.Ispsoso.AddIspsosoRow(GString.Null, 1, GString.Null, jmeno, "Nowak", GString.Null, GString.Null, narozeni, GString.Null, GInt32.Null, GInt32.Null,
                "Lodz", 616, "Polsko", stat, "Polsko", GInt16.Null, GDateTime.Null, GString.Null, sPrav, ico,
                nazev, "Lodz", "Rynek", "3", GString.Null, GString.Null, "90-001", GString.Null, stat, GString.Null);
            return ds;
        }

        [Fact]
        public void ChangeJobReadsThePersonKindFromTheDataSet()
        {
            _Host.Use();
            int ico = new Random().Next(10000000, 99999999);
            String jmeno = "Adam" + ico;
            GIsepDataSetDataSet zapis = IsepHost.Offence(20, new String[0], new short[] { 10 }, new short[] { 10 });
            // Records three offences from one data set: a foreign natural person, a legal person
            // by ICO, and a foreign legal person whose name reuses the random first name.
            String fyzicka = _Host.PrestupekId(_Host.NewZapis.ZapisPrestupkuCizinec(jmeno, "Nowak", new DateTime(1981, 1, 1), 616, "Polsko", "Lodz", 616, "Polsko", zapis, "IXP2", GString.Null));
            String pravnicka = _Host.PrestupekId(_Host.NewZapis.ZapisPrestupku(GString.Null, ico, zapis, "IXP2"));
            String cizi = _Host.PrestupekId(_Host.NewZapis.ZapisPrestupkuCiziPravnickeOsoby(jmeno, "Lodz", "Rynek", "3", "90-001", 616, zapis, "IXP2", GString.Null));

            GIsepDataSetDataSet zmena = IsepHost.Offence(90, new[] { "P-1" }, new short[] { 10 }, new short[] { 20 });
            // Each change works on its own copy, because WithPerson adds a row to the set it is
            // given; a shared instance would reach the later calls holding several person rows.
            _Host.NewZmena.ZmenaPrestupku(GString.Null, "IXP2", fyzicka, WithPerson(zmena.Copy() as GIsepDataSetDataSet, jmeno, new DateTime(1981, 1, 1), 616, 0, GInt32.Null, GString.Null), DuvodZmenyType.VYRIZENI);
            _Host.NewZmena.ZmenaPrestupku(GString.Null, "IXP2", pravnicka, WithPerson(zmena.Copy() as GIsepDataSetDataSet, GString.Null, GDateTime.Null, GInt32.Null, 1, ico, GString.Null), DuvodZmenyType.VYRIZENI);
            _Host.NewZmena.ZmenaPrestupku(GString.Null, "IXP2", cizi, WithPerson(zmena.Copy() as GIsepDataSetDataSet, GString.Null, GDateTime.Null, 616, 1, GInt32.Null, jmeno), DuvodZmenyType.VYRIZENI);

            // Each extract shows authority type 90, so each change reached the offence of its own
            // person kind.
            Assert.Equal(90, _Host.NewOpis.OpisPrestupkuCizinec(jmeno, "Nowak", new DateTime(1981, 1, 1), 616, "Polsko", "Lodz", 616, "Polsko", "SZ", "IXP2", false).Ispsorg.Single().typ_org_isep.BaseValue);
            Assert.Equal(90, _Host.NewOpis.OpisPrestupku(GString.Null, ico, "SZ", "IXP2", false).Ispsorg.Single().typ_org_isep.BaseValue);
            Assert.Equal(90, _Host.NewOpis.OpisPrestupku(GString.Null, jmeno, "Lodz", "Rynek", "3", "90-001", 616, "SZ", "IXP2", false).Ispsorg.Single().typ_org_isep.BaseValue);
        }

        [Fact]
        public void RecordByIcoRefusesZeroBeforeSending()
        {
            _Host.Use();
            String ixp = "IXP" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // An ICO of 0 is refused with code 25600026 before any request is written, so no
            // request row exists for this IXP.
            GException ex = Assert.Throws<GException>(() => _Host.NewZapis.ZapisPrestupku(GString.Null, 0, IsepHost.Offence(20, new String[0], new short[0], new short[0]), ixp));
            Assert.Equal(25600026, ex.Code);
            Assert.Equal(0L, _Host.Scalar("SELECT count(*) FROM vas.ispsreq WHERE ixp = @p0", ixp));
        }

        [Fact]
        public void RegisterIdentifierIsLookedUpAndItsAbsenceIsNonFatal()
        {
            _Host.Use();
            // This entity id was never inserted, so it has no register identifier.
            String bezAifo = "ESU" + Guid.NewGuid().ToString("N").Substring(0, 12);
            GIsepDataSetDataSet ds = IsepHost.Offence(20, new String[0], new short[] { 10 }, new short[] { 10 });
            // Each job reports the missing identifier as a non-fatal exception with its own code.
            // Record gives 25600015, extract gives 25600014, extract with a null aifo gives
            // 25600023, and change gives 25600024.
            Assert.Equal(25600015, Assert.Throws<GNonFatalException>(() => _Host.NewZapis.ZapisPrestupku(bezAifo, ds, "IXP3")).Code);
            Assert.Equal(25600014, Assert.Throws<GNonFatalException>(() => _Host.NewOpis.OpisPrestupku(bezAifo, "SZ", "IXP3", false)).Code);
            Assert.Equal(25600023, Assert.Throws<GNonFatalException>(() => _Host.NewOpis.OpisPrestupkuAifo(GString.Null, "SZ", "IXP3", false)).Code);
            ds.Ispsoso.AddIspsosoRow(GString.Null, 1, "x", GString.Null, GString.Null, GString.Null, GString.Null, GDateTime.Null, GString.Null, GInt32.Null, GInt32.Null,
                GString.Null, GInt32.Null, GString.Null, GInt32.Null, GString.Null, GInt16.Null, GDateTime.Null, GString.Null, (GInt16)0, GInt32.Null,
                GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GInt32.Null, GString.Null);
            Assert.Equal(25600024, Assert.Throws<GNonFatalException>(() => _Host.NewZmena.ZmenaPrestupku(bezAifo, "IXP3", "1", ds, DuvodZmenyType.VYRIZENI)).Code);

            // A legal entity without its own row is found through its ICO in the register's copy.
            String firma = "ESU" + Guid.NewGuid().ToString("N").Substring(0, 12);
            // The entity has kind 30 and the value 4711 padded with spaces, and the extract still
            // matches it against the register-copy row for ICO 4711.
            _Host.Sql("INSERT INTO vas.ginsesu VALUES (@p0, 30, ' 4711 ')", firma);
            _Host.Sql("INSERT INTO vas.szrsosa VALUES (4711, 1234, 'A1000', 'BAUGBwgJCgsMDQ4PEBESEw==', 100)");
            Assert.Equal(1, _Host.NewOpis.OpisPrestupku(firma, "SZ", "IXP3", false).Ispsoso.Count);
        }

        [Fact]
        public void SanctionQualificationAndAuthorityCodesReadBackAsWritten()
        {
            _Host.Use();
            String ixsEsu = _Host.NewEntity();
            // The codes 10, 20 and so on up to 300 give all thirty sanction types in one offence;
            // it is recorded three times, with authority types 20, 10 and 90 in that order.
            short[] sankce = Enumerable.Range(1, 30).Select(i => (short)(i * 10)).ToArray();
            foreach (short typOrg in new short[] { 20, 10, 90 })
            {
                _Host.NewZapis.ZapisPrestupku(ixsEsu, IsepHost.Offence(typOrg, new String[0], new short[] { 10, 20, 30 }, sankce), "IXP4");
            }

            GIsepDataSetDataSet ds = _Host.NewOpis.OpisPrestupku(ixsEsu, "SZ", "IXP4", false);
            // Authorities come back in the order they were recorded, and within authority 1 the
            // sanctions and fault codes keep the order in which they were written.
            Assert.Equal(new[] { 20, 10, 90 }, ds.Ispsorg.Select(r => (int)r.typ_org_isep.BaseValue));
            Assert.Equal(sankce, ds.Ispssnk.Where(r => r.poradi_org == 1).Select(r => r.typ_snk.BaseValue));
            Assert.Equal(new short[] { 10, 20, 30 }, ds.Ispspar.Where(r => r.poradi_org == 1).Select(r => r.typ_zav.BaseValue));
            // Only sanction 30 carries ban data, as Offence fills it in, and that data must read
            // back unchanged.
            GIsepDataSetDataSet.IspssnkRow zakaz = ds.Ispssnk.First(r => r.typ_snk == 30);
            Assert.Equal(new Object[] { "řízení motorových vozidel", (short)6, (short)20 }, new Object[] { zakaz.druh_zakazu.BaseValue, zakaz.pocet_jednotek.BaseValue, zakaz.typ_udj.BaseValue });
            // Fault code 30 reads back as its qualification text, and the last authority, type 90,
            // reads back as the order-proceedings text.
            Assert.Equal("zavinění podle kvalifikace", ds.Ispsopi.First(r => r.typ_zav == 30).typ_zav_txt.BaseValue);
            Assert.Equal("příkazní řízení", ds.Ispsopi.Last().typ_org_isep_txt.BaseValue);
        }

        [Fact]
        public void BlockAndOrderTicketsAreNumberedPerOffence()
        {
            _Host.Use();
            String ixsEsu = _Host.NewEntity();
            // Records three offences with tickets, under authority types 10, 20 and 90.
            _Host.NewZapis.ZapisPrestupku(ixsEsu, IsepHost.Offence(10, new[] { "B-1", "B-2" }, new short[] { 10 }, new short[] { 20 }), "IXP5");
            _Host.NewZapis.ZapisPrestupku(ixsEsu, IsepHost.Offence(20, new[] { "X-1" }, new short[] { 10 }, new short[] { 20 }), "IXP5");
            _Host.NewZapis.ZapisPrestupku(ixsEsu, IsepHost.Offence(90, new[] { "P-1" }, new short[] { 10 }, new short[] { 20 }), "IXP5");

            GIsepDataSetDataSet ds = _Host.NewOpis.OpisPrestupku(ixsEsu, "SZ", "IXP5", false);
            // Tickets are numbered from 1 within each authority. The X-1 ticket recorded under
            // type 20 does not come back, while the tickets under types 10 and 90 do.
            Assert.Equal(new[] { "1/1 B-1", "1/2 B-2", "3/1 P-1" }, ds.Ispsblk.Select(r => r.poradi_org + "/" + r.poradi_blk + " " + r.cislo_bloku));
            // Only the offence of type 10 is marked as paid.
            Assert.Equal(new[] { 1, 0, 0 }, ds.Ispsorg.Select(r => (int)r.zaplaceno.BaseValue));
        }

        [Fact]
        public void DemoSessionsSendTheDemoAuthorityAgendaAndRole()
        {
            // DEMO as licAdr switches the session to the demo authority and agenda, and each job
            // type then sends its own role, as the checks below show.
            _Host.Use("DEMO");
            String ixsEsu = _Host.NewEntity();
            GString zapis = _Host.Zapis(ixsEsu);
            _Host.NewOpis.OpisPrestupku(ixsEsu, "SZ", "IXP6", false);
            GString zruseni = ((IGIsepZruseniPrestupku)_Host.Create<GIsepZruseniPrestupku>()).ZruseniPrestupku(ixsEsu, "IXP6", _Host.PrestupekId(zapis), DuvodVyrazeniType.NENI);

            Assert.Equal(new Object[] { "00271632", "A3787", "CR43940" }, _Host.Row("SELECT ovm, agenda, agendova_role FROM vas.ispsreq WHERE zprava_isep = @p0", zapis.BaseValue));
            // The extract's request row is found through the entity and request type 20.
            Assert.Equal("CR43942", _Host.Scalar("SELECT agendova_role FROM vas.ispsreq WHERE ixs_esu = @p0 AND typ_req = 20", ixsEsu));
            Assert.Equal("CR43941", _Host.Scalar("SELECT agendova_role FROM vas.ispsreq WHERE zprava_isep = @p0", zruseni.BaseValue));
        }

        [Fact]
        public void ProxyLoginPostsToTheIsepPathWithoutCertificate()
        {
            _Host.Use();
            String folder = Path.Combine(Path.GetTempPath(), "isep-log-" + Guid.NewGuid().ToString("N"));
            // Saves the current certificate hash so the finally block can restore it.
            String hash = (String)_Host.Scalar("SELECT hodnota FROM vas.ginsprm WHERE nazev = 'IsepCertificateHash'");
            try
            {
                _Host.SetParameter("gin_isep_proxs", _Host.RegisterUrl);
                _Host.SetParameter("gin_isep_proxu", "uzivatel");
                _Host.SetParameter("gin_isep_logws", folder);
                _Host.SetParameter("IsepCertificateHash", "NENI");
                _Host.Use();

                GString zprava = _Host.Zapis(_Host.NewEntity());
                Assert.NotNull(_Host.PrestupekId(zprava));
                String log = File.ReadAllText(Directory.GetFiles(folder, "*REQUEST*").Single());
                // The request log shows /isep/MikesWS.asmx appended to the proxy base URL and a
                // null certificate serial, so the request went out without a client certificate.
                Assert.Contains("<!-- Url: " + _Host.RegisterUrl + "/isep/MikesWS.asmx -->", log);
                Assert.Contains("<!-- Certificate SN: null -->", log);
            }
            finally
            {
                _Host.SetParameter("gin_isep_proxs", null);
                _Host.SetParameter("gin_isep_proxu", null);
                _Host.SetParameter("gin_isep_logws", null);
                // Restores the saved hash so later tests sign requests with the test certificate
                // again.
                _Host.SetParameter("IsepCertificateHash", hash);
            }
        }
    }
}
