/*
 * Sends ISEP requests as SOAP over HTTP, turns the replies into response objects and audits each
 * exchange. SendSOAPRequest drives the whole path. It completes the request header through
 * DoplnPozadavek and serialises it, then picks a client certificate or AIB credentials and
 * resolves the URL. Next it writes the request audit, sends the data or reads a canned reply file,
 * writes the response audit and finally raises any SOAP fault. The ISEPConfiguration given to the
 * constructor steers every step, and the class writes back into it through WS_SoapError. Log lines
 * go to the server context log when one exists, to XML files when LOG_Filesystem is set, and to
 * audit rows when LOG_Ginis is set.
 */
using Telvovio.General;
using Telvovio.General.ApplicationServer;
using Telvovio.Isep.Interface;

using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Xml;

namespace Telvovio.Isep.Server
{
    public class GConnectionManager
    {
        /// <summary>
        /// Used only for writing log lines; Log skips silently when this or its Log is null, so the
        /// manager also works without a server context.
        /// </summary>
        private GServerContext _ServerContext;

        public GConnectionManager(ISEPConfiguration isepConfig, GServerContext serverContext)
        {
            // ISEPConfiguration is a reference type (GIsepWsAppLogic compares it with null), so
            // WS_SoapError set during a call is visible to every holder of the same configuration
            // object.
            ISEPConfig = isepConfig;
            _ServerContext = serverContext;
        }

        /// <summary>
        /// Read anew on every call, so URL, certificate and logging switches changed between calls
        /// take effect on the next request.
        /// </summary>
        protected ISEPConfiguration ISEPConfig { get; set; }

        #region --- funkce ---

        /// <summary>
        /// GetCertificateFromStore
        /// </summary>
        /// <param name="certHash"></param>
        /// <returns></returns>
        private X509Certificate GetCertificateFromStore(String certHash)
        {
            // Searches the personal (My) store of the current user first, then that of the local
            // machine, and returns the first certificate whose hash string equals certHash
            // ignoring case. It returns null when neither store holds it; a null certHash never
            // compares equal, so it also yields null. Any failure, such as a store that cannot be
            // opened, is wrapped in a GException that carries the hash.
            try
            {
                Log("Získávám certifikát z úložiště");

                Log("Prohledávám úložiště certifikátů CurentUser");
                X509Store userStore = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                userStore.Open(OpenFlags.ReadOnly);
                X509CertificateCollection userCertificates = userStore.Certificates;
                Log("Úložiště obsahuje " + userCertificates.Count + " certifikátů");

                //najde certifikat v uloziti podle otisku
                for (int i = 0; i < userCertificates.Count; i++)
                {
                    // The comparison ignores case, so a thumbprint typed in lower case still
                    // matches the upper-case hex text that GetCertHashString returns.
                    if (String.Compare(userCertificates[i].GetCertHashString(), certHash, true) == 0)
                    {
                        Log("Certifikát s HASH '" + certHash.ToUpper() + "' byl nalezen");
                        return userCertificates[i];
                    }
                }

                // Reached only when the user store had no match; the machine store is the
                // fallback.
                Log("Prohledávám úložiště certifikátů LocalComputer");
                X509Store machineStore = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                machineStore.Open(OpenFlags.ReadOnly);
                X509CertificateCollection machineCertificates = machineStore.Certificates;
                Log("Úložiště obsahuje " + machineCertificates.Count + " certifikátů");

                //najde certifikat v uloziti podle otisku
                for (int i = 0; i < machineCertificates.Count; i++)
                {
                    if (String.Compare(machineCertificates[i].GetCertHashString(), certHash, true) == 0)
                    {
                        Log("Certifikát s HASH '" + certHash.ToUpper() + "' byl nalezen");
                        return machineCertificates[i];
                    }
                }

                Log("Získávám certifikát z úložiště - HOTOVO (certifikát NEnalezen)");
                // A null result is passed on unchanged, and the request is then sent without a
                // client certificate.
                return null;
            }
            catch (Exception ex)
            {
                throw new GException(25600003, 25600012, ex, certHash == null ? "null" : certHash);
            }
        }

        /// <summary>
        /// Every line is written under one fixed source tag, so all messages from this class can be
        /// found together in the shared log.
        /// </summary>
        private void Log(String msg)
        {
            if (_ServerContext != null && _ServerContext.Log != null)
            {
                _ServerContext.Log.Write("ISEP-Konektor", msg);
            }
        }

        /// <summary>
        /// MakeLogHeader
        /// </summary>
        /// <param name="clientCertificate"></param>
        /// <param name="wsUrl"></param>
        /// <returns></returns>
        private String MakeLogHeader(X509Certificate clientCertificate, String wsUrl)
        {
            // Builds the header used by every log file: certificate serial number, hash, issuer
            // and subject, the executing assembly version and the target URL. Each item is an XML
            // comment so the file still reads as XML around the raw payload. A missing certificate
            // or URL prints as "null", which is the usual case for the certificate when AIB is
            // enabled.
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("<!-- Certificate SN: " + (clientCertificate == null ? "null" : clientCertificate.GetSerialNumberString()) + " -->");
            sb.AppendLine("<!-- Certificate HS: " + (clientCertificate == null ? "null" : clientCertificate.GetCertHashString()) + " -->");
            sb.AppendLine("<!-- Certificate Issuer: " + (clientCertificate == null ? "null" : clientCertificate.Issuer) + " -->");
            sb.AppendLine("<!-- Certificate Subject: " + (clientCertificate == null ? "null" : clientCertificate.Subject) + " -->");
            sb.AppendLine("");
            sb.AppendLine("<!-- ISEP version: " + Assembly.GetExecutingAssembly().GetName().Version.ToString() + " -->");
            sb.AppendLine("");
            sb.AppendLine("<!-- Url: " + (wsUrl == null ? "null" : wsUrl) + " -->");

            return sb.ToString();
        }

        /// <summary>
        /// SendIsepWsData
        /// </summary>
        /// <param name="wsData"></param>
        /// <param name="wsUrl"></param>
        /// <param name="appLogic"></param>
        /// <param name="clientCertificate"></param>
        /// <returns></returns>
        protected String SendIsepWsData(String wsData, String wsUrl, GIsepWsAppLogic appLogic, X509Certificate clientCertificate) 
        {
            // Collects the AIB credentials (null when AIB is off), the proxy and the SOAPAction
            // value, then leaves the actual HTTP exchange to Tools.SendSOAPHttpData, whose raw
            // response text is returned as is.
            try
            {
                NetworkCredential aibCredentials = GetAIBCredentials();
                IWebProxy proxy = GetWebProxy();
                String soapAction = GetWsSoapAction(appLogic);

                return Tools.SendSOAPHttpData(wsUrl, clientCertificate, aibCredentials, wsData, ISEPConfig.WS_IgnoreBadCAuthorities, proxy, soapAction);
            }
            catch (Exception ex)
            {
                // Before rethrowing, the exception text is appended to a freshly named RESPONSE
                // file when filesystem logging is on, so a failed call leaves a trace beside the
                // REQUEST file that AuditZadost wrote earlier.
                if (ISEPConfig.LOG_Filesystem)
                {
                    String path = GetLogFullFileName("RESPONSE");

                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(MakeLogHeader(clientCertificate, wsUrl));
                    sb.AppendLine("<!-- ===================================================================================================================== -->");
                    sb.AppendLine();
                    sb.AppendLine();
                    sb.AppendLine("<!-- [EXCEPTION] ========================================================================================================= -->");
                    sb.AppendLine(ex.ToString());
                    sb.AppendLine("<!-- ===================================================================================================================== -->");

                    File.AppendAllText(path, sb.ToString());
                }

                // The original exception is wrapped together with the URL and the certificate
                // serial number, each printed as "null" when missing.
                throw new GException(25600001, 25600033, ex, wsUrl == null ? "null" : wsUrl, clientCertificate == null ? "null" : clientCertificate.GetSerialNumberString());
            }
        }

        /// <summary>
        /// GetWsSoapAction
        /// </summary>
        /// <param name="appLogic"></param>
        /// <returns></returns>
        private String GetWsSoapAction(GIsepWsAppLogic appLogic)
        {
            // The default is a quoted empty value (two double-quote characters), which is used
            // when the calling app-logic class has no ISEPSoapActionAttribute; otherwise the
            // attribute's value is sent.
            String soapAction = "\"\"";

            ISEPSoapActionAttribute soapActionAttr = appLogic.FindSoapActionAttribute();

            if (soapActionAttr != null)
            {
                soapAction = soapActionAttr.SoapAction;
            }

            return soapAction;
        }

        /// <summary>
        /// GetWebProxy
        /// </summary>
        /// <returns></returns>
        private IWebProxy GetWebProxy()
        {
            try
            {
                // The proxy is built by GWebServiceServerLogic from these parameter keys and the
                // ':' separator exactly as given; any failure becomes a GException with no further
                // detail.
                return new GWebServiceServerLogic().GetWsProxy("gin_iszr_prsxt", "gin_iszr_prsxs", "gin_iszr_prsxu", "gin_iszr_prsxp", ':');
            }
            catch (Exception ex)
            {
                throw new GException(25600002, 25600002, ex);
            }
        }

        /// <summary>
        /// GetAIBCredentials
        /// </summary>
        /// <returns></returns>
        private NetworkCredential GetAIBCredentials()
        {
            // Without AIB no network credentials are sent; the request relies on the client
            // certificate chosen in SendSOAPRequest instead.
            if (ISEPConfig.AIB_Enabled == false)
            {
                return null;
            }

            // GISEPConfigurationFactory leaves the domain empty unless the configured user name
            // holds exactly one backslash, so this branch selects the two-argument form for plain
            // user names.
            if (ISEPConfig.AIB_Domain == "")
            {
                return new NetworkCredential(ISEPConfig.AIB_UserName, ISEPConfig.AIB_Password);
            }
            else
            {
                return new NetworkCredential(ISEPConfig.AIB_UserName, ISEPConfig.AIB_Password, ISEPConfig.AIB_Domain);
            }
        }

        /// <summary>
        /// MakeWsUrl
        /// </summary>
        /// <param name="appLogic"></param>
        /// <returns></returns>
        private String MakeWsUrl(GIsepWsAppLogic appLogic)
        {
            try
            {
                // Only used when WS_UrlDirect is null. Trailing slashes are trimmed before the
                // page name is added, and AIB inserts an extra isep segment. For a base of B/, the
                // result is B/MikesWS.asmx without AIB and B/isep/MikesWS.asmx with it. A null
                // WS_UrlBase throws here and is wrapped in a GException.
                String wsUrl = "";

                if (ISEPConfig.AIB_Enabled == false)
                {
                    wsUrl = String.Format("{0}/{1}", ISEPConfig.WS_UrlBase.TrimEnd('/'), "MikesWS.asmx");
                }
                else
                {
                    wsUrl = String.Format("{0}/isep/{1}", ISEPConfig.WS_UrlBase.TrimEnd('/'), "MikesWS.asmx");
                }

                return wsUrl;
            }
            catch (Exception ex)
            {
                throw (new GException(25600008, 25600009, ex));
            }
        }

        /// <summary>
        /// DoplnPozadavek
        /// </summary>
        /// <param name="pozadavekObject"></param>
        /// <param name="appLogic"></param>
        /// <returns></returns>
        public virtual String DoplnPozadavek(Object pozadavekObject, GIsepWsAppLogic appLogic)
        {
            // Completes the header of the four known request types before serialisation. A missing
            // PozadavekInfo is taken from the configuration, a null ZpravaID gets a new ID, and an
            // unset CasVytvoreni (DateTime.MinValue) gets the local current time. Values the
            // caller already set are kept. The generated ID is returned; null is returned when the
            // request already had one or is of any other type, including a null object.
            try
            {
                String generated = null;

                if (pozadavekObject is OpisPrestupkuVstupType)
                {
                    OpisPrestupkuVstupType pozadavek = pozadavekObject as OpisPrestupkuVstupType;

                    if (pozadavek.PozadavekInfo == null)
                    {
                        pozadavek.PozadavekInfo = ISEPConfig.ISEP_PozadavekInfo;
                    }

                    if (pozadavek.PozadavekInfo.ZpravaID == null)
                    {
                        generated = GenerateZadostID();
                        pozadavek.PozadavekInfo.ZpravaID = generated;
                    }

                    if (pozadavek.PozadavekInfo.CasVytvoreni == DateTime.MinValue)
                    {
                        pozadavek.PozadavekInfo.CasVytvoreni = DateTime.Now;
                    }
                }
                else if (pozadavekObject is ZapisPrestupkuVstupType)
                {
                    // Same three steps as the branch above, applied to the Zapis request; the
                    // Zmena and Zruseni branches below repeat them too.
                    ZapisPrestupkuVstupType pozadavek = pozadavekObject as ZapisPrestupkuVstupType;

                    if (pozadavek.PozadavekInfo == null)
                    {
                        pozadavek.PozadavekInfo = ISEPConfig.ISEP_PozadavekInfo;
                    }

                    if (pozadavek.PozadavekInfo.ZpravaID == null)
                    {
                        generated = GenerateZadostID();
                        pozadavek.PozadavekInfo.ZpravaID = generated;
                    }

                    if (pozadavek.PozadavekInfo.CasVytvoreni == DateTime.MinValue)
                    {
                        pozadavek.PozadavekInfo.CasVytvoreni = DateTime.Now;
                    }
                }
                else if (pozadavekObject is ZmenaPrestupkuVstupType)
                {
                    ZmenaPrestupkuVstupType pozadavek = pozadavekObject as ZmenaPrestupkuVstupType;

                    if (pozadavek.PozadavekInfo == null)
                    {
                        pozadavek.PozadavekInfo = ISEPConfig.ISEP_PozadavekInfo;
                    }

                    if (pozadavek.PozadavekInfo.ZpravaID == null)
                    {
                        generated = GenerateZadostID();
                        pozadavek.PozadavekInfo.ZpravaID = generated;
                    }

                    if (pozadavek.PozadavekInfo.CasVytvoreni == DateTime.MinValue)
                    {
                        pozadavek.PozadavekInfo.CasVytvoreni = DateTime.Now;
                    }
                }
                else if (pozadavekObject is ZruseniPrestupkuVstupType)
                {
                    ZruseniPrestupkuVstupType pozadavek = pozadavekObject as ZruseniPrestupkuVstupType;

                    if (pozadavek.PozadavekInfo == null)
                    {
                        pozadavek.PozadavekInfo = ISEPConfig.ISEP_PozadavekInfo;
                    }

                    if (pozadavek.PozadavekInfo.ZpravaID == null)
                    {
                        generated = GenerateZadostID();
                        pozadavek.PozadavekInfo.ZpravaID = generated;
                    }

                    if (pozadavek.PozadavekInfo.CasVytvoreni == DateTime.MinValue)
                    {
                        pozadavek.PozadavekInfo.CasVytvoreni = DateTime.Now;
                    }
                }

                return generated;
            }
            catch (Exception ex)
            {
                throw new GException(25600009, 25600010, ex);
            }
        }

        /// <summary>
        /// GenerateZadostID
        /// </summary>
        /// <returns></returns>
        public virtual String GenerateZadostID()
        {
            // DoplnPozadavek calls this through virtual dispatch, so an override changes every ID
            // it generates.
            return Guid.NewGuid().ToString("D").ToLower(); //formatovani ve stylu 5821a204-409f-4c22-88ed-09b7a2af1555
        }

        /// <summary>
        /// SendSOAPRequest
        /// </summary>
        /// <typeparam name="Trequest"></typeparam>
        /// <typeparam name="Tresponse"></typeparam>
        /// <param name="soapRequest"></param>
        /// <param name="appLogic"></param>
        /// <returns></returns>
        public Tresponse SendSOAPRequest<Trequest, Tresponse>(Trequest soapRequest, GIsepWsAppLogic appLogic)
        {
            // Zajisti pouzita nejbezpecnejsiho protokolu pro TSL spojeni
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            // Cleared first so a fault text left by an earlier call on the same configuration is
            // not mistaken for one from this call.
            ISEPConfig.WS_SoapError = null;
            // Must run before serialisation, because the ID and time it fills in go into both the
            // XML and the audit row.
            DoplnPozadavek(soapRequest, appLogic);

            String wsData = Tools.MakeSOAPDocument(soapRequest);

            X509Certificate clientCertificate = null;
            // A certificate is looked up only without AIB; with AIB the call authenticates with
            // credentials and the certificate stays null.
            if (ISEPConfig.AIB_Enabled == false)
            {
                clientCertificate = GetCertificateFromStore(ISEPConfig.WS_CertHash);
            }

            String wsUrl = null;
            // A direct URL overrides the built one; the factory sets it to null, so only callers
            // that supply their own configuration use it.
            if (ISEPConfig.WS_UrlDirect != null)
            {
                wsUrl = ISEPConfig.WS_UrlDirect;
            }
            else
            {
                wsUrl = MakeWsUrl(appLogic);
            }

            GString ixsEsu = GString.Null;
            GString ixpVykon = GString.Null;

            // Call-log data is optional; without it both values reach the audit row as
            // GString.Null.
            if (appLogic.GetCallLogConfig() != null)
            {
                ixsEsu = appLogic.GetCallLogConfig().IxsEsu;
                ixpVykon = appLogic.GetCallLogConfig().Ixp;
            }

            // The request audit is written before sending, so an attempt is recorded even when the
            // send fails.
            AuditZadost(wsData, soapRequest, clientCertificate, wsUrl, ixsEsu, ixpVykon);
            String rawXML = null;

            // With WS_FakeResponseFile set nothing is sent and the reply is read from that UTF-8
            // file. The filesystem and GINIS response audits are then skipped, although the
            // request audit above has already run.
            if (ISEPConfig.WS_FakeResponseFile == null)
            {
                Log("Odesílám data");
                rawXML = SendIsepWsData(wsData, wsUrl, appLogic, clientCertificate);
                AuditOdpoved_FILESYSTEM(rawXML, clientCertificate, wsUrl);
            }
            else
            {
                Log("Načítám data ze souboru");
                rawXML = File.ReadAllText(ISEPConfig.WS_FakeResponseFile, Encoding.UTF8);
            }

            XmlNode faultCodeNode = null;
            XmlNode faultStringNode = null;

            // Z NAVRATOVEHO DOKUMENTU udela OBJEKT
            Tresponse response = Tools.ParseSOAPResponse<Tresponse>(rawXML, out faultCodeNode, out faultStringNode);

            // AuditOdpoved_GINIS updates the row created by AuditZadost, and only when the parsed
            // object is one of the four response types.
            if (ISEPConfig.WS_FakeResponseFile == null && ISEPConfig.LOG_Ginis)
            {
                AuditOdpoved_GINIS(rawXML, response, clientCertificate);
            }

            // Either fault node raises the error, but only after the response audit row has been
            // written, so faults are recorded too. The fault string, or the fault code when it has
            // none, is kept in WS_SoapError for the caller.
            if (faultCodeNode != null || faultStringNode != null)
            {
                Log(String.Format("SOAP: ERROR: {0}\r\n{1}", faultCodeNode == null ? "null" : faultCodeNode.InnerText, faultStringNode == null ? "null" : faultStringNode.InnerText));
                ISEPConfig.WS_SoapError = (faultStringNode ?? faultCodeNode).InnerText;
                throw new GIsepSOAPException(ISEPConfig.WS_SoapError);
            }

            // Reached only when neither fault node was found.
            return response;
        }

        /// <summary>
        /// GetLogFullFileName
        /// </summary>
        /// <param name="messageType"></param>
        /// <returns></returns>
        public String GetLogFullFileName(String messageType)
        {
            try
            {
                // The name is ISEP.yyMMdd.HHmmss.ffff. followed by the message type, then the UTC
                // file time and the managed thread ID joined by underscores, then .xml. The
                // timestamp down to ten-thousandths of a second plus the thread ID separate files
                // written close together by different threads.
                DateTime time = DateTime.Now;

                String fileName = string.Format(
                    "{0}{1}{2}_{3}_{4}.xml",
                    "ISEP",
                    time.ToString(".yyMMdd.HHmmss.ffff."),
                    messageType,
                    time.ToFileTimeUtc(),
                    Thread.CurrentThread.ManagedThreadId
                );

                // --- create/check directory ---
                if (!Directory.Exists(ISEPConfig.LOG_Directory)) {
                    // Missing directories are created on demand; a null or invalid LOG_Directory
                    // fails and is wrapped in a GException.
                    Directory.CreateDirectory(ISEPConfig.LOG_Directory);
                }

                // --- return full path ---
                return Path.Combine(ISEPConfig.LOG_Directory, fileName);
            }
            catch (Exception ex)
            {
                throw (new GException(25600010, 25600011, ex));
            }
        }

        private void AuditOdpoved_FILESYSTEM(String rawXML, X509Certificate clientCertificate, String wsUrl)
        {
            // Writes the header and raw reply to a new RESPONSE file. Unlike AuditZadost, errors
            // here are not wrapped and reach the caller of SendSOAPRequest as they are.
            if (ISEPConfig.LOG_Filesystem)
            {
                StringBuilder sb = new StringBuilder();

                sb.Append(MakeLogHeader(clientCertificate, wsUrl));
                sb.AppendLine("<!-- ===================================================================================================================== -->");
                sb.AppendLine();
                sb.AppendLine();
                sb.AppendLine("<!-- [SERVER - RESPONSE] ================================================================================================= -->");
                sb.AppendLine(rawXML);

                File.WriteAllText(GetLogFullFileName("RESPONSE"), sb.ToString());
            }
        }

        private void AuditOdpoved_GINIS(String rawXML, Object isepOdpovedObject, X509Certificate clientCertificate)
        {
            try
            {
                // Maps the parsed reply to the same operation codes AuditZadost uses: 10 Zapis, 20
                // Opis, 30 Zmena, 40 Zruseni. Only a Zapis reply supplies a PrestupekID. Any other
                // type leaves odpoved null and no row is touched.
                OdpovedInfoType odpoved = null;

                GInt16 typOperace = new GInt16(0);
                GString zapisPrestupkuId = GString.Null;

                if (isepOdpovedObject is OpisPrestupkuVystupType)
                {
                    odpoved = ((OpisPrestupkuVystupType)isepOdpovedObject).OdpovedInfo;
                    typOperace = 20;
                }
                else if (isepOdpovedObject is ZapisPrestupkuVystupType)
                {
                    odpoved = ((ZapisPrestupkuVystupType)isepOdpovedObject).OdpovedInfo;
                    typOperace = 10;
                    zapisPrestupkuId = ((ZapisPrestupkuVystupType)isepOdpovedObject).PrestupekID;
                }
                else if (isepOdpovedObject is ZmenaPrestupkuVystupType)
                {
                    odpoved = ((ZmenaPrestupkuVystupType)isepOdpovedObject).OdpovedInfo;
                    typOperace = 30;
                }
                else if (isepOdpovedObject is ZruseniPrestupkuVystupType)
                {
                    odpoved = ((ZruseniPrestupkuVystupType)isepOdpovedObject).OdpovedInfo;
                    typOperace = 40;
                }

                // LOG_Ginis is checked here as well as in SendSOAPRequest, so this method writes
                // nothing when called with GINIS logging off.
                if (ISEPConfig.LOG_Ginis && odpoved != null)
                {
                    new GIsepAudit().UpdateIsepAuditRow(odpoved.ZpravaID, odpoved.PozadavekUID, odpoved.CasVytvoreni, zapisPrestupkuId, typOperace, true);
                }
            }
            catch (Exception ex)
            {
                throw (new GException(24700010, 25600023, ex));
            }
        }

        private void AuditZadost(String rawXML, Object isepZadostObject, X509Certificate clientCertificate, String wsUrl, GString ixsEsu, GString ixp)
        {
            // Declared outside the try so the error can name the file that failed; it stays null
            // when the path itself could not be built.
            String fileName = null;
            try
            {
                if (ISEPConfig.LOG_Filesystem)
                {
                    fileName = GetLogFullFileName("REQUEST");
                    StringBuilder sb = new StringBuilder();
                    sb.Append(MakeLogHeader(clientCertificate, wsUrl));
                    sb.AppendLine("<!-- ===================================================================================================================== -->");
                    sb.AppendLine();
                    sb.AppendLine();
                    sb.AppendLine("<!-- [SERVER - REQUEST =================================================================================================== -->");
                    sb.AppendLine(rawXML);

                    File.WriteAllText(fileName, sb.ToString());
                }
            }
            catch (Exception ex)
            {
                throw new GException(25600011, 25600027, ex, fileName == null ? "null" : fileName);
            }

            // This second phase runs only after the file phase succeeded. It creates a GINIS audit
            // row from the request header and the operation code of the request type. Zmena and
            // Zruseni requests also record the PrestupekID and a numeric reason from
            // getDuvodZmenyInt; Opis and Zapis keep GString.Null and 0.
            try
            {
                PozadavekInfoType zadost = null;
                GInt16 typOperace = new GInt16(0);

                GString zapisPrestupkuId = GString.Null;
                GInt16 duvodZmeny = new GInt16(0);

                if (isepZadostObject is OpisPrestupkuVstupType)
                {
                    zadost = ((OpisPrestupkuVstupType)isepZadostObject).PozadavekInfo;
                    typOperace = 20;
                }
                else if (isepZadostObject is ZapisPrestupkuVstupType)
                {
                    zadost = ((ZapisPrestupkuVstupType)isepZadostObject).PozadavekInfo;
                    typOperace = 10;
                }
                else if (isepZadostObject is ZmenaPrestupkuVstupType)
                {
                    ZmenaPrestupkuVstupType req = ((ZmenaPrestupkuVstupType)isepZadostObject);
                    zadost = req.PozadavekInfo;
                    typOperace = 30;
                    zapisPrestupkuId = req.PrestupekID;

                    duvodZmeny = new GIsepBase().getDuvodZmenyInt(req.DuvodZmeny);
                }
                else if (isepZadostObject is ZruseniPrestupkuVstupType)
                {
                    ZruseniPrestupkuVstupType req = ((ZruseniPrestupkuVstupType)isepZadostObject);
                    zadost = req.PozadavekInfo;
                    typOperace = 40;
                    zapisPrestupkuId = req.PrestupekID;

                    duvodZmeny = new GIsepBase().getDuvodZmenyInt(req.DuvodZruseni);
                }

                if (ISEPConfig.LOG_Ginis && zadost != null)
                {
                    // The user is stored as first name and surname joined by one space, so A and B
                    // become "A B".
                    new GIsepAudit().CreateIsepAuditRow(zadost.ZpravaID, zadost.CasVytvoreni, zadost.Agenda, zadost.AgendovaRole, zadost.OVM, zadost.Uzivatel.Jmeno + " " + zadost.Uzivatel.Prijmeni, zadost.DuvodUcel, typOperace, ixsEsu, ixp, zapisPrestupkuId, duvodZmeny, true);
                }
            }
            catch (Exception ex)
            {
                // Errors creating the audit row get a code of their own, separate from
                // file-writing errors.
                throw new GException(25600012, 25600014, ex);
            }
        }
        #endregion
    }
}
