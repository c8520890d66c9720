/*
 * Builds SOAP 1.1 envelopes, posts them over HTTP, parses the replies and downloads HTTP files
 * into streams. MakeSOAPDocument serializes a request object into an envelope, SendSOAPHttpData
 * posts that text and returns the reply body, and ParseSOAPResponse either deserializes the body
 * into a typed object or reports the SOAP fault. Serialization and deserialization both go through
 * GetXmlSerializer, which shares one static, lock-guarded cache of serializers keyed by type. Web
 * requests come from the IGHttpClientFactory resolved through GServiceCatalog.
 */
namespace Telvovio.Isep.Server
{
    using Telvovio.General;
    using Telvovio.General.ApplicationServer;
    using Telvovio.General.Attributes;
    using Telvovio.Iszr.Interface;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;

    public class Tools
    {
        /// <summary>
        /// One serializer per type, created on first request and kept for the life of the process;
        /// every access goes through the lock in GetXmlSerializer because Dictionary is not safe
        /// for concurrent writes.
        /// </summary>
        private static Dictionary<Type, XmlSerializer> _XmlSerializers = new Dictionary<Type, XmlSerializer>();

        /// <summary>
        /// Certificate validation callback that accepts a server certificate only when the SSL
        /// policy reported no errors at all.
        /// </summary>
        protected static bool DebugSSLCallback(object sender,
                                              X509Certificate certificate,
                                              System.Security.Cryptography.X509Certificates.X509Chain chain,
                                              System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        public static string SendSOAPHttpData(string url, X509Certificate clientCertificate, NetworkCredential credentials, string postData, bool ignoreBadCAuthorities, System.Net.IWebProxy webProxy, string soapAction)
        {
            string responseText = null;
            try
            {
                HttpWebRequest request = (HttpWebRequest)GServiceCatalog.Mediate<IGHttpClientFactory>().CreateWebRequest(url, (IGHttpProxyFactory)null);
                request.ContentType = "text/xml;charset=UTF-8";
                request.Headers["SOAPAction"] = soapAction;
                // 120000 ms, so each read or write on the request and response streams may stall
                // for up to two minutes before timing out.
                request.ReadWriteTimeout = 120000;
                if (clientCertificate != null)
                {
                    request.ClientCertificates.Add(clientCertificate);
                }
                if (credentials != null)
                {
                    request.Credentials = credentials;
                }
                request.Method = "POST";
                if (webProxy != null)
                {
                    request.Proxy = webProxy;
                }
                byte[] bytes = null;
                // A null postData becomes an empty byte array, so the request still goes out as a
                // POST with ContentLength 0.
                if (postData != null)
                {
                    bytes = Encoding.UTF8.GetBytes(postData);
                }
                else
                {
                    bytes = Encoding.UTF8.GetBytes("");
                }

                // ContentLength has to be set before GetRequestStream opens the body;
                // HttpWebRequest rejects changes once the request has started.
                request.ContentLength = bytes.Length;
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(bytes, 0, bytes.Length);
                    requestStream.Flush();
                }
                using (WebResponse response = request.GetResponse())
                {
                    using (Stream responseStream = response.GetResponseStream())
                    {
                        using (StreamReader streamReader = new StreamReader(responseStream, Encoding.UTF8))
                        {
                            responseText = streamReader.ReadToEnd();
                        }
                    }
                }
            }
            catch (WebException wex)
            {
                // A SOAP server usually sends a fault with an error HTTP status, which arrives
                // here as a WebException that carries a Response. Its body is returned the same
                // way as a normal reply, so ParseSOAPResponse can find the Fault element in it.
                if (wex.Response != null)
                {
                    using (Stream responseStream = wex.Response.GetResponseStream())
                    {
                        using (StreamReader streamReader = new StreamReader(responseStream, Encoding.UTF8))
                        {
                            responseText = streamReader.ReadToEnd();
                        }
                        return responseText;
                    }
                }

                // Only failures with no response body, such as DNS, connection or timeout errors,
                // reach this point; the URL and the certificate serial number are passed on for
                // the message, with "null" used for whichever is missing.
                throw new GIsepNetException(25600004, 25600034, wex,
                                            url == null ? "null" : url,
                                            clientCertificate == null ? "null" : clientCertificate.GetSerialNumberString());
            }
            catch (Exception e)
            {
                throw new GException(25600005, 25600005, e);
            }
            return responseText;
        }

        public static string MakeSOAPDocument(object soapObject)
        {
            try
            {
                List<string> output = new List<string>();
                using (StringWriter textWriter = new StringWriter())
                {
                    // A null soapObject fails here on GetType; the catch below reports it with the
                    // text "null".
                    GetXmlSerializer(soapObject.GetType()).Serialize(textWriter, soapObject);
                    textWriter.Flush();
                    using (StringReader stringReader = new StringReader(textWriter.ToString()))
                    {
                        string line;
                        while ((line = stringReader.ReadLine()) != null)
                        {
                            output.Add(line);
                        }
                    }
                }

                //mame retezec (array) typu String, je v nem SOAP dotaz bez kompletu SOAP hlavicek, je tam pouze <Obsah> obalujici XML dokument
                //nyni tuto "Obsah" akorat vlozime do sablony soap obalky a cele to predame do metody

                using (StringWriter textWriter = new StringWriter())
                {
                    // The serializer writing to a StringWriter declares utf-16 encoding, so that
                    // declaration is skipped and this one, which names no encoding, is written
                    // instead.
                    textWriter.WriteLine("<?xml version=\"1.0\"?>");
                    textWriter.WriteLine("<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">");
                    textWriter.WriteLine("<soapenv:Header/>");
                    textWriter.WriteLine("<soapenv:Body>");
                    // Starts at 1 and not 0, so the first serialized line, the XML declaration, is
                    // left out; every later line goes into the Body unchanged.
                    for (int cnt = 1; cnt < output.Count; cnt++)
                    {
                        //prochazime cely output radek po radku, radek 0 s XML deklaraci vynechame
                        textWriter.WriteLine(output[cnt]);
                    }
                    textWriter.WriteLine("</soapenv:Body>");
                    textWriter.WriteLine("</soapenv:Envelope>");
                    textWriter.Flush();

                    return textWriter.ToString();
                }
            }
            catch (Exception e)
            {
                throw new GException(25600006, 25600006, e, soapObject == null ? "null" : soapObject.ToString());
            }
        }

        /// <summary>
        /// Nacita/vytvari a keuje instance XMLSerializeru aby se to vyrazne urychlilo
        /// </summary>
        /// <param name="soapXmlType"></param>
        /// <returns></returns>
        public static XmlSerializer GetXmlSerializer(Type soapXmlType)
        {
            // Both the lookup and the insert run under the same lock, so two threads asking for a
            // new type at once still end up with one cached instance.
            lock (_XmlSerializers)
            {
                if (!_XmlSerializers.ContainsKey(soapXmlType))
                {
                    // Constructing an XmlSerializer is costly, which is why each type is built
                    // once and then reused.
                    _XmlSerializers.Add(soapXmlType, new XmlSerializer(soapXmlType));
                }
                return _XmlSerializers[soapXmlType];
            }
        }

        /// <summary>
        /// Tato metoda pokud se uspesne da naparsovat SOAP odpoved, tak vrati instanci soap obalky kterou v ascx pote muzeme vyuzit.
        /// Pokud je odpovedi pouze SOAP chyba, tak vraci null a plni in/out parametry soapFault a soapFaultString.
        /// Pozor - namespaceManager je nastaven pro SOAP 1.1!
        /// </summary>
        /// <param name="responseXML"></param>
        /// <param name="soapFault"></param>
        /// <param name="soapFaultString"></param>
        /// <returns></returns>
        public static T ParseSOAPResponse<T>(string responseXML, out XmlNode soapFault, out XmlNode soapFaultString)
        {
            try
            {
                T soapResponse = default(T);

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(responseXML);
                XmlNamespaceManager nsMgr = new XmlNamespaceManager(doc.NameTable);
                // Only the SOAP 1.1 envelope namespace is registered; a SOAP 1.2 reply matches
                // neither XPath, so no fault is found and the Body lookup returns null.
                nsMgr.AddNamespace("soap", "http://schemas.xmlsoap.org/soap/envelope/");
                XmlNode soapFaultNode = doc.SelectSingleNode("/soap:Envelope/soap:Body/soap:Fault", nsMgr);
                if (soapFaultNode != null)
                {
                    // doslo k SOAP chybe, vyplnime vystupni parametry a vratime null
                    soapFault = soapFaultNode.SelectSingleNode("faultcode");
                    // faultcode and faultstring are looked up without a prefix, matching the
                    // unqualified child elements of a SOAP 1.1 Fault; either one comes out null if
                    // it is absent.
                    soapFaultString = soapFaultNode.SelectSingleNode("faultstring");
                    return default(T);
                }

                // The inner XML of Body must start with the element that T maps to. If there is no
                // Body element, SelectSingleNode returns null and the resulting exception is
                // wrapped by the catch below.
                using (StringReader sr = new StringReader(doc.SelectSingleNode("/soap:Envelope/soap:Body", nsMgr).InnerXml))
                {
                    soapResponse = (T)GetXmlSerializer(typeof(T)).Deserialize(sr);
                }

                // pokud doslo k parsovani bez chyby, nastavime vystupni parametry na hodnotu ktera by nemela byt v SOAP dotazech - xmlNode neni xnullString!
                soapFault = null;
                soapFaultString = null;
                return soapResponse;
            }
            catch (Exception e)
            {
                // Only a shortened copy of the reply goes into the error, using the helper below.
                throw new GException(25600022, 25600025, e, GetPartialMessage(responseXML));
            }
        }

        private static string GetPartialMessage(string responseXML)
        {
            if (responseXML == null)
            {
                return "null";
            }
            // Keeps the first 100 characters and reports how many were left out; for a
            // 250-character reply that gives the first 100 followed by "... + dalších 150 znaků".
            if (responseXML.Length > 100)
            {
                return responseXML.Substring(0, 100) + "... + dalších " + (responseXML.Length - 100).ToString() + " znaků";
            }
            return responseXML;
        }

        public static void FetchHttpFile(string url, Stream outStream, int buffLen)
        {
            WebRequest request = GServiceCatalog.Mediate<IGHttpClientFactory>().CreateWebRequest(url, (IGHttpProxyFactory)null);
            // buffLen sets the chunk size; at 0 the first Read returns 0 and nothing is copied,
            // and a negative value throws when the array is created.
            byte[] buff = new byte[buffLen];
            using (WebResponse response = request.GetResponse())
            {
                Stream dataStream = response.GetResponseStream();

                int cnt = 0;
                long totalLen = 0;

                // Copies chunk by chunk until the response stream reports end of data, writing
                // only the cnt bytes actually read in each pass.
                while ((cnt = dataStream.Read(buff, 0, buffLen)) > 0)
                {
                    outStream.Write(buff, 0, cnt);
                    totalLen = totalLen + cnt;
                }
                outStream.Flush();

                // Rewinds outStream so the caller can read the file from its start; this requires
                // a seekable stream, otherwise Seek throws.
                outStream.Seek(0, SeekOrigin.Begin);
            }

        }
    }
}
