// Stand-in for the offences register (ISEP), which can't be had here. It answers the five SOAP 1.1
// operations the connector sends (record, change, cancel, block state, extract) from a register
// kept in memory. A person given by storage item (UlozkaId) is looked up in the storage-item
// folder the population-register stand-in writes: a file named by the id, with lines
// "<local>=<Base64 global identifier>".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;
using Telvovio.Isep.Interface;
using Telvovio.Isep.Server;

namespace Telvovio.Isep.RegisterStandIn
{
    public class RegisterStandIn : IDisposable
    {
        private const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

        private readonly int _Port;
        private readonly string _StorageFolder;
        private readonly object _Lock = new object();
        // Offences in recording order.
        private readonly List<Prestupek> _Prestupky = new List<Prestupek>();
        private HttpListener _Listener;
        private Thread _AcceptThread;

        public RegisterStandIn(int port, string storageFolder)
        {
            _Port = port;
            _StorageFolder = storageFolder;
        }

        /// <summary>Listens on http://localhost:port/, any path.</summary>
        public void Start()
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + _Port + "/");
            listener.Start();
            _Listener = listener;
            _AcceptThread = new Thread(Accept);
            _AcceptThread.IsBackground = true;
            _AcceptThread.Name = "ISEP stand-in " + _Port;
            _AcceptThread.Start();
        }

        public void Stop()
        {
            HttpListener listener = _Listener;
            if (listener == null)
            {
                return;
            }
            _Listener = null;
            listener.Close();
            _AcceptThread.Join();
        }

        public void Dispose()
        {
            Stop();
        }

        private void Accept()
        {
            HttpListener listener = _Listener;
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    // The listener was closed by Stop.
                    return;
                }
                ThreadPool.QueueUserWorkItem(state => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            string reply;
            int status = 200;
            try
            {
                string body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                reply = Answer(body);
            }
            catch (RegisterFault fault)
            {
                reply = MakeFault("soap:Client", fault.Message);
                status = 500;
            }
            catch (Exception ex)
            {
                reply = MakeFault("soap:Server", "Chyba náhradního registru: " + ex.Message);
                status = 500;
            }

            try
            {
                byte[] bytes = new UTF8Encoding(false).GetBytes(reply);
                context.Response.StatusCode = status;
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client went away; nothing to answer.
            }
        }

        private string Answer(string body)
        {
            string name = BodyElementName(body);
            switch (name)
            {
                case "ZapisPrestupkuVstup":
                    return Tools.MakeSOAPDocument(Zapis(Read<ZapisPrestupkuVstupType>(body)));
                case "ZmenaPrestupkuVstup":
                    return Tools.MakeSOAPDocument(Zmena(Read<ZmenaPrestupkuVstupType>(body)));
                case "ZruseniPrestupkuVstup":
                    return Tools.MakeSOAPDocument(Zruseni(Read<ZruseniPrestupkuVstupType>(body)));
                case "ZmenaStavuBlokaceVstup":
                    return Tools.MakeSOAPDocument(ZmenaStavuBlokace(Read<ZmenaStavuBlokaceVstupType>(body)));
                case "OpisPrestupkuVstup":
                    return Tools.MakeSOAPDocument(Opis(Read<OpisPrestupkuVstupType>(body)));
                default:
                    throw new RegisterFault("Požadavek nelze přečíst: neznámá operace " + name + ".");
            }
        }

        #region --- operations ---

        private ZapisPrestupkuVystupType Zapis(ZapisPrestupkuVstupType vstup)
        {
            Prestupek prestupek = new Prestupek();
            prestupek.PrestupekID = Guid.NewGuid().ToString("D");
            prestupek.KlicOsoby = KlicOsoby(vstup.Osoba);
            prestupek.Organ = vstup.Item;
            prestupek.Kvalifikace = vstup.SeznamKvalifikaci;
            prestupek.Sankce = vstup.SeznamSankci;
            lock (_Lock)
            {
                _Prestupky.Add(prestupek);
            }
            return new ZapisPrestupkuVystupType() { OdpovedInfo = Odpoved(vstup.PozadavekInfo), PrestupekID = prestupek.PrestupekID };
        }

        private ZmenaPrestupkuVystupType Zmena(ZmenaPrestupkuVstupType vstup)
        {
            // A change without an authority keeps the recorded one.
            string klic = KlicOsoby(vstup.Osoba);
            object organ = null;
            if (vstup.BlokoveRizeni != null)
            {
                organ = vstup.BlokoveRizeni;
            }
            else if (vstup.PrikazniRizeni != null)
            {
                organ = vstup.PrikazniRizeni;
            }
            else if (vstup.SpravniOrgan != null)
            {
                organ = new SpravniOrganType()
                {
                    OznaceniOrganu = vstup.SpravniOrgan.OznaceniOrganu,
                    Sidlo = vstup.SpravniOrgan.Sidlo,
                    CisloJednaci = vstup.SpravniOrgan.CisloJednaci,
                    DatumVydaniRozhodnuti = vstup.SpravniOrgan.DatumVydaniRozhodnuti,
                    DatumNabytiPravniMoci = vstup.SpravniOrgan.DatumNabytiPravniMoci
                };
            }

            lock (_Lock)
            {
                Prestupek prestupek = Najdi(vstup.PrestupekID);
                prestupek.KlicOsoby = klic;
                if (organ != null)
                {
                    prestupek.Organ = organ;
                }
                prestupek.Kvalifikace = vstup.SeznamKvalifikaci;
                prestupek.Sankce = vstup.SeznamSankci;
            }
            return new ZmenaPrestupkuVystupType() { OdpovedInfo = Odpoved(vstup.PozadavekInfo) };
        }

        private ZruseniPrestupkuVystupType Zruseni(ZruseniPrestupkuVstupType vstup)
        {
            lock (_Lock)
            {
                _Prestupky.Remove(Najdi(vstup.PrestupekID));
            }
            return new ZruseniPrestupkuVystupType() { OdpovedInfo = Odpoved(vstup.PozadavekInfo) };
        }

        private ZmenaStavuBlokaceVystupType ZmenaStavuBlokace(ZmenaStavuBlokaceVstupType vstup)
        {
            lock (_Lock)
            {
                Najdi(vstup.PrestupekID).Blokace = vstup.Blokace;
            }
            return new ZmenaStavuBlokaceVystupType() { OdpovedInfo = Odpoved(vstup.PozadavekInfo) };
        }

        private OpisPrestupkuVystupType Opis(OpisPrestupkuVstupType vstup)
        {
            string klic = KlicOsoby(vstup.Osoba);
            List<Prestupek> nalezene = new List<Prestupek>();
            lock (_Lock)
            {
                foreach (Prestupek prestupek in _Prestupky)
                {
                    if (prestupek.KlicOsoby == klic && (!prestupek.Blokace || vstup.Blokace))
                    {
                        nalezene.Add(prestupek.Kopie());
                    }
                }
            }

            List<OpisPrestupkuVystupTypePrestupek> prestupky = new List<OpisPrestupkuVystupTypePrestupek>();
            foreach (Prestupek prestupek in nalezene)
            {
                OpisPrestupkuVystupTypePrestupek opis = new OpisPrestupkuVystupTypePrestupek();
                opis.SpravniOrgan = prestupek.Organ as SpravniOrganType;
                opis.BlokoveRizeni = prestupek.Organ as BlokoveRizeniType;
                opis.PrikazniRizeni = prestupek.Organ as PrikazniRizeniType;
                opis.SeznamKvalifikaci = prestupek.Kvalifikace;
                if (prestupek.Sankce != null)
                {
                    opis.SeznamSankci = new OpisPrestupkuVystupTypePrestupekSankce[prestupek.Sankce.Length];
                    for (int i = 0; i < prestupek.Sankce.Length; i++)
                    {
                        opis.SeznamSankci[i] = new OpisPrestupkuVystupTypePrestupekSankce() { Item = prestupek.Sankce[i] == null ? null : prestupek.Sankce[i].Item };
                    }
                }
                prestupky.Add(opis);
            }

            OpisPrestupkuVystupType vystup = new OpisPrestupkuVystupType();
            vystup.OdpovedInfo = Odpoved(vstup.PozadavekInfo);
            vystup.Osoba = OsobaOpisu(vstup.Osoba);
            vystup.Prestupky = prestupky.ToArray();
            if (vstup.VydejPDF)
            {
                vystup.OpisPrestupkuPDF = OpisPdf(vstup, nalezene);
            }
            return vystup;
        }

        #endregion

        #region --- register helpers ---

        private Prestupek Najdi(string prestupekID)
        {
            foreach (Prestupek prestupek in _Prestupky)
            {
                if (prestupek.PrestupekID == prestupekID)
                {
                    return prestupek;
                }
            }
            throw new RegisterFault("Přestupek s ID " + prestupekID + " neexistuje.");
        }

        private static OdpovedInfoType Odpoved(PozadavekInfoType pozadavek)
        {
            return new OdpovedInfoType()
            {
                ZpravaID = pozadavek == null ? null : pozadavek.ZpravaID,
                PozadavekUID = Guid.NewGuid().ToString("D"),
                CasVytvoreni = DateTime.Now
            };
        }

        /// <summary>
        /// The key under which a person's offences are kept: the register identifier of a storage
        /// item, the ICO, name + birth date + citizenship, or a foreign legal person's name + seat.
        /// </summary>
        private string KlicOsoby(OsobaISEPType osoba)
        {
            if (osoba == null || osoba.Item == null)
            {
                throw new RegisterFault("Požadavek nelze přečíst: chybí osoba.");
            }
            if (osoba.Item is string)
            {
                return "AIFO\n" + IdentifikatorUlozky((string)osoba.Item);
            }
            if (osoba.Item is int)
            {
                return "ICO\n" + ((int)osoba.Item).ToString(CultureInfo.InvariantCulture);
            }
            if (osoba.Item is OsobaISEPTypeOsoba)
            {
                OsobaISEPTypeOsoba fyzicka = (OsobaISEPTypeOsoba)osoba.Item;
                return String.Join("\n", "OSOBA", fyzicka.Jmeno, fyzicka.Prijmeni,
                    fyzicka.DatumNarozeni.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                    fyzicka.Obcanstvi == null ? "" : fyzicka.Obcanstvi.StatKodCSU.ToString(CultureInfo.InvariantCulture));
            }
            OsobaISEPTypePravnickaOsobaCizi cizi = (OsobaISEPTypePravnickaOsobaCizi)osoba.Item;
            SidloOsobyType sidlo = cizi.SidloOsoby == null ? new SidloOsobyType() : cizi.SidloOsoby;
            return String.Join("\n", "CIZI", cizi.NazevOsoby, sidlo.SidloObec, sidlo.SidloUlice, sidlo.SidloCisloPopisne,
                sidlo.SidloZIP, sidlo.SidloStatKod.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The Base64 global identifier of a storage item: the one on the line with local id 1,
        /// else the first one.
        /// </summary>
        private string IdentifikatorUlozky(string ulozkaId)
        {
            string path = Path.Combine(_StorageFolder, ulozkaId);
            if (!File.Exists(path))
            {
                throw new RegisterFault("Úložka " + ulozkaId + " neexistuje.");
            }

            string prvni = null;
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq < 0)
                {
                    continue;
                }
                string lokalni = line.Substring(0, eq).Trim();
                string globalni = line.Substring(eq + 1).Trim();
                if (lokalni == "1")
                {
                    return globalni;
                }
                if (prvni == null)
                {
                    prvni = globalni;
                }
            }
            if (prvni == null)
            {
                throw new RegisterFault("Úložka " + ulozkaId + " neobsahuje žádný identifikátor.");
            }
            return prvni;
        }

        private static OsobaOpisType OsobaOpisu(OsobaISEPType osoba)
        {
            if (osoba.Item is int)
            {
                return new OsobaOpisType() { Item = new OsobaOpisTypeOsobaPravnicka() { Ico = (int)osoba.Item } };
            }
            if (osoba.Item is OsobaISEPTypePravnickaOsobaCizi)
            {
                OsobaISEPTypePravnickaOsobaCizi cizi = (OsobaISEPTypePravnickaOsobaCizi)osoba.Item;
                return new OsobaOpisType() { Item = new OsobaOpisTypeOsobaPravnicka() { NazevOsoby = cizi.NazevOsoby, SidloOsoby = cizi.SidloOsoby } };
            }

            // A storage item carries no name, so such a person is returned without one.
            OsobaOpisTypeOsobaFyzicka vystup = new OsobaOpisTypeOsobaFyzicka() { Obcanstvi = new ObcanstviType() };
            if (osoba.Item is OsobaISEPTypeOsoba)
            {
                OsobaISEPTypeOsoba fyzicka = (OsobaISEPTypeOsoba)osoba.Item;
                vystup.Jmeno = fyzicka.Jmeno;
                vystup.Prijmeni = fyzicka.Prijmeni;
                vystup.Item = fyzicka.DatumNarozeni;
                vystup.MistoNarozeni = fyzicka.MistoNarozeni;
                if (fyzicka.Obcanstvi != null)
                {
                    vystup.Obcanstvi = fyzicka.Obcanstvi;
                }
            }
            return new OsobaOpisType() { Item = vystup };
        }

        #endregion

        #region --- SOAP helpers ---

        /// <summary>The local name of the SOAP Body's first element.</summary>
        private static string BodyElementName(string body)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(body);
                XmlNamespaceManager nsMgr = new XmlNamespaceManager(doc.NameTable);
                nsMgr.AddNamespace("soap", SoapNamespace);
                XmlNode element = doc.SelectSingleNode("/soap:Envelope/soap:Body/*", nsMgr);
                if (element == null)
                {
                    throw new RegisterFault("Požadavek nelze přečíst: chybí obálka SOAP 1.1 s tělem.");
                }
                return element.LocalName;
            }
            catch (XmlException ex)
            {
                throw new RegisterFault("Požadavek nelze přečíst: " + ex.Message);
            }
        }

        private static T Read<T>(string body) where T : class
        {
            T request;
            try
            {
                XmlNode faultCode;
                XmlNode faultString;
                request = Tools.ParseSOAPResponse<T>(body, out faultCode, out faultString);
            }
            catch (Exception ex)
            {
                // The serializer's own message gives the position, its innermost cause the reason.
                Exception inner = ex.InnerException == null ? ex : ex.InnerException;
                string text = inner.Message;
                if (inner.GetBaseException() != inner)
                {
                    text += " " + inner.GetBaseException().Message;
                }
                throw new RegisterFault("Požadavek nelze přečíst: " + text);
            }
            if (request == null)
            {
                throw new RegisterFault("Požadavek nelze přečíst: tělo obsahuje chybu SOAP.");
            }
            return request;
        }

        private static string MakeFault(string faultCode, string faultString)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n"
                + "<soap:Envelope xmlns:soap=\"" + SoapNamespace + "\"><soap:Body><soap:Fault>"
                + "<faultcode>" + faultCode + "</faultcode>"
                + "<faultstring>" + SecurityElement.Escape(faultString) + "</faultstring>"
                + "</soap:Fault></soap:Body></soap:Envelope>";
        }

        #endregion

        #region --- PDF ---

        /// <summary>A one-page PDF 1.4 listing the person and the offences of an extract.</summary>
        private static byte[] OpisPdf(OpisPrestupkuVstupType vstup, List<Prestupek> prestupky)
        {
            List<string> lines = new List<string>();
            lines.Add("Opis z evidence přestupků (náhradní server ISEP)");
            lines.Add("Vytvořeno: " + DateTime.Now.ToString("d.M.yyyy H:mm:ss", CultureInfo.InvariantCulture));
            lines.Add("Osoba: " + PopisOsoby(vstup.Osoba));
            if (!String.IsNullOrEmpty(vstup.SpisovaZnacka))
            {
                lines.Add("Spisová značka: " + vstup.SpisovaZnacka);
            }
            lines.Add("Počet přestupků: " + prestupky.Count);
            foreach (Prestupek prestupek in prestupky)
            {
                lines.Add("Přestupek " + prestupek.PrestupekID + (prestupek.Blokace ? " (blokován)" : ""));
            }
            return MakePdf(lines);
        }

        private static string PopisOsoby(OsobaISEPType osoba)
        {
            if (osoba.Item is string)
            {
                return "fyzická osoba (úložka " + osoba.Item + ")";
            }
            if (osoba.Item is int)
            {
                return "IČO " + osoba.Item;
            }
            if (osoba.Item is OsobaISEPTypeOsoba)
            {
                OsobaISEPTypeOsoba fyzicka = (OsobaISEPTypeOsoba)osoba.Item;
                return fyzicka.Jmeno + " " + fyzicka.Prijmeni + ", nar. " + fyzicka.DatumNarozeni.ToString("d.M.yyyy", CultureInfo.InvariantCulture);
            }
            OsobaISEPTypePravnickaOsobaCizi cizi = (OsobaISEPTypePravnickaOsobaCizi)osoba.Item;
            SidloOsobyType sidlo = cizi.SidloOsoby == null ? new SidloOsobyType() : cizi.SidloOsoby;
            return cizi.NazevOsoby + ", " + sidlo.SidloObec + ", " + sidlo.SidloUlice + " " + sidlo.SidloCisloPopisne + ", " + sidlo.SidloZIP;
        }

        /// <summary>
        /// Writes the lines with Helvetica in WinAnsiEncoding. Diacritics are stripped so the text
        /// stays ASCII; "§" is written as its WinAnsi code. Lines that don't fit the page are cut.
        /// </summary>
        private static byte[] MakePdf(List<string> lines)
        {
            StringBuilder content = new StringBuilder();
            content.Append("BT\n/F1 10 Tf\n12 TL\n50 800 Td\n");
            int count = 0;
            foreach (string line in lines)
            {
                string rest = line;
                do
                {
                    string part = rest.Length > 95 ? rest.Substring(0, 95) : rest;
                    rest = rest.Substring(part.Length);
                    if (count == 62)
                    {
                        part = "...";
                        rest = "";
                    }
                    if (count <= 62)
                    {
                        content.Append("(" + PdfText(part) + ") Tj T*\n");
                    }
                    count++;
                }
                while (rest.Length > 0);
            }
            content.Append("ET");

            string[] objects = new string[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream"
            };

            // Everything is ASCII, so string lengths are byte offsets.
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            int[] offsets = new int[objects.Length];
            for (int i = 0; i < objects.Length; i++)
            {
                offsets[i] = pdf.Length;
                pdf.Append((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 " + (objects.Length + 1) + "\n0000000000 65535 f \n");
            foreach (int offset in offsets)
            {
                pdf.Append(offset.ToString("D10", CultureInfo.InvariantCulture) + " 00000 n \n");
            }
            pdf.Append("trailer\n<< /Size " + (objects.Length + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }

        private static string PdfText(string text)
        {
            StringBuilder result = new StringBuilder();
            foreach (char c in (text == null ? "" : text).Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) == UnicodeCategory.NonSpacingMark)
                {
                    continue;
                }
                if (c == '\\' || c == '(' || c == ')')
                {
                    result.Append('\\').Append(c);
                }
                else if (c == '§')
                {
                    result.Append("\\247");
                }
                else if (c < ' ' || c > '~')
                {
                    result.Append('?');
                }
                else
                {
                    result.Append(c);
                }
            }
            return result.ToString();
        }

        #endregion

        /// <summary>One recorded offence.</summary>
        private class Prestupek
        {
            public string PrestupekID;
            public string KlicOsoby;
            // BlokoveRizeniType, PrikazniRizeniType or SpravniOrganType.
            public object Organ;
            public KvalifikacePrestupkuType[] Kvalifikace;
            public SankceType[] Sankce;
            public bool Blokace;

            public Prestupek Kopie()
            {
                return (Prestupek)MemberwiseClone();
            }
        }

        /// <summary>A request the register refuses; its message is the fault string.</summary>
        private class RegisterFault : Exception
        {
            public RegisterFault(string message) : base(message)
            {
            }
        }
    }
}
