using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Npgsql;
using Telvovio.General;
using Telvovio.General.ApplicationServer;
using Telvovio.Isep.Interface;
using Register = Telvovio.Isep.RegisterStandIn.RegisterStandIn;
using Telvovio.Isep.Server;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Telvovio.Isep.Tests
{
    /// <summary>
    /// Does the host's part for the tests: a fresh database isep_test with both schemas, a clerk and
    /// an entity with its register identifier, a client certificate in the user's store, and the
    /// register stand-in on a free port.
    /// </summary>
    public class IsepHost : IDisposable
    {
        /// <summary>
        /// Points at isep_test on the server given by ISEP_TEST_DB, or at the local default; every
        /// helper below opens its own connection with it.
        /// </summary>
        public readonly String ConnectionString;
        public readonly String RegisterUrl;
        private readonly Register _Register;

        public IsepHost()
        {
            // The variable supplies only host and credentials, because the database name is
            // appended separately for the admin connection and for the test connection.
            String server = Environment.GetEnvironmentVariable("ISEP_TEST_DB") ?? "Host=localhost;Username=isep;Password=isep";
            // Connects to the postgres database because PostgreSQL cannot drop or create a
            // database from a connection to that same database.
            using (var admin = new NpgsqlConnection(server + ";Database=postgres;Pooling=false"))
            {
                admin.Open();
                // WITH (FORCE) ends any sessions still attached to isep_test, so the drop does not
                // fail because of leftover connections.
                new NpgsqlCommand("DROP DATABASE IF EXISTS isep_test WITH (FORCE)", admin).ExecuteNonQuery();
                new NpgsqlCommand("CREATE DATABASE isep_test", admin).ExecuteNonQuery();
            }
            ConnectionString = server + ";Database=isep_test";
            // Walks up from the test binaries until it reaches the folder holding the solution
            // file. TrimEnd removes the trailing slash first, otherwise GetDirectoryName would
            // return the same folder and the loop would never move up.
            String root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Telvovio.Isep.slnx")))
            {
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }
            // Loads the host's tables first and the connector's schema second, each script as one
            // multi-statement command.
            Sql(File.ReadAllText(Path.Combine(root, "stubs", "host_schema.sql")));
            Sql(File.ReadAllText(Path.Combine(root, "src", "isep_schema.sql")));
            // Seeds referent REF1 and clerk ZMP1 that points to it. Use puts ZMP1 into the
            // session, and the configuration and audit tests expect the clerk's name and login
            // from these two rows.
            Sql("INSERT INTO vas.ginsref VALUES ('REF1', 'jnovak')");
            Sql("INSERT INTO vas.ginszmp VALUES ('ZMP1', 'Jan', 'Novák', 'REF1')");

            String folder = Path.Combine(Path.GetTempPath(), "isep-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            SetParameter("gin_iszr_ulozky", folder);
            // Stores the thumbprint of the test certificate, which is created in the user's store
            // on the first run and reused on later runs.
            SetParameter("IsepCertificateHash", ClientCertificateHash());

            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            RegisterUrl = "http://localhost:" + port;
            SetParameter("gin_isep_url", RegisterUrl);
            _Register = new Register(port, folder);
            _Register.Start();
        }

        public void Dispose()
        {
            _Register.Stop();
        }

        /// <summary>Sets the calling thread's server context, as the host does for each call.</summary>
        public void Use(String licAdr = "")
        {
            // Every session uses clerk ZMP1, phase T and install path /opt/ginis; the log-path
            // test expects /opt/ginis/log/T built from these values. Passing DEMO as licAdr
            // switches the connector to the demo values checked in the rule tests.
            GServerContext.Current = new GServerContext(ConnectionString,
                new GSessionInfo() { IxsZmp = "ZMP1", LicAdr = licAdr, NazevFun = "Referent" },
                new GApplicationInfo() { Faze = "T" }, "/opt/ginis");
        }

        /// <summary>Creates an app-logic class configured as callers do.</summary>
        public T Create<T>() where T : new()
        {
            T logic = new T();
            // Only classes implementing IGISEPConfigurable get a configuration, and it is built
            // from the database parameters at this moment, so Use and any SetParameter calls must
            // come before Create.
            if (logic is IGISEPConfigurable)
            {
                ((IGISEPConfigurable)logic).SetConfig(((IGISEPConfigurationFactory)new GISEPConfigurationFactory()).CreateISEPGINISConfiguration());
            }
            return logic;
        }

        // A configured object keeps its first message id, so each call gets its own, as for the host.
        public IGIsepZapisPrestupku NewZapis => Create<GIsepZapisPrestupku>();
        public IGIsepZmenaPrestupku NewZmena => Create<GIsepZmenaPrestupku>();
        public IGIsepOpisPrestupku NewOpis => Create<GIsepOpisPrestupku>();

        /// <summary>Records a block-proceedings offence with two tickets, a fine and a confiscation.</summary>
        public GString Zapis(String ixsEsu)
        {
            // Authority type 10 with tickets B-1 and B-2, fault code 10, and sanctions 20 and 80.
            // The returned message id is the key that PrestupekId and the tests use to find the
            // stored rows.
            return NewZapis.ZapisPrestupku(ixsEsu, Offence(10, new[] { "B-1", "B-2" }, new short[] { 10 }, new short[] { 20, 80 }), "IXP1");
        }

        public void Sql(String sql, params Object[] values)
        {
            using (var connection = new NpgsqlConnection(ConnectionString))
            {
                connection.Open();
                var cmd = new NpgsqlCommand(sql, connection);
                for (int i = 0; i < values.Length; i++)
                {
                    cmd.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
                }
                cmd.ExecuteNonQuery();
            }
        }

        public Object Scalar(String sql, params Object[] values)
        {
            // Returns the first column of the first row. PostgreSQL count(*) comes back as a long,
            // which is why the tests compare counts with 2L and 0L.
            return Row(sql, values)[0];
        }

        /// <summary>The first row's values.</summary>
        public Object[] Row(String sql, params Object[] values)
        {
            using (var connection = new NpgsqlConnection(ConnectionString))
            {
                connection.Open();
                var cmd = new NpgsqlCommand(sql, connection);
                for (int i = 0; i < values.Length; i++)
                {
                    cmd.Parameters.AddWithValue("p" + i, values[i]);
                }
                using (var reader = cmd.ExecuteReader())
                {
                    // Only the first row is read; any further rows are ignored.
                    reader.Read();
                    Object[] row = new Object[reader.FieldCount];
                    reader.GetValues(row);
                    return row;
                }
            }
        }

        /// <summary>A new entity with its own register identifier.</summary>
        public String NewEntity()
        {
            // Twelve hex characters of a new GUID give each call its own entity, so tests that
            // share the database never see each other's offences.
            String ixsEsu = "ESU" + Guid.NewGuid().ToString("N").Substring(0, 12);
            Sql("INSERT INTO vas.ginsesu VALUES (@p0, 10, NULL)", ixsEsu);
            // A random 16-byte GUID in Base64 becomes the entity's register identifier in the aifo
            // column, which the tests read back and compare.
            Sql("INSERT INTO vas.szrvrob VALUES (@p0, 1234, 'A1000', @p1)", ixsEsu, Convert.ToBase64String(Guid.NewGuid().ToByteArray()));
            return ixsEsu;
        }

        public String PrestupekId(GString zpravaIsep)
        {
            // Looks up the offence id that the register returned, stored on the request row of the
            // given message.
            return (String)Scalar("SELECT prestupek_id FROM vas.ispsreq WHERE zprava_isep = @p0", zpravaIsep.BaseValue);
        }

        /// <summary>Sets a database parameter; null removes it.</summary>
        public void SetParameter(String name, String value)
        {
            // Deletes first so that the insert never leaves two rows with one name; a null value
            // leaves the parameter absent.
            Sql("DELETE FROM vas.ginsprm WHERE nazev = @p0", name);
            if (value != null)
            {
                Sql("INSERT INTO vas.ginsprm VALUES (@p0, @p1)", name, value);
            }
        }

        /// <summary>A self-signed client certificate in the current user's My store.</summary>
        private static String ClientCertificateHash()
        {
            using (X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.ReadWrite);
                // Reuses a certificate with subject isep-test if one is already in the store, so
                // repeated runs do not keep adding certificates.
                X509Certificate2 existing = store.Certificates.Find(X509FindType.FindBySubjectName, "isep-test", false).OfType<X509Certificate2>().FirstOrDefault();
                if (existing != null)
                {
                    return existing.GetCertHashString();
                }
                using (RSA rsa = RSA.Create(2048))
                {
                    CertificateRequest request = new CertificateRequest("CN=isep-test", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                    // Validity starts a day back and runs five years forward, so the certificate
                    // is valid as soon as it is stored.
                    using (X509Certificate2 cert = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(5)))
                    {
                        // Round-trips the certificate through PFX with PersistKeySet so that the
                        // private key is kept together with the stored certificate. The hash
                        // returned is the same one, because the certificate bytes do not change.
                        store.Add(X509CertificateLoader.LoadPkcs12(cert.Export(X509ContentType.Pfx), null, X509KeyStorageFlags.PersistKeySet | X509KeyStorageFlags.Exportable));
                        return cert.GetCertHashString();
                    }
                }
            }
        }

        /// <summary>
        /// A data set for the record and change jobs: one authority row of the given kind, its ticket
        /// numbers, a qualification per fault-form code and a sanction per sanction code.
        /// </summary>
        public static GIsepDataSetDataSet Offence(short typOrg, String[] bloky, short[] zavineni, short[] sankce)
        {
            GIsepDataSetDataSet ds = new GIsepDataSetDataSet();
            // Every row belongs to offence 1 of authority row 1, and rows are numbered from 1
            // within their own table.
            ds.Ispsorg.AddIspsorgRow(GString.Null, 1, 1, typOrg, "Městský úřad Příklad", "Příklad 1", "MUP/1/2026",
                new DateTime(2026, 3, 1), new DateTime(2026, 3, 20), "Petr", "Svoboda", "77", GString.Null, (GInt16)1,
                GInt16.Null, GDateTime.Null, GString.Null);
            for (int i = 0; i < bloky.Length; i++)
            {
                ds.Ispsblk.AddIspsblkRow(GString.Null, 1, 1, i + 1, bloky[i], GInt16.Null, GDateTime.Null, GString.Null);
            }
            for (int i = 0; i < zavineni.Length; i++)
            {
                // Every qualification cites the same paragraph and differs only in its fault-form
                // code; the extract test expects the citation to read back as one joined text.
                ds.Ispspar.AddIspsparRow(GString.Null, 1, 1, i + 1, "251/2016", "4", (GInt16)2, "a", zavineni[i], GInt16.Null,
                    GDateTime.Null, GString.Null, GString.Null, GString.Null);
            }
            for (int i = 0; i < sankce.Length; i++)
            {
                // Sanction 20 gets an amount of 1500, and sanction 30 gets a ban description with
                // 6 units of unit type 20; other codes carry only their type. For example,
                // sanctions {20, 80} give one row with 1500 and one row with no extra data.
                ds.Ispssnk.AddIspssnkRow(GString.Null, 1, 1, i + 1, sankce[i], GDateTime.Null, sankce[i] == 20 ? (GDecimal)1500m : GDecimal.Null,
                    sankce[i] == 30 ? (GString)"řízení motorových vozidel" : GString.Null, sankce[i] == 30 ? (GInt16)6 : GInt16.Null,
                    sankce[i] == 30 ? (GInt16)20 : GInt16.Null, GDateTime.Null, GDateTime.Null, GString.Null, GString.Null,
                    GInt16.Null, GDateTime.Null, GString.Null, GString.Null);
            }
            return ds;
        }
    }

    /// <summary>
    /// Binds the name isep, used by [Collection] on the test classes, to one shared IsepHost. With
    /// the assembly attribute, the tests of this collection run one at a time.
    /// </summary>
    [CollectionDefinition("isep")]
    public class IsepCollection : ICollectionFixture<IsepHost>
    {
    }
}
