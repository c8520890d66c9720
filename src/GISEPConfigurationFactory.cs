/*
 * Builds the ISEPConfiguration that GIsepWsAppLogic falls back to when no configuration was set.
 * It first resolves the current user's ISEP name, surname and login from the session. It then
 * fills the request header from shared logic and reads database parameters for the service URL,
 * optional AIB proxy access and optional filesystem logging. SetCurrentGINIS_User must run before
 * the header is built, and CreateISEPGINISConfiguration calls it first itself.
 */
using Telvovio.General;
using Telvovio.Isep.Interface;
using System;

namespace Telvovio.Isep.Server 
{
    public class GISEPConfigurationFactory : GIsepAppLogic, IGISEPConfigurationFactory
    {
        /// <summary>
        /// Set by SetCurrentGINIS_User; they stay null when there is no server context or session,
        /// and the header's user fields are then null.
        /// </summary>
        private String IsepJmenoUzivatele { get; set; }
        private String IsepPrijmeniUzivatele { get; set; }
        private String IsepLoginUzivatele { get; set; }

        public GISEPConfigurationFactory()
        {
        }

        /// <summary>
        /// Looks up the user by the session's IxsZmp value; each part that comes back null or empty
        /// is replaced by its own resource text.
        /// </summary>
        public virtual void SetCurrentGINIS_User()
        {
            if (ServerContext != null && ServerContext.GetSessionInfo() != null)
            {
                GString login = ServerContext.GetSessionInfo().IxsZmp;
                GIsepBase isepBase = new GIsepBase();
                GString jmeno = GString.Null;
                GString prijmeni = GString.Null;
                GString ginisLogin = GString.Null;
                isepBase.getUzivatelIsep(login, ref jmeno, ref prijmeni, ref ginisLogin);
                
                if (jmeno != null && jmeno.IsNullOrEmpty == false)
                {
                    IsepJmenoUzivatele = jmeno;
                }
                else
                {
                    IsepJmenoUzivatele = GResources.GetResourceText(25600017);
                }

                if (prijmeni != null && prijmeni.IsNullOrEmpty == false)
                {
                    IsepPrijmeniUzivatele = prijmeni;
                }
                else
                {
                    IsepPrijmeniUzivatele = GResources.GetResourceText(25600018);
                }

                if (ginisLogin != null && ginisLogin.IsNullOrEmpty == false)
                {
                    IsepLoginUzivatele = ginisLogin;
                }
                else
                {
                    IsepLoginUzivatele = GResources.GetResourceText(25600019);
                }
            }
        }

        public ISEPConfiguration CreateISEPGINISConfiguration()
        {
            SetCurrentGINIS_User();

            // WS_UrlDirect is null, so MakeWsUrl always builds the URL. LOG_Ginis is always on,
            // while filesystem logging and AIB start off and are switched on only by the
            // parameters below.
            ISEPConfiguration config = new ISEPConfiguration()
            {
                ISEP_PozadavekInfo = new PozadavekInfoType()
                {
                    OVM = ServerContext.GetSharedLogic().IszrOvm.BaseValueTrimmed,
                    Agenda = ServerContext.GetSharedLogic().IszrDefaultAgenda.BaseValueTrimmed,
                    AgendovaRole = ServerContext.GetSharedLogic().IszrDefaultRole.BaseValueTrimmed,
                    DuvodUcel = "z. č. 250/2016 Sb., o odpovědnosti za přestupky a řízení o nich, § 106/2",
                    NazevOVM = ServerContext.GetSharedLogic().IszrSubjekt.BaseValueTrimmed,
                    ZkratkaOVM = ServerContext.GetSharedLogic().IsepZkratkaOvm,
                    Uzivatel = new PozadavekInfoTypeUzivatel()
                    {
                        Jmeno = IsepJmenoUzivatele,
                        Prijmeni = IsepPrijmeniUzivatele,
                        Login = IsepLoginUzivatele
                    }
                },

                WS_UrlDirect = null,

                WS_UrlBase = ServerContext.GetConfiguration().GetDatabaseParameter("gin_isep_url", "https://isep.justice.cz/MikesWS.asmx"),
                WS_CertHash = ServerContext.GetSharedLogic().IsepCertificateHash,
                LOG_Filesystem = false,

                LOG_Ginis = true,

                AIB_Enabled = false,

                SendSoapAction = true
            };

            // A non-empty gin_isep_proxs switches to AIB: its trimmed value replaces the service
            // base URL, and the password and user come from their own parameters.
            if (ServerContext.GetConfiguration().GetDatabaseParameter("gin_isep_proxs", "").Trim() != "")
            {
                config.AIB_Enabled = true;

                config.WS_UrlBase = ServerContext.GetConfiguration().GetDatabaseParameter("gin_isep_proxs", "").Trim();

                config.AIB_Password = ServerContext.GetConfiguration().GetDatabaseParameter("gin_isep_proxp", "");

                config.AIB_Domain = "";
                config.AIB_UserName = ServerContext.GetConfiguration().GetDatabaseParameter("gin_isep_proxu", "");
                String[] sp = config.AIB_UserName.Split(new char[] { '\\' });

                if (sp.Length == 2)
                {
                    config.AIB_Domain = sp[0];
                    config.AIB_UserName = sp[1];
                }
            }

            // Filesystem logging is enabled only when gin_isep_logws is set. The placeholders
            // @(faze) and @(ginis) in it are replaced by the application phase and the GINIS path,
            // so @(ginis)\log becomes that path followed by \log.
            if (ServerContext.GetConfiguration().GetDatabaseParameter("gin_isep_logws", "") != "")
            {
                String path = ServerContext.GetConfiguration().GetDatabaseParameter("gin_isep_logws", "");
                path = path.Replace("@(faze)", ServerContext.GetApplicationInfo().Faze.ToString());
                path = path.Replace("@(ginis)", ServerContext.GetConfiguration().GinisPath);

                config.LOG_Directory = path;                
                config.LOG_Filesystem = true;
            }

            return config;
        }
    }
}
