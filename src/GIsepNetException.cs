/*
 * Exception that, when built around a WebException, captures the HTTP response details and body so
 * they appear in ToString. Both constructors hand their arguments to GException and then run
 * BuildWebExInfo on the inner exception. For any other exception type the extra text is empty.
 */
using Telvovio.General;
using System;
using System.IO;
using System.Text;

namespace Telvovio.Isep.Server
{
    public class GIsepNetException : GException
    {
        public String DetailedNetworkInfo { get; set; }
        /// <summary>
        /// Raw body read from the failed response; null when the WebException carried no response.
        /// </summary>
        public String DetailedNetworkErrorResponse { get; set; }

        /// <summary>
        /// The separator line is appended even when no network details were captured.
        /// </summary>
        public override String ToString()
        {
            return base.ToString() + "\r\n\r\n=====================================================================================================================\r\n" + (DetailedNetworkInfo == null ? "" : DetailedNetworkInfo);
        }

        public GIsepNetException(Int32 code, Int32 resourceCode, Exception ex) : base(code, resourceCode, ex) 
        {
            DetailedNetworkInfo = BuildWebExInfo(ex);
        }
        public GIsepNetException(Int32 code, Int32 resourceCode, Exception ex, params Object[] parameters) : base(code, resourceCode, ex, parameters) 
        {
            DetailedNetworkInfo = BuildWebExInfo(ex);
        }

        private String BuildWebExInfo(Exception ex)
        {
            // Lists the response URI, cache flag, content length and type, mutual-authentication
            // flag and every header, then the body. Without a response, a resource message comes
            // first and each value prints as "null".
            StringBuilder sb = new StringBuilder();
            if (ex is System.Net.WebException)
            {
                System.Net.WebException wex = ex as System.Net.WebException;
                System.Net.WebResponse response = wex.Response;

                if (response == null)
                {
                    sb.AppendLine(GResources.GetResourceText(25600008));
                }

                if (response != null)
                {
                    using (var stream = response.GetResponseStream())
                    using (var reader = new StreamReader(stream, Encoding.UTF8))
                    {
                        DetailedNetworkErrorResponse = reader.ReadToEnd();
                    }
                }

                sb.AppendFormat("[ResponseUri]\t{0}\r\n", response == null ? "null" : response.ResponseUri.ToString());
                sb.AppendFormat("[IsFromCache]\t{0}\r\n", response == null ? "null" : response.IsFromCache.ToString());
                sb.AppendFormat("[ContentLength]\t{0}\r\n", response == null ? "null" : response.ContentLength.ToString());
                sb.AppendFormat("[ContentType]\t{0}\r\n", response == null ? "null" : response.ContentType);
                sb.AppendFormat("[IsMutuallyAuthenticated]\t{0}\r\n", response == null ? "null" : response.IsMutuallyAuthenticated.ToString());

                if (response != null && response.Headers != null)
                {
                    foreach (String hk in response.Headers.AllKeys)
                    {
                        String h = wex.Response.Headers[hk];
                        sb.AppendFormat("[Header: {0}] {1}\r\n", hk == null ? "null" : hk.ToString(), h == null ? "null" : h.ToString());
                    }
                }

                sb.AppendLine();
                sb.AppendLine();
                sb.AppendLine(DetailedNetworkErrorResponse == null ? "null" : DetailedNetworkErrorResponse);
            }

            return sb.ToString();
        }
    }
}
