/*
 * Defines the XML message classes exchanged with the register, all in the urn:isep:mikes
 * namespace, for use with XmlSerializer. Each operation has an input and an output class marked
 * with XmlRoot. Requests open with a PozadavekInfoType header and replies with an OdpovedInfoType.
 * Where one of several elements may appear, an object Item property lists the alternatives, and
 * the serializer picks the element name from Item's runtime type. When two alternatives share a
 * type, an ItemElementName enum makes the choice instead. Optional value-type elements have an
 * XmlIgnore'd Specified flag that must be true for the element to be written.
 */
using System;
using System.Xml.Serialization;

namespace Telvovio.Isep.Interface
{
    // Request and reply headers.
    [XmlType(Namespace = "urn:isep:mikes")]
    public class PozadavekInfoType
    {
        /// <summary>
        /// String members are left out of the XML when null; the value-type members below have no
        /// such option.
        /// </summary>
        public string ZpravaID { get; set; }
        /// <summary>
        /// DateTime is not nullable and has no Specified flag, so this element is always written;
        /// if never set it goes out as DateTime.MinValue.
        /// </summary>
        public DateTime CasVytvoreni { get; set; }
        public string OVM { get; set; }
        public string NazevOVM { get; set; }
        public string ZkratkaOVM { get; set; }
        public string Agenda { get; set; }
        public string AgendovaRole { get; set; }
        public string DuvodUcel { get; set; }
        public PozadavekInfoTypeUzivatel Uzivatel { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class PozadavekInfoTypeUzivatel
    {
        public string Jmeno { get; set; }
        public string Prijmeni { get; set; }
        public string Login { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class OdpovedInfoType
    {
        public string ZpravaID { get; set; }
        public string PozadavekUID { get; set; }
        public DateTime CasVytvoreni { get; set; }
    }

    // Top-level requests and replies of the five operations.
    [XmlType(Namespace = "urn:isep:mikes")]
    [XmlRoot("OpisPrestupkuVstup", Namespace = "urn:isep:mikes")]
    public class OpisPrestupkuVstupType
    {
        public PozadavekInfoType PozadavekInfo { get; set; }
        public OsobaISEPType Osoba { get; set; }
        public string SpisovaZnacka { get; set; }
        /// <summary>
        /// A bool without a Specified flag is always written, as false when not set.
        /// </summary>
        public bool Blokace { get; set; }
        public bool VydejPDF { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    [XmlRoot("OpisPrestupkuVystup", Namespace = "urn:isep:mikes")]
    public class OpisPrestupkuVystupType
    {
        public OdpovedInfoType OdpovedInfo { get; set; }
        public OsobaOpisType Osoba { get; set; }
        [XmlArrayItem("Prestupek")]
        public OpisPrestupkuVystupTypePrestupek[] Prestupky { get; set; }
        /// <summary>
        /// XmlSerializer writes byte[] as base64 text, so the PDF travels encoded inside the reply
        /// and comes back as bytes on read.
        /// </summary>
        public byte[] OpisPrestupkuPDF { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    [XmlRoot("ZapisPrestupkuVstup", Namespace = "urn:isep:mikes")]
    public class ZapisPrestupkuVstupType
    {
        public PozadavekInfoType PozadavekInfo { get; set; }
        public OsobaISEPType Osoba { get; set; }
        public ProvedeniZapisuType ProvedeniZapisu { get; set; }
        /// <summary>
        /// Exactly one procedure element is written. A BlokoveRizeniType writes BlokoveRizeni, a
        /// PrikazniRizeniType writes PrikazniRizeni and a SpravniOrganType writes SpravniOrgan.
        /// Null writes none, and an object of any other type makes serialization throw.
        /// </summary>
        [XmlElement("BlokoveRizeni", typeof(BlokoveRizeniType))]
        [XmlElement("PrikazniRizeni", typeof(PrikazniRizeniType))]
        [XmlElement("SpravniOrgan", typeof(SpravniOrganType))]
        public object Item { get; set; }
        /// <summary>
        /// Wrapped as SeznamKvalifikaci with one Kvalifikace child per entry. SeznamSankci below
        /// follows the same pattern with Sankce children.
        /// </summary>
        [XmlArrayItem("Kvalifikace")]
        public KvalifikacePrestupkuType[] SeznamKvalifikaci { get; set; }
        [XmlArrayItem("Sankce")]
        public SankceType[] SeznamSankci { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    [XmlRoot("ZapisPrestupkuVystup", Namespace = "urn:isep:mikes")]
    public class ZapisPrestupkuVystupType
    {
        public OdpovedInfoType OdpovedInfo { get; set; }
        public string PrestupekID { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    [XmlRoot("ZmenaPrestupkuVstup", Namespace = "urn:isep:mikes")]
    public class ZmenaPrestupkuVstupType
    {
        public PozadavekInfoType PozadavekInfo { get; set; }
        public string PrestupekID { get; set; }
        public DuvodZmenyType DuvodZmeny { get; set; }
        public OsobaISEPType Osoba { get; set; }
        public ZmenaPrestupkuVstupTypeProvedeniZapisu ProvedeniZapisu { get; set; }
        /// <summary>
        /// Unlike the recording request, the three procedure kinds are separate properties here.
        /// Every non-null one is written, so more than one can appear in a single request.
        /// </summary>
        public BlokoveRizeniType BlokoveRizeni { get; set; }
        public PrikazniRizeniType PrikazniRizeni { get; set; }
        public ZmenaPrestupkuVstupTypeSpravniOrgan SpravniOrgan { get; set; }
        [XmlArrayItem("Kvalifikace")]
        public KvalifikacePrestupkuType[] SeznamKvalifikaci { get; set; }
        [XmlArrayItem("Sankce")]
        public ZmenaPrestupkuVstupTypeSankce[] SeznamSankci { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    [XmlRoot("ZmenaPrestupkuVystup", Namespace = "urn:isep:mikes")]
    public class ZmenaPrestupkuVystupType
    {
        public OdpovedInfoType OdpovedInfo { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    [XmlRoot("ZruseniPrestupkuVstup", Namespace = "urn:isep:mikes")]
    public class ZruseniPrestupkuVstupType
    {
        public PozadavekInfoType PozadavekInfo { get; set; }
        public string PrestupekID { get; set; }
        /// <summary>
        /// Enum values are written by member name, so AMNESTIE goes out as the text AMNESTIE. If
        /// left unset, the value is the first member, VYPRSENI.
        /// </summary>
        public DuvodVyrazeniType DuvodZruseni { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    [XmlRoot("ZruseniPrestupkuVystup", Namespace = "urn:isep:mikes")]
    public class ZruseniPrestupkuVystupType
    {
        public OdpovedInfoType OdpovedInfo { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    [XmlRoot("ZmenaStavuBlokaceVstup", Namespace = "urn:isep:mikes")]
    public class ZmenaStavuBlokaceVstupType
    {
        public PozadavekInfoType PozadavekInfo { get; set; }
        public string PrestupekID { get; set; }
        /// <summary>
        /// Always written as true or false, since bool has no Specified flag here.
        /// </summary>
        public bool Blokace { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    [XmlRoot("ZmenaStavuBlokaceVystup", Namespace = "urn:isep:mikes")]
    public class ZmenaStavuBlokaceVystupType
    {
        public OdpovedInfoType OdpovedInfo { get; set; }
    }

    // Person sent in a request: ICO, stored population-register item id, natural person or foreign legal person.
    [XmlType(Namespace = "urn:isep:mikes")]
    public class OsobaISEPType
    {
        /// <summary>
        /// The person is identified by Item's runtime type. A boxed int writes Ico, a string writes
        /// UlozkaId, an OsobaISEPTypeOsoba writes Osoba and an OsobaISEPTypePravnickaOsobaCizi
        /// writes PravnickaOsobaCizi. For example, Item = 12345678 yields an Ico element, while a
        /// boxed long matches no alternative and fails.
        /// </summary>
        [XmlElement("Ico", typeof(int))]
        [XmlElement("UlozkaId", typeof(string))]
        [XmlElement("Osoba", typeof(OsobaISEPTypeOsoba))]
        [XmlElement("PravnickaOsobaCizi", typeof(OsobaISEPTypePravnickaOsobaCizi))]
        public object Item { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class OsobaISEPTypeOsoba
    {
        public string Jmeno { get; set; }
        public string Prijmeni { get; set; }
        /// <summary>
        /// Always written, because DateTime has no Specified flag here; it is DateTime.MinValue if
        /// never set.
        /// </summary>
        public DateTime DatumNarozeni { get; set; }
        public MistoNarozeniType MistoNarozeni { get; set; }
        public ObcanstviType Obcanstvi { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class OsobaISEPTypePravnickaOsobaCizi
    {
        public string NazevOsoby { get; set; }
        public SidloOsobyType SidloOsoby { get; set; }
    }

    // Person returned in an extract: natural or legal person.
    [XmlType(Namespace = "urn:isep:mikes")]
    public class OsobaOpisType
    {
        /// <summary>
        /// On read, Item is an OsobaOpisTypeOsobaFyzicka or an OsobaOpisTypeOsobaPravnicka,
        /// depending on which element arrived, so callers test its type before casting.
        /// </summary>
        [XmlElement("OsobaFyzicka", typeof(OsobaOpisTypeOsobaFyzicka))]
        [XmlElement("OsobaPravnicka", typeof(OsobaOpisTypeOsobaPravnicka))]
        public object Item { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class OsobaOpisTypeOsobaFyzicka
    {
        public string Jmeno { get; set; }
        public string Prijmeni { get; set; }
        public string RodnePrijmeni { get; set; }
        /// <summary>
        /// Either RodneCislo as a string or DatumNarozeni as a DateTime. After deserialization,
        /// code must check which of the two types Item holds.
        /// </summary>
        [XmlElement("RodneCislo", typeof(string))]
        [XmlElement("DatumNarozeni", typeof(DateTime))]
        public object Item { get; set; }
        public MistoNarozeniType MistoNarozeni { get; set; }
        public ObcanstviType Obcanstvi { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class OsobaOpisTypeOsobaPravnicka
    {
        /// <summary>
        /// Plain int, always written, and 0 when unset.
        /// </summary>
        public int Ico { get; set; }
        public string NazevOsoby { get; set; }
        public SidloOsobyType SidloOsoby { get; set; }
    }

    // Person details: citizenship, place of birth, registered seat.
    [XmlType(Namespace = "urn:isep:mikes")]
    public class ObcanstviType
    {
        public int StatKodCSU { get; set; }
        public string StatTxt { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class MistoNarozeniType
    {
        /// <summary>
        /// MistoNarozeniCR or MistoNarozeniSvet, chosen by the runtime type of Item; null writes
        /// neither.
        /// </summary>
        [XmlElement("MistoNarozeniCR", typeof(MistoNarozeniTypeMistoNarozeniCR))]
        [XmlElement("MistoNarozeniSvet", typeof(MistoNarozeniTypeMistoNarozeniSvet))]
        public object Item { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class MistoNarozeniTypeMistoNarozeniCR
    {
        public int OkresKod { get; set; }
        public string OkresTxt { get; set; }
        public int MistoKod { get; set; }
        public string MistoTxt { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class MistoNarozeniTypeMistoNarozeniSvet
    {
        public string MistoTxt { get; set; }
        public int StatKod { get; set; }
        public string StatTxt { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class SidloOsobyType
    {
        public string SidloObec { get; set; }
        public string SidloUlice { get; set; }
        public string SidloCisloPopisne { get; set; }
        public string SidloCisloOrientacni { get; set; }
        public string SidloCisloOrientacniPismeno { get; set; }
        /// <summary>
        /// Both alternatives are strings, so the runtime type cannot choose the element and
        /// ItemElementName decides. Its default, ItemChoiceType1.Item, maps through XmlEnum to
        /// SidloAdresaTxt. A string set without changing ItemElementName is therefore written as
        /// SidloAdresaTxt.
        /// </summary>
        [XmlElement("SidloAdresaTxt", typeof(string))]
        [XmlElement("XmlInfo", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }
        /// <summary>
        /// Not serialized itself. On read, the serializer sets it to the element it found, so check
        /// it before treating Item as address text or as XmlInfo.
        /// </summary>
        [XmlIgnore]
        public ItemChoiceType1 ItemElementName { get; set; }
        public string SidloZIP { get; set; }
        /// <summary>
        /// Always written, as 0 when unset, since it has no Specified flag.
        /// </summary>
        public int SidloStatKod { get; set; }
        public string SidloStatTxt { get; set; }
    }

    // Recording authority and official.
    [XmlType(Namespace = "urn:isep:mikes")]
    public class ProvedeniZapisuType
    {
        public string OznaceniOrganu { get; set; }
        public string Sidlo { get; set; }
        public ProvedeniZapisuTypeUrednik Urednik { get; set; }
    }

    /// <summary>
    /// Has the same members as ProvedeniZapisuType but is a separate class. Values cannot be
    /// assigned between the recording and change requests and must be copied member by member.
    /// </summary>
    [XmlType(Namespace = "urn:isep:mikes")]
    public class ZmenaPrestupkuVstupTypeProvedeniZapisu
    {
        public string OznaceniOrganu { get; set; }
        public string Sidlo { get; set; }
        public ProvedeniZapisuTypeUrednik Urednik { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class ProvedeniZapisuTypeUrednik
    {
        public string Jmeno { get; set; }
        public string Prijmeni { get; set; }
        /// <summary>
        /// Both alternatives are strings, so ItemElementName selects the element. Its default is
        /// IdentifikacniCislo, the first ItemChoiceType member, so a string set without choosing is
        /// written as IdentifikacniCislo. Set ProvedeniZapisuOrganizacniJednotka to write the other
        /// element.
        /// </summary>
        [XmlElement("IdentifikacniCislo", typeof(string))]
        [XmlElement("ProvedeniZapisuOrganizacniJednotka", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }
        [XmlIgnore]
        public ItemChoiceType ItemElementName { get; set; }
    }

    // Deciding authority: administrative decision, fixed-penalty ticket, penalty order.
    [XmlType(Namespace = "urn:isep:mikes")]
    public class SpravniOrganType
    {
        public string OznaceniOrganu { get; set; }
        public string Sidlo { get; set; }
        public string CisloJednaci { get; set; }
        /// <summary>
        /// Both dates are always written, as DateTime.MinValue if not set.
        /// </summary>
        public DateTime DatumVydaniRozhodnuti { get; set; }
        public DateTime DatumNabytiPravniMoci { get; set; }
    }

    /// <summary>
    /// Has the same members as SpravniOrganType but is a distinct class. A SpravniOrganType taken
    /// from an extract reply must be copied member by member into the change request.
    /// </summary>
    [XmlType(Namespace = "urn:isep:mikes")]
    public class ZmenaPrestupkuVstupTypeSpravniOrgan
    {
        public string OznaceniOrganu { get; set; }
        public string Sidlo { get; set; }
        public string CisloJednaci { get; set; }
        public DateTime DatumVydaniRozhodnuti { get; set; }
        public DateTime DatumNabytiPravniMoci { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class BlokoveRizeniType
    {
        public string OznaceniOrganu { get; set; }
        public string Sidlo { get; set; }
        public DateTime DatumUlozeni { get; set; }
        public DateTime DatumPravniMoci { get; set; }
        /// <summary>
        /// Always written, as false by default.
        /// </summary>
        public bool Zaplaceno { get; set; }
        public BlokoveRizeniTypeUrednik Urednik { get; set; }
        /// <summary>
        /// Unwrapped array: each number becomes its own PokutovyBlokCislo element directly inside
        /// BlokoveRizeni, and a null or empty array writes none.
        /// </summary>
        [XmlElement("PokutovyBlokCislo")]
        public string[] PokutovyBlokCislo { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class BlokoveRizeniTypeUrednik
    {
        public string IdentifikacniCislo { get; set; }
        public string Jmeno { get; set; }
        public string Prijmeni { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class PrikazniRizeniType
    {
        public string OznaceniOrganu { get; set; }
        public string Sidlo { get; set; }
        public DateTime DatumUlozeni { get; set; }
        public DateTime DatumPravniMoci { get; set; }
        public PrikazniRizeniTypeUrednik Urednik { get; set; }
        /// <summary>
        /// Unwrapped in the same way: one PrikazovyBlokCislo element per entry, with no surrounding
        /// list element.
        /// </summary>
        [XmlElement("PrikazovyBlokCislo")]
        public string[] PrikazovyBlokCislo { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class PrikazniRizeniTypeUrednik
    {
        public string IdentifikacniCislo { get; set; }
        public string Jmeno { get; set; }
        public string Prijmeni { get; set; }
    }

    // One offence of an extract, with its authority, qualifications and sanctions.
    [XmlType(Namespace = "urn:isep:mikes")]
    public class OpisPrestupkuVystupTypePrestupek
    {
        /// <summary>
        /// Each organ is a reference and is left out when null, so an offence carries only the
        /// organs that are set. SpravniOrganType is reused under several element names, such as
        /// OdvolaciOrgan and Zaloba, so one shape carries different organs.
        /// </summary>
        public SpravniOrganType SpravniOrgan { get; set; }
        public BlokoveRizeniType BlokoveRizeni { get; set; }
        public PrikazniRizeniType PrikazniRizeni { get; set; }
        public SpravniOrganType OdvolaciOrgan { get; set; }
        public SpravniOrganType PrezkumnyOrgan { get; set; }
        public SpravniOrganType ObnovaRizeniOrgan { get; set; }
        public SpravniOrganType Zaloba { get; set; }
        public SpravniOrganType RozhodnutiOdklad { get; set; }
        [XmlArrayItem("Kvalifikace")]
        public KvalifikacePrestupkuType[] SeznamKvalifikaci { get; set; }
        [XmlArrayItem("Sankce")]
        public OpisPrestupkuVystupTypePrestupekSankce[] SeznamSankci { get; set; }
    }

    // Legal qualification of an offence.
    [XmlType(Namespace = "urn:isep:mikes")]
    public class KvalifikacePrestupkuType
    {
        public string ZakonPrestupku { get; set; }
        public string NovelaZakonPrestupku { get; set; }
        public string CisloParagrafu { get; set; }
        /// <summary>
        /// short with a Specified flag. OdstavecParagrafu is written only while
        /// OdstavecParagrafuSpecified is true, and reading a present element sets the flag. For
        /// example, OdstavecParagrafu = 2 with the flag false sends no element.
        /// </summary>
        public short OdstavecParagrafu { get; set; }
        [XmlIgnore]
        public bool OdstavecParagrafuSpecified { get; set; }
        public string PismenoOdstavce { get; set; }
        public string BodPismene { get; set; }
        /// <summary>
        /// Always written; an unset value is Umysln, the first member.
        /// </summary>
        public KvalifikacePrestupkuTypeFormaZavineni FormaZavineni { get; set; }
    }

    // Sanction entry: exactly one sanction kind per entry.
    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceType
    {
        /// <summary>
        /// Holds one sanction object, and its runtime type selects the element: a SankceTypePokuta
        /// writes Pokuta and a SankceTypeDutka writes Dutka. Only the listed classes are accepted,
        /// null writes no element, and each entry carries at most one kind.
        /// </summary>
        [XmlElement("Napomenuti", typeof(SankceTypeNapomenuti))]
        [XmlElement("Pokuta", typeof(SankceTypePokuta))]
        [XmlElement("ZakazCinnosti", typeof(SankceTypeZakazCinnosti))]
        [XmlElement("PropadnutiVeci", typeof(SankceTypePropadnutiVeci))]
        [XmlElement("ZakazPobytu", typeof(SankceTypeZakazPobytu))]
        [XmlElement("UpusteniOdUlozeni", typeof(SankceTypeUpusteniOdUlozeni))]
        [XmlElement("OmezujiciOpatreni", typeof(SankceTypeOmezujiciOpatreni))]
        [XmlElement("ZabraniVeci", typeof(SankceTypeZabraniVeci))]
        [XmlElement("Dutka", typeof(SankceTypeDutka))]
        [XmlElement("ZakazNakupu", typeof(SankceTypeZakazNakupu))]
        [XmlElement("UmisteniSamovazba", typeof(SankceTypeUmisteniSamovazba))]
        [XmlElement("SnizeniKapesneho", typeof(SankceTypeSnizeniKapesneho))]
        [XmlElement("ZakazPrijetiBalicku", typeof(SankceTypeZakazPrijetiBalicku))]
        [XmlElement("UmisteniDoUzavrenehoOddeleni", typeof(SankceTypeUmisteniDoUzavrenehoOddeleni))]
        [XmlElement("CelodenniUmisteniDoUzavrenehoOddeleni", typeof(SankceTypeCelodenniUmisteniDoUzavrenehoOddeleni))]
        [XmlElement("OdnetiVyhodZOdmeny", typeof(SankceTypeOdnetiVyhodZOdmeny))]
        [XmlElement("SnizeniTarifu", typeof(SankceTypeSnizeniTarifu))]
        [XmlElement("OdnetiMedaile", typeof(SankceTypeOdnetiMedaile))]
        [XmlElement("OdnetiHodnosti", typeof(SankceTypeOdnetiHodnosti))]
        [XmlElement("VerejnaDutka", typeof(SankceTypeVerejnaDutka))]
        [XmlElement("OdnetiOsobniVyhody", typeof(SankceTypeOdnetiOsobniVyhody))]
        [XmlElement("OdnetiMoznostiUcasti", typeof(SankceTypeOdnetiMoznostiUcasti))]
        [XmlElement("PropadnutiNahradniHodnoty", typeof(SankceTypePropadnutiNahradniHodnoty))]
        [XmlElement("ZverejneniRozhodnutiOPrestupku", typeof(SankceTypeZverejneniRozhodnutiOPrestupku))]
        [XmlElement("UpusteniOdUlozeniSpravnihoTrestu", typeof(SankceTypeUpusteniOdUlozeniSpravnihoTrestu))]
        [XmlElement("PodmineneUpusteniOdUlozeniSpravnihoTrestu", typeof(SankceTypePodmineneUpusteniOdUlozeniSpravnihoTrestu))]
        [XmlElement("ZabraniNahradniHodnoty", typeof(SankceTypeZabraniNahradniHodnoty))]
        [XmlElement("PropadnutiZbraneNeboStreliva", typeof(SankceTypePropadnutiZbraneNeboStreliva))]
        [XmlElement("ZabraniZbraneNeboStreliva", typeof(SankceTypeZabraniZbraneNeboStreliva))]
        [XmlElement("ZrusenVyrokOSpravnimTrestuBezZruseniVyrokuOVine", typeof(SankceTypeZrusenVyrokOSpravnimTrestuBezZruseniVyrokuOVine))]
        public object Item { get; set; }
    }

    // Sanction kinds.
    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceTypeNapomenuti
    {
        /// <summary>
        /// Every sanction kind carries AmnestieDatum with this flag. The date is sent only while
        /// AmnestieDatumSpecified is true, and on read the flag shows whether the element was
        /// present.
        /// </summary>
        public DateTime AmnestieDatum { get; set; }
        [XmlIgnore]
        public bool AmnestieDatumSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceTypePokuta
    {
        /// <summary>
        /// decimal has no Specified flag, so Castka is always written, as 0 if unset; Mena is a
        /// string and is left out when null.
        /// </summary>
        public decimal Castka { get; set; }
        public string Mena { get; set; }
        public DateTime AmnestieDatum { get; set; }
        [XmlIgnore]
        public bool AmnestieDatumSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceTypeZakazCinnosti
    {
        public string DruhZakazu { get; set; }
        /// <summary>
        /// Duration given as a count plus a unit: PocetJednotek = 6 with MESICE is written as 6 and
        /// MESICE. short limits the count to 32767, and an unset TypCasovehoUdaje goes out as
        /// MINUTY, the first member.
        /// </summary>
        public short PocetJednotek { get; set; }
        public CasovyUdajType TypCasovehoUdaje { get; set; }
        /// <summary>
        /// Optional end date, written only while DatumUkonceniSpecified is true.
        /// UpustenoOdVykonuDatum below follows the same rule with its own flag.
        /// </summary>
        public DateTime DatumUkonceni { get; set; }
        [XmlIgnore]
        public bool DatumUkonceniSpecified { get; set; }
        public DateTime UpustenoOdVykonuDatum { get; set; }
        [XmlIgnore]
        public bool UpustenoOdVykonuDatumSpecified { get; set; }
        public DateTime AmnestieDatum { get; set; }
        [XmlIgnore]
        public bool AmnestieDatumSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceTypePropadnutiVeci
    {
        public DateTime AmnestieDatum { get; set; }
        [XmlIgnore]
        public bool AmnestieDatumSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceTypeZakazPobytu
    {
        /// <summary>
        /// MistoZakazu is a string and is left out when null. The count, unit and optional dates
        /// behave as in SankceTypeZakazCinnosti.
        /// </summary>
        public string MistoZakazu { get; set; }
        public short PocetJednotek { get; set; }
        public CasovyUdajType TypCasovehoUdaje { get; set; }
        public DateTime DatumUkonceni { get; set; }
        [XmlIgnore]
        public bool DatumUkonceniSpecified { get; set; }
        public DateTime UpustenoOdVykonuDatum { get; set; }
        [XmlIgnore]
        public bool UpustenoOdVykonuDatumSpecified { get; set; }
        public DateTime AmnestieDatum { get; set; }
        [XmlIgnore]
        public bool AmnestieDatumSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceTypeUpusteniOdUlozeni
    {
        public DateTime AmnestieDatum { get; set; }
        [XmlIgnore]
        public bool AmnestieDatumSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceTypeOmezujiciOpatreni
    {
        /// <summary>
        /// Carries count and unit but, unlike ZakazCinnosti, has no end date or waiver date; only
        /// the amnesty date is optional.
        /// </summary>
        public string PopisOpatreni { get; set; }
        public short PocetJednotek { get; set; }
        public CasovyUdajType TypCasovehoUdaje { get; set; }
        public DateTime AmnestieDatum { get; set; }
        [XmlIgnore]
        public bool AmnestieDatumSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceTypeZabraniVeci
    {
        public DateTime AmnestieDatum { get; set; }
        [XmlIgnore]
        public bool AmnestieDatumSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceTypeDutka
    {
        public DateTime AmnestieDatum { get; set; }
        [XmlIgnore]
        public bool AmnestieDatumSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceTypeZakazNakupu
    {
        /// <summary>
        /// Count and unit are always written, even when zero; only AmnestieDatum depends on a flag.
        /// </summary>
        public short PocetJednotek { get; set; }
        public CasovyUdajType TypCasovehoUdaje { get; set; }
        public DateTime AmnestieDatum { get; set; }
        [XmlIgnore]
        public bool AmnestieDatumSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceTypeUmisteniSamovazba
    {
        public short PocetJednotek { get; set; }
        public CasovyUdajType TypCasovehoUdaje { get; set; }
        public DateTime AmnestieDatum { get; set; }
        [XmlIgnore]
        public bool AmnestieDatumSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceTypeSnizeniKapesneho
    {
        /// <summary>
        /// Combines an always-written amount with a duration and three optional dates, each
        /// controlled by its own Specified flag.
        /// </summary>
        public decimal Castka { get; set; }
        public string Mena { get; set; }
        public short PocetJednotek { get; set; }
        public CasovyUdajType TypCasovehoUdaje { get; set; }
        public DateTime DatumUkonceni { get; set; }
        [XmlIgnore]
        public bool DatumUkonceniSpecified { get; set; }
        public DateTime UpustenoOdVykonuDatum { get; set; }
        [XmlIgnore]
        public bool UpustenoOdVykonuDatumSpecified { get; set; }
        public DateTime AmnestieDatum { get; set; }
        [XmlIgnore]
        public bool AmnestieDatumSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceTypeZakazPrijetiBalicku
    {
        public DateTime AmnestieDatum { get; set; }
        [XmlIgnore]
        public bool AmnestieDatumSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceTypeUmisteniDoUzavrenehoOddeleni
    {
        /// <summary>
        /// The count and unit are always sent; the end, waiver and amnesty dates each appear only
        /// with their flag set.
        /// </summary>
        public short PocetJednotek { get; set; }
        public CasovyUdajType TypCasovehoUdaje { get; set; }
        public DateTime DatumUkonceni { get; set; }
        [XmlIgnore]
        public bool DatumUkonceniSpecified { get; set; }
        public DateTime UpustenoOdVykonuDatum { get; set; }
        [XmlIgnore]
        public bool UpustenoOdVykonuDatumSpecified { get; set; }
        public DateTime AmnestieDatum { get; set; }
        [XmlIgnore]
        public bool AmnestieDatumSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceTypeCelodenniUmisteniDoUzavrenehoOddeleni
    {
        public short PocetJednotek { get; set; }
        public CasovyUdajType TypCasovehoUdaje { get; set; }
        public DateTime DatumUkonceni { get; set; }
        [XmlIgnore]
        public bool DatumUkonceniSpecified { get; set; }
        public DateTime UpustenoOdVykonuDatum { get; set; }
        [XmlIgnore]
        public bool UpustenoOdVykonuDatumSpecified { get; set; }
        public DateTime AmnestieDatum { get; set; }
        [XmlIgnore]
        public bool AmnestieDatumSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceTypeOdnetiVyhodZOdmeny
    {
        public DateTime AmnestieDatum { get; set; }
        [XmlIgnore]
        public bool AmnestieDatumSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceTypeSnizeniTarifu
    {
        /// <summary>
        /// Same layout as SankceTypeSnizeniKapesneho: amount and currency, count and unit, then
        /// three optional dates.
        /// </summary>
        public decimal Castka { get; set; }
        public string Mena { get; set; }
        public short PocetJednotek { get; set; }
        public CasovyUdajType TypCasovehoUdaje { get; set; }
        public DateTime DatumUkonceni { get; set; }
        [XmlIgnore]
        public bool DatumUkonceniSpecified { get; set; }
        public DateTime UpustenoOdVykonuDatum { get; set; }
        [XmlIgnore]
        public bool UpustenoOdVykonuDatumSpecified { get; set; }
        public DateTime AmnestieDatum { get; set; }
        [XmlIgnore]
        public bool AmnestieDatumSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceTypeOdnetiMedaile
    {
        public DateTime AmnestieDatum { get; set; }
        [XmlIgnore]
        public bool AmnestieDatumSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceTypeOdnetiHodnosti
    {
        public DateTime AmnestieDatum { get; set; }
        [XmlIgnore]
        public bool AmnestieDatumSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceTypeVerejnaDutka
    {
        public DateTime AmnestieDatum { get; set; }
        [XmlIgnore]
        public bool AmnestieDatumSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceTypeOdnetiOsobniVyhody
    {
        public DateTime AmnestieDatum { get; set; }
        [XmlIgnore]
        public bool AmnestieDatumSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceTypeOdnetiMoznostiUcasti
    {
        public DateTime AmnestieDatum { get; set; }
        [XmlIgnore]
        public bool AmnestieDatumSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceTypePropadnutiNahradniHodnoty
    {
        public DateTime AmnestieDatum { get; set; }
        [XmlIgnore]
        public bool AmnestieDatumSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceTypeZverejneniRozhodnutiOPrestupku
    {
        /// <summary>
        /// Has an optional end date but no UpustenoOdVykonuDatum, unlike SankceTypeZakazCinnosti.
        /// </summary>
        public short PocetJednotek { get; set; }
        public CasovyUdajType TypCasovehoUdaje { get; set; }
        public DateTime DatumUkonceni { get; set; }
        [XmlIgnore]
        public bool DatumUkonceniSpecified { get; set; }
        public DateTime AmnestieDatum { get; set; }
        [XmlIgnore]
        public bool AmnestieDatumSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceTypeUpusteniOdUlozeniSpravnihoTrestu
    {
        public DateTime AmnestieDatum { get; set; }
        [XmlIgnore]
        public bool AmnestieDatumSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceTypePodmineneUpusteniOdUlozeniSpravnihoTrestu
    {
        /// <summary>
        /// Count and unit with only the optional amnesty date, and no end date.
        /// </summary>
        public short PocetJednotek { get; set; }
        public CasovyUdajType TypCasovehoUdaje { get; set; }
        public DateTime AmnestieDatum { get; set; }
        [XmlIgnore]
        public bool AmnestieDatumSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceTypeZabraniNahradniHodnoty
    {
        public DateTime AmnestieDatum { get; set; }
        [XmlIgnore]
        public bool AmnestieDatumSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceTypePropadnutiZbraneNeboStreliva
    {
        public DateTime AmnestieDatum { get; set; }
        [XmlIgnore]
        public bool AmnestieDatumSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceTypeZabraniZbraneNeboStreliva
    {
        public DateTime AmnestieDatum { get; set; }
        [XmlIgnore]
        public bool AmnestieDatumSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public class SankceTypeZrusenVyrokOSpravnimTrestuBezZruseniVyrokuOVine
    {
        public DateTime AmnestieDatum { get; set; }
        [XmlIgnore]
        public bool AmnestieDatumSpecified { get; set; }
    }

    // Sanction entries of the extract reply and of the change request.
    [XmlType(Namespace = "urn:isep:mikes")]
    public class OpisPrestupkuVystupTypePrestupekSankce : SankceType
    {
    }

    /// <summary>
    /// Adds no members to SankceType. The change request lists its sanctions as this type while
    /// reusing the inherited Item choice.
    /// </summary>
    [XmlType(Namespace = "urn:isep:mikes")]
    public class ZmenaPrestupkuVstupTypeSankce : SankceType
    {
    }

    // Enumerations and choice identifiers.
    [XmlType(Namespace = "urn:isep:mikes")]
    public enum KvalifikacePrestupkuTypeFormaZavineni
    {
        Umysln,
        Neumysln,
        Kvalifikace
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public enum CasovyUdajType
    {
        /// <summary>
        /// Written as the text MINUTY, MESICE or ROKY. MINUTY is the zero value that an unset field
        /// carries.
        /// </summary>
        MINUTY,
        MESICE,
        ROKY
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public enum DuvodZmenyType
    {
        /// <summary>
        /// VYRIZENI is the zero value, so an unset DuvodZmeny is sent as VYRIZENI.
        /// </summary>
        VYRIZENI,
        ZASTAVENI,
        POSTOUPENI
    }

    [XmlType(Namespace = "urn:isep:mikes")]
    public enum DuvodVyrazeniType
    {
        VYPRSENI,
        AMNESTIE,
        NENI
    }

    /// <summary>
    /// IncludeInSchema = false keeps this choice enum out of generated schemas. Its member names
    /// must match the element names listed on ProvedeniZapisuTypeUrednik.Item.
    /// </summary>
    [XmlType(Namespace = "urn:isep:mikes", IncludeInSchema = false)]
    public enum ItemChoiceType
    {
        IdentifikacniCislo,
        ProvedeniZapisuOrganizacniJednotka
    }

    [XmlType(Namespace = "urn:isep:mikes", IncludeInSchema = false)]
    public enum ItemChoiceType1
    {
        /// <summary>
        /// XmlEnum maps this member to the element name SidloAdresaTxt. The member itself can be
        /// renamed, but the XmlEnum text must keep matching the XmlElement name on
        /// SidloOsobyType.Item.
        /// </summary>
        [XmlEnum("SidloAdresaTxt")]
        Item,
        XmlInfo
    }
}
