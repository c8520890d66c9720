/*
 * Declares the connection settings and the service contracts for working with the offences
 * register: reading an extract, recording, changing and cancelling an offence, changing its block
 * state, storing result rows, writing audit rows and reading code-list tables. A factory interface
 * returns an ISEPConfiguration, and configurable objects receive one through SetConfig. Most
 * operation interfaces take G-wrapped values and a GIsepDataSetDataSet and return a GString. The
 * Binding interfaces instead exchange the XML request and reply classes directly. The server
 * namespace adds a class attribute that carries a SOAP action string, and an exception type for
 * register faults.
 */
using System;
using Telvovio.General;
using Telvovio.General.Service;

namespace Telvovio.Isep.Interface
{
    /// <summary>
    /// Settings of one connection to the offences register: the request header, the address, the
    /// client certificate or proxy login, and the audit switches.
    /// </summary>
    public class ISEPConfiguration
    {
        /// <summary>
        /// Its type is the PozadavekInfoType that each request class in the XML message types
        /// carries as PozadavekInfo.
        /// </summary>
        public PozadavekInfoType ISEP_PozadavekInfo { get; set; }
        public String WS_UrlDirect { get; set; }
        public String WS_UrlBase { get; set; }
        public String WS_CertHash { get; set; }
        public bool WS_IgnoreBadCAuthorities { get; set; }
        public String WS_FakeResponseFile { get; set; }
        public String WS_SoapError { get; set; }
        public bool SendSoapAction { get; set; }
        public bool LOG_Filesystem { get; set; }
        public String LOG_Directory { get; set; }
        public bool LOG_Ginis { get; set; }
        public bool AIB_Enabled { get; set; }
        public String AIB_UserName { get; set; }
        public String AIB_Password { get; set; }
        public String AIB_Domain { get; set; }
    }

    /// <summary>The entity and proceeding a request is audited under.</summary>
    public class ISEPCallLogInformation
    {
        public GString IxsEsu { get; set; }
        public GString Ixp { get; set; }
    }

    /// <summary>
    /// Takes an ISEPConfiguration, such as one returned by
    /// IGISEPConfigurationFactory.CreateISEPGINISConfiguration.
    /// </summary>
    public interface IGISEPConfigurable
    {
        void SetConfig(ISEPConfiguration isepConfig);
    }

    public interface IGISEPConfigurationFactory
    {
        ISEPConfiguration CreateISEPGINISConfiguration();
    }

    /// <summary>
    /// Requests an extract of offences. The overloads differ only in how the person is identified:
    /// by ixsEsu alone, by ico, by name and address fields with a state code, by aifo, or by a
    /// foreigner's personal and birth details. Every overload also takes spZn, ixp and the vydejPdf
    /// switch.
    /// </summary>
    public interface IGIsepOpisPrestupku
    {
        GIsepDataSetDataSet OpisPrestupku(GString ixsEsu, GString spZn, GString ixp, GBoolean vydejPdf);
        GIsepDataSetDataSet OpisPrestupku(GString ixsEsu, GInt32 ico, GString spZn, GString ixp, GBoolean vydejPdf);
        GIsepDataSetDataSet OpisPrestupku(GString ixsEsu, GString nazev, GString obec, GString ulice, GString cp, GString zip, GInt32 statKod, GString spZn, GString ixp, GBoolean vydejPdf);
        /// <summary>
        /// Here ixsEsu is optional and comes last, so a caller that leaves it out passes null.
        /// </summary>
        GIsepDataSetDataSet OpisPrestupkuAifo(GString aifo, GString spZn, GString ixp, GBoolean vydejPdf, GString ixsEsu = null);
        [Obsolete("Použít přetížení s okresem a místem narození, kvůli zápisu cizince narozeného v ČR.")]
        GIsepDataSetDataSet OpisPrestupkuCizinec(GString jmeno, GString prijmeni, GDateTime datNarozeni, GInt32 statKod, GString statTxt, GString mistoNarTxt, GInt32 statNarKod, GString statNarTxt, GString spZn, GString ixp, GBoolean vydejPdf);
        /// <summary>
        /// Extends the obsolete overload above with okresNarKod, okresNarTxt and mistoNarKod, which
        /// that overload has no parameters for.
        /// </summary>
        GIsepDataSetDataSet OpisPrestupkuCizinec(GString jmeno, GString prijmeni, GDateTime datNarozeni, GInt32 statKod, GString statTxt, GString mistoNarTxt, GInt32 statNarKod, GString statNarTxt, GInt32 okresNarKod, GString okresNarTxt, GInt32 mistoNarKod, GString spZn, GString ixp, GBoolean vydejPdf);
    }

    /// <summary>
    /// Records an offence described by the rows of ds and returns a GString. The person is chosen
    /// in the same ways as in the extract overloads.
    /// </summary>
    public interface IGIsepZapisPrestupku
    {
        GString ZapisPrestupku(GString ixsEsu, GIsepDataSetDataSet ds, GString ixp);
        GString ZapisPrestupku(GString ixsEsu, GInt32 ico, GIsepDataSetDataSet ds, GString ixp);
        [Obsolete("Použít přetížení s okresem a místem narození, kvůli zápisu cizince narozeného v ČR.")]
        GString ZapisPrestupkuCizinec(GString jmeno, GString prijmeni, GDateTime datNarozeni, GInt32 statKod, GString statTxt, GString mistoNarTxt, GInt32 statNarKod, GString statNarTxt, GIsepDataSetDataSet ds, GString ixp, GString ixsEsu);
        GString ZapisPrestupkuCizinec(GString jmeno, GString prijmeni, GDateTime datNarozeni, GInt32 statKod, GString statTxt, GString mistoNarTxt, GInt32 statNarKod, GString statNarTxt, GInt32 okresNarKod, GString okresNarTxt, GInt32 mistoNarKod, GIsepDataSetDataSet ds, GString ixp, GString ixsEsu);
        GString ZapisPrestupkuCiziPravnickeOsoby(GString nazev, GString obec, GString ulice, GString cp, GString zip, GInt32 statKod, GIsepDataSetDataSet ds, GString ixp, GString ixsEsu);
    }

    /// <summary>
    /// Unlike IGIsepZapisPrestupku, this sends the XML request object as built and returns the
    /// whole reply object, including OdpovedInfo and PrestupekID.
    /// </summary>
    public interface IGIsepZapisPrestupkuBinding
    {
        ZapisPrestupkuVystupType IsepZapisPrestupku(ZapisPrestupkuVstupType parametry);
    }

    public interface IGIsepZmenaPrestupku
    {
        /// <summary>
        /// prestupekID names the offence being changed, and duvodZmeny takes one of the three
        /// DuvodZmenyType values.
        /// </summary>
        GString ZmenaPrestupku(GString ixsEsu, GString ixp, GString prestupekID, GIsepDataSetDataSet ds, DuvodZmenyType duvodZmeny);
        GString ZmenaPrestupkuCizinec(GString jmeno, GString prijmeni, GDateTime datNarozeni, GInt32 statKod, GString statTxt, GString mistoNarTxt, GInt32 statNarKod, GString statNarTxt, GIsepDataSetDataSet ds, GString ixp, GString ixsEsu, GString prestupekID, DuvodZmenyType duvodZmeny);
    }

    public interface IGIsepZmenaPrestupkuBinding
    {
        ZmenaPrestupkuVystupType IsepZmenaPrestupku(ZmenaPrestupkuVstupType parametry);
    }

    public interface IGIsepZruseniPrestupku
    {
        GString ZruseniPrestupku(GString ixsEsu, GString ixp, GString prestupekID, DuvodVyrazeniType duvodVyrazeni);
    }

    public interface IGIsepZmenaStavuBlokace
    {
        ZmenaStavuBlokaceVystupType IsepZmenaStavuBlokace(ZmenaStavuBlokaceVstupType parametry);
    }

    /// <summary>Stores the rows of a recorded or changed offence.</summary>
    public interface IGIsepOpisPrestupkuDb
    {
        void UlozDataSet(GIsepDataSetDataSet ds, GString zpravaIsep = null, bool newTransaction = false);
    }

    public interface IGIsepZruseniPrestupkuDb
    {
    }

    public interface IGIsepAudit
    {
        /// <summary>
        /// Create takes the request-side values, such as casVytvReq and duvodZmeny. Update takes
        /// the reply-side ones, pozadavekUID and casVytvRes. Both methods take zpravaIsep,
        /// prestupekID and typReq.
        /// </summary>
        void CreateIsepAuditRow(GString zpravaIsep, GDateTime casVytvReq, GString agenda, GString agendovaRole, GString ovm, GString uzivatel, GString duvodUcel, GInt16 typReq, GString ixsEsu, GString ixp, GString prestupekID, GInt16 duvodZmeny);
        void UpdateIsepAuditRow(GString zpravaIsep, GString pozadavekUID, GDateTime casVytvRes, GString prestupekID, GInt16 typReq);
    }

    public interface IGIsepBase
    {
        GIsepDataSetDataSet SeznamZapisuPrestupku(GString ixp, GString ixsEsu);
        GIsepDataSetDataSet DetailZapisuPrestupku(GString zpravaIsep);
    }

    public interface IGIspcduv
    {
        /// <summary>
        /// Only this lookup declares params, so its filters can be listed inline or left out. The
        /// four other GetData methods need an explicit array.
        /// </summary>
        GIspcduvDataSet.SeznamDataTable GetData(params GFilter<FilterIspcduv>[] filters);
    }

    public interface IGIspcorg
    {
        GIspcorgDataSet.SeznamDataTable GetData(GFilter<FilterIspcorg>[] filters);
    }

    public interface IGIspcsnk
    {
        GIspcsnkDataSet.SeznamDataTable GetData(GFilter<FilterIspcsnk>[] filters);
    }

    public interface IGIspcudj
    {
        GIspcudjDataSet.SeznamDataTable GetData(GFilter<FilterIspcudj>[] filters);
    }

    public interface IGIspczav
    {
        GIspczavDataSet.SeznamDataTable GetData(GFilter<FilterIspczav>[] filters);
    }
}

namespace Telvovio.Isep.Server
{
    /// <summary>The SOAP action a register operation class sends.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class ISEPSoapActionAttribute : Attribute
    {
        /// <summary>
        /// Stores soapAction unchanged in the read-only SoapAction property. Inherited = true lets
        /// an attribute lookup that includes inheritance find it on subclasses of the marked class.
        /// </summary>
        public ISEPSoapActionAttribute(String soapAction)
        {
            SoapAction = soapAction;
        }

        public String SoapAction { get; }
    }

    /// <summary>A SOAP fault of the register; the message is the fault string.</summary>
    public class GIsepSOAPException : GException
    {
        /// <summary>
        /// Passes a fixed error code and faultString, as the message, to GException, with null as
        /// the third argument.
        /// </summary>
        public GIsepSOAPException(String faultString) : base(25600007, faultString, null)
        {
        }
    }
}
