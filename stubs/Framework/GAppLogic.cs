// Stand-in for the maker's application server: the ambient server context and the base of every
// app-logic class. The host sets GServerContext.Current for the calling thread.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Net;
using Telvovio.General.Attributes;
using Telvovio.General.Helpers;
using Telvovio.General.Service;
using Telvovio.Support.Database;

namespace Telvovio.General.ApplicationServer
{
    public class GSessionInfo
    {
        public GString IxsZmp { get; set; }
        public String LicAdr { get; set; }
        public String NazevFun { get; set; }
    }

    /// <summary>Values shared by the agendas, read from the database parameters of the same names.</summary>
    public class GSharedLogic
    {
        public GString IszrOvm { get; set; }
        public GString IszrDefaultAgenda { get; set; }
        public GString IszrDefaultRole { get; set; }
        public GString IszrSubjekt { get; set; }
        public GString IsepZkratkaOvm { get; set; }
        public GString IsepCertificateHash { get; set; }
        public GString IsepSidloOvm { get; set; }
    }

    public class GConfiguration
    {
        private readonly GDatabase _Database;

        internal GConfiguration(GDatabase database)
        {
            _Database = database;
        }

        public String GinisPath { get; set; }

        /// <summary>The parameter's value from vas.ginsprm, or defaultValue when it has no row.</summary>
        public String GetDatabaseParameter(String name, String defaultValue)
        {
            GString value = new GString(254);
            _Database.SQL.SelectImmediate("SELECT hodnota FROM vas.ginsprm WHERE nazev = ?", new IGDbType[] { (GString)name }, new IGDbType[] { value });
            return value.IsNull ? defaultValue : value.BaseValue;
        }
    }

    public class GApplicationInfo
    {
        public String Faze { get; set; }
    }

    public class GServerContext
    {
        [ThreadStatic]
        private static GServerContext _Current;

        private readonly GSessionInfo _SessionInfo;
        private readonly GConfiguration _Configuration;
        private readonly GApplicationInfo _ApplicationInfo;
        private GSharedLogic _SharedLogic;

        public GServerContext(String connectionString, GSessionInfo sessionInfo, GApplicationInfo applicationInfo, String ginisPath)
        {
            Database = new GDatabase(connectionString);
            _SessionInfo = sessionInfo;
            _ApplicationInfo = applicationInfo;
            _Configuration = new GConfiguration(Database) { GinisPath = ginisPath };
        }

        /// <summary>The context of the calling thread.</summary>
        public static GServerContext Current { get => _Current; set => _Current = value; }

        public GDatabase Database { get; }
        public GLog Log { get; }

        public GSessionInfo GetSessionInfo() => _SessionInfo;
        public GConfiguration GetConfiguration() => _Configuration;
        public GApplicationInfo GetApplicationInfo() => _ApplicationInfo;

        public GSharedLogic GetSharedLogic()
        {
            if (_SharedLogic == null)
            {
                GSharedLogic shared = new GSharedLogic();
                foreach (var property in typeof(GSharedLogic).GetProperties())
                {
                    property.SetValue(shared, (GString)_Configuration.GetDatabaseParameter(property.Name, null));
                }
                _SharedLogic = shared;
            }
            return _SharedLogic;
        }

        /// <summary>
        /// versions are triples (major, minor, build) in ascending order, one per release line. The
        /// schema version passes when it is at least the triple of its own line, or newer than the
        /// last line.
        /// </summary>
        public bool TestMinDbVersion(params int[] versions)
        {
            GInt32 major = new GInt32(), minor = new GInt32(), build = new GInt32();
            Database.SQL.SelectImmediate("SELECT major, minor, build FROM vas.ginsver", new IGDbType[0], new IGDbType[] { major, minor, build });
            for (int i = versions.Length - 3; i >= 0; i -= 3)
            {
                if (versions[i] < major)
                {
                    return i == versions.Length - 3;
                }
                if (versions[i] == major)
                {
                    return minor > versions[i + 1] || (minor == versions[i + 1] && build >= versions[i + 2]);
                }
            }
            return false;
        }
    }

    /// <summary>Base of the app-logic classes: the ambient context, its database and data-table fills.</summary>
    public class GAppLogic
    {
        private static readonly Dictionary<String, DataTable> _Cache = new Dictionary<String, DataTable>();

        public GServerContext ServerContext => GServerContext.Current;
        public GDatabase Database => ServerContext.Database;

        protected void ReinitServerContext() => Database.Begin();
        protected void Commit() => Database.Commit();
        protected void Rollback() => Database.Rollback();
        protected void CondDbDisconnect() => Database.Disconnect();

        protected GException GetUnexpectedException(Exception ex)
        {
            return new GException(1, "Neočekávaná chyba: " + ex.Message, ex);
        }

        protected void FillDataTable(DataTable table, String sql, GWhereBuilder where, String orderBy = null)
        {
            Database.SQL.Fill(table, sql + where.Where + (orderBy ?? ""), where.InParams);
        }

        /// <summary>Reads a code list once per database and query key; later calls get a copy.</summary>
        protected T FillDataTableCached<T>(String key, String sql, GWhereBuilder where) where T : DataTable, new()
        {
            DataTable cached;
            lock (_Cache)
            {
                if (!_Cache.TryGetValue(Database.ConnectionString + "|" + key, out cached))
                {
                    cached = new T();
                    Database.SQL.Fill(cached, sql + (where == null ? "" : " WHERE " + where.Where), where?.InParams);
                    _Cache[Database.ConnectionString + "|" + key] = cached;
                }
            }
            T copy = new T();
            copy.Merge(cached);
            return copy;
        }

        /// <summary>Keeps the rows that meet every filter.</summary>
        protected TTable ApplyClientFilter<TFilter, TTable>(TTable table, GFilter<TFilter>[] filters) where TTable : DataTable, new()
        {
            if (filters == null || filters.Length == 0)
            {
                return table;
            }
            TTable result = new TTable();
            foreach (DataRow row in table.Rows)
            {
                if (filters.All(f => Matches(row[f.Column.ToString()], f)))
                {
                    result.ImportRow(row);
                }
            }
            return result;
        }

        private static bool Matches<TFilter>(object cell, GFilter<TFilter> filter)
        {
            if (filter.Operator == OperatorEnum.IsNull)
            {
                return cell is DBNull;
            }
            object value = filter.Value is IGDbType ? ((IGDbType)filter.Value).DbValue : filter.Value;
            return !(cell is DBNull) && Convert.ToString(cell, CultureInfo.InvariantCulture) == Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Reads a web-service proxy from four database parameters.</summary>
    public class GWebServiceServerLogic : GAppLogic
    {
        /// <summary>
        /// typParam says whether a proxy is used ("" or "0": none); serverParam is host and port
        /// joined by separator; null when no proxy is set.
        /// </summary>
        public IWebProxy GetWsProxy(String typParam, String serverParam, String userParam, String passwordParam, char separator)
        {
            GConfiguration config = ServerContext.GetConfiguration();
            String typ = config.GetDatabaseParameter(typParam, "");
            String server = config.GetDatabaseParameter(serverParam, "");
            if (typ == "" || typ == "0" || server == "")
            {
                return null;
            }
            String[] hostPort = server.Split(separator);
            WebProxy proxy = hostPort.Length == 2 ? new WebProxy(hostPort[0], Int32.Parse(hostPort[1], CultureInfo.InvariantCulture)) : new WebProxy(server);
            String user = config.GetDatabaseParameter(userParam, "");
            if (user != "")
            {
                proxy.Credentials = new NetworkCredential(user, config.GetDatabaseParameter(passwordParam, ""));
            }
            return proxy;
        }
    }

    /// <summary>Hands out the application server's services: here the HTTP client factory.</summary>
    public static class GServiceCatalog
    {
        private static readonly Dictionary<Type, Object> _Services = new Dictionary<Type, Object>
        {
            { typeof(IGHttpClientFactory), new GHttpClientFactory() }
        };

        public static T Mediate<T>()
        {
            lock (_Services)
            {
                return (T)_Services[typeof(T)];
            }
        }

        private class GHttpClientFactory : IGHttpClientFactory
        {
            public WebRequest CreateWebRequest(String url, IGHttpProxyFactory proxyFactory)
            {
                return WebRequest.Create(url);
            }
        }
    }
}

namespace Telvovio.General.Attributes
{
    /// <summary>Makes the web requests of the application server.</summary>
    public interface IGHttpClientFactory
    {
        System.Net.WebRequest CreateWebRequest(String url, IGHttpProxyFactory proxyFactory);
    }

    /// <summary>Gives a request its proxy; callers here pass none.</summary>
    public interface IGHttpProxyFactory
    {
    }
}

namespace Telvovio.General.ApplicationInterface
{
    /// <summary>Marks an object the application server hands out.</summary>
    public interface IGObject
    {
    }
}

namespace Telvovio.General.GeneratedBy
{
    /// <summary>Marks classes made by the generator of that version.</summary>
    public interface GALServerGenerator470
    {
    }

    public interface GALServerGenerator482
    {
    }
}

namespace Telvovio.General.Helpers
{
    /// <summary>The server log; this host keeps none, so the context's Log is null.</summary>
    public class GLog
    {
        public void Write(String source, String message)
        {
        }
    }
}
