/*
 * Base for app-logic classes that call the ISEP web service. It holds the configuration and the
 * call-log data and lazily creates the GConnectionManager that sends requests. While sending, that
 * manager reads the call-log data and this class's ISEPSoapActionAttribute back from the object.
 */
using System;
using System.Security.Cryptography.X509Certificates;

using Telvovio.General;
using Telvovio.Iszr.Interface;
using Telvovio.General.ApplicationServer;
using Telvovio.General.ApplicationInterface;
using Telvovio.Isep.Interface;

namespace Telvovio.Isep.Server
{
    public class GIsepWsAppLogic : GIsepAppLogic, IGISEPConfigurable
    {
        #region --- obecne ---

        private GConnectionManager _ConnectionManager;

        public GIsepWsAppLogic() : base()
        {
        }

        /// <summary>
        /// Created on first use from the configuration set so far, or from the factory default when
        /// none was set. A later SetConfig does not reach a manager already created, which keeps
        /// the earlier configuration object.
        /// </summary>
        protected GConnectionManager GetConnectionManager()
        {
            if (_ConnectionManager == null)
            {
                if (IsepConfig == null)
                {
                    IsepConfig = new GISEPConfigurationFactory().CreateISEPGINISConfiguration();
                }

                _ConnectionManager = new GConnectionManager(IsepConfig, ServerContext);
            }

            return _ConnectionManager;
        }

        #endregion
        #region --- webove sluzby ---

        protected ISEPConfiguration IsepConfig { get; set; }

        public void SetConfig(ISEPConfiguration isepConfig) {
            IsepConfig = isepConfig;
        }
        public ISEPConfiguration GetConfig()
        {
            return IsepConfig;
        }

        /// <summary>
        /// Optional; when left null, the audit row gets null call-log values.
        /// </summary>
        protected ISEPCallLogInformation IsepCallLogConfig { get; set; }

        public void SetCallLogConfig(ISEPCallLogInformation callLogInformation)
        {
            IsepCallLogConfig = callLogInformation;
        }
        public ISEPCallLogInformation GetCallLogConfig()
        {
            return IsepCallLogConfig;
        }

        #endregion
        #region --- funkce ---

        /// <summary>
        /// Returns the first ISEPSoapActionAttribute on the runtime type, inherited ones included,
        /// or null; on null GConnectionManager sends its default SOAPAction.
        /// </summary>
        internal ISEPSoapActionAttribute FindSoapActionAttribute()
        {
            foreach (Object attr in this.GetType().GetCustomAttributes(true))
            {
                if (attr is ISEPSoapActionAttribute)
                {
                    return (ISEPSoapActionAttribute)attr;
                }
            }

            return null;
        }

        #endregion
    }
}
