/*
 * Reports a change to an already recorded offence to the offence register over SOAP and saves the
 * dataset once the register answers. The outer ZmenaPrestupku overload builds the offender element
 * from the first person row of the dataset; for a driver this means looking up the aifo and
 * swapping it for a storage ID through the population-register mapping service.
 * ZmenaPrestupkuCizinec builds the offender element from its parameters instead. Both callers
 * store ixp and ixsEsu in the call-log information, then hand off to the four-argument
 * ZmenaPrestupku. That overload reads the authority, block, qualification and sanction tables of
 * the same dataset into one request and sends it through IsepZmenaPrestupku. When a response comes
 * back, the callers save the dataset under the response message ID and return that ID.
 */
using System;
using System.Data.SqlClient;
using Telvovio.Isep.Interface;
using Telvovio.Iszr.Interface;
using Telvovio.Iszr.Server;
using Telvovio.General;
using Telvovio.Support.Database;
using Telvovio.General.ApplicationServer;
using Telvovio.General.ApplicationInterface;

namespace Telvovio.Isep.Server
{
    /// <summary>
    /// implementovan SOAP 'ZmenaPrestupku'
    /// </summary>
    [ISEPSoapAction("ZmenaPrestupku")]
    public class GIsepZmenaPrestupku : GIsepWsAppLogic, IGObject, IGIsepZmenaPrestupku, IGIsepZmenaPrestupkuBinding
    {
        #region IGIsepZmenaPrestupkuBinding Members

        /// <summary>
        /// Sends a finished request through the connection manager's generic SendSOAPRequest, typed
        /// by the input and output message types, with this instance passed along. Every path in
        /// this class that reaches the register ends in this call, and its response goes back to
        /// the caller unchanged.
        /// </summary>
        public ZmenaPrestupkuVystupType IsepZmenaPrestupku(ZmenaPrestupkuVstupType parametry)
        {
            return GetConnectionManager().SendSOAPRequest<ZmenaPrestupkuVstupType, ZmenaPrestupkuVystupType>(parametry, this);
        }
        #endregion

        #region IGIsepZmenaPrestupku Members

        /// <summary>
        /// Returns the register's message ID for the change, or null when the inner overload yields
        /// no response. ds.Ispsoso must hold at least one row, because only row 0 is read to decide
        /// who the offender is. Throws GNonFatalException when a driver's aifo or storage ID cannot
        /// be obtained, and in that case nothing is sent to the offence register and nothing is
        /// saved.
        /// </summary>
        public GString ZmenaPrestupku(GString ixsEsu,GString ixp,GString prestupekID, GIsepDataSetDataSet ds, DuvodZmenyType duvodZmeny)
        {
            //skopirovana konfigurace z ISEP
            ISEPConfiguration config = GetConfig();
            // When no configuration is set on this instance, one is built by the GINIS
            // configuration factory. Its request-info values are copied into the
            // population-register configuration below, and the DEMO overrides are applied to it.
            if (config == null)
            {
                config = new GISEPConfigurationFactory().CreateISEPGINISConfiguration();
            }

            // The offender form is chosen in this order, each case taken only when the earlier
            // ones fail. A non-empty aifo means the driver path. Otherwise, s_prav other than 1
            // gives a natural person with name, birth date, citizenship and a birthplace abroad.
            // Otherwise, a non-zero ico is sent as an int. Otherwise, a foreign legal person is
            // sent with its name and seat.
            bool ridici = false;
            GString aifo = GString.Null;
            //vytvorim potrebna pole
            OsobaISEPType osoba = new OsobaISEPType();
            //zjistim jestli jsou data pro ridice pokud ano, zjistim aifo a naplnim objekt, plus vytvorim externi konfiguraci pro ziskani aifa
            if (!ds.Ispsoso[0].aifo.IsNullOrEmpty)
            {
                // ridici records that the driver path was taken. After a successful send it
                // decides whether the person rows are replaced before saving.
                ridici = true;

                //konfigurace pro ziskani aifa, vyuziti tridy GIszrUlozMapaAifo
                ISZRConfiguration iszrConfig = new GISZRConfigurationFactory().CreateISZRGINISConfiguration();
                GIszrUlozMapaAifo iszrUlozMapu = new GIszrUlozMapaAifo();
                // The agenda, agenda role and purpose of the population-register request are taken
                // from the offence-register request info, so both services are queried under the
                // same agenda values.
                iszrConfig.ISZR_ZadostInfoIszr.Agenda = config.ISEP_PozadavekInfo.Agenda;
                iszrConfig.ISZR_ZadostInfoIszr.AgendovaRole = config.ISEP_PozadavekInfo.AgendovaRole;
                iszrConfig.ISZR_ZadostInfoIszr.DuvodUcel = config.ISEP_PozadavekInfo.DuvodUcel;
                // SetConfig comes after the three copies, so the mapping service object receives
                // the configuration with the copied values already in place.
                iszrUlozMapu.SetConfig(iszrConfig);

                GIsepBase isepBase = new GIsepBase();
                // The lookup uses the system and agenda from the population-register
                // configuration, and the agenda was just copied over from the offence-register
                // configuration, so those copies must run before this call.
                aifo = isepBase.VratAifo(ixsEsu, iszrConfig.ISZR_ZadostInfoIszr.Ais, iszrConfig.ISZR_ZadostInfoIszr.Agenda);

                // A missing aifo stops the whole change before any mapping or register call is
                // made. The same exception codes are used when the storage ID is missing below.
                if (aifo == null || aifo == GString.Null)
                    throw new GNonFatalException(25600024, 25600016);

                // The mapping request carries exactly one pair: local value 1 paired with the aifo
                // bytes. Convert.FromBase64String throws FormatException when the text is not
                // valid Base64, so VratAifo must return Base64 text.
                IszrUlozMapaAifoType dotaz = new IszrUlozMapaAifoType();
                dotaz.MapaAifo = new MapaAifoType();
                dotaz.MapaAifo.Items = new PrevodAifoType[1] { new PrevodAifoType() { LokalniAifo = new LokalniAifoType() { Value = 1 }, GlobalniAifo = Convert.FromBase64String(aifo) } };
                // XmlSerializer writes an optional value-type element only when the matching
                // ...Specified flag is true. Setting nacistData without nacistDataSpecified would
                // leave the element out of the message.
                dotaz.MapaAifo.nacistData = true;
                dotaz.MapaAifo.nacistDataSpecified = true;

                dotaz.Zadost = new IszrUlozMapaAifoTypeZadost();
                dotaz.Zadost.IszrUlozMapaAifoData = new IszrUlozMapaAifoDataType();
                // The storage period is sent as the string "1", together with a single recipient
                // given by fixed Agenda and Ais values. AisSpecified is needed for the same
                // serializer reason as above.
                dotaz.Zadost.IszrUlozMapaAifoData.DobaUlozeniDnu = "1";
                dotaz.Zadost.IszrUlozMapaAifoData.SeznamPrijemcu = new PrijemceType[] {new PrijemceType() { Agenda = "A483", Ais = 7209, AisSpecified = true} };

                // ulozkaId starts as GString.Null, so the check below catches every path where the
                // response carries no usable storage ID.
                GString ulozkaId = GString.Null;
                //uprava dat tak aby odpovidala potrebne ISEP formatu
                IszrUlozMapaAifoResponseType result = iszrUlozMapu.IszrUlozMapaAifo(dotaz);
                // The status is read without null checks, so the mapping call must return a
                // response that has OdpovedInfo. The nested response data is then checked level by
                // level before Ulozka is read.
                if (result.OdpovedInfo.Status.VysledekKod == VysledekKodType.OK)
                {
                    if (result.IszrOdpoved != null && result.IszrOdpoved.IszrUlozMapaAifoDataResponse != null)
                    {
                        ulozkaId = result.IszrOdpoved.IszrUlozMapaAifoDataResponse.Ulozka.UlozkaId;
                    }
                }
                // The offender is identified to the register by the storage ID returned from the
                // mapping call, not by the identifier itself. When the call does not return OK, or
                // returns no data, ulozkaId stays GString.Null and the change stops unsent.
                if (ulozkaId == GString.Null)
                    throw new GNonFatalException(25600024, 25600016);
                // The storage ID goes into Item as a plain string. Depending on the branch, the
                // same Item field holds a string, a person object, an int or a foreign
                // legal-person object, so the type of the value placed there is what tells the
                // four forms apart.
                osoba.Item = ulozkaId.ToString();
            }
            //fyzicka osoba
            else if (ds.Ispsoso[0].s_prav.BaseValue != 1)
            {
                //nastaveni typu poskytovane osoby
                osoba.Item = new OsobaISEPTypeOsoba() { Jmeno = ds.Ispsoso[0].jmeno, Prijmeni = ds.Ispsoso[0].prijmeni, DatumNarozeni = ds.Ispsoso[0].datum_narozeni, Obcanstvi = new ObcanstviType() { StatKodCSU = ds.Ispsoso[0].obc_stat_kod, StatTxt = ds.Ispsoso[0].obc_stat_txt }, MistoNarozeni = new MistoNarozeniType() { Item = new MistoNarozeniTypeMistoNarozeniSvet() { MistoTxt = ds.Ispsoso[0].mist_nar_txt, StatKod = ds.Ispsoso[0].mist_narstkod, StatTxt = ds.Ispsoso[0].mist_narsttxt } } };
            }
            //pravnicka s ICO
            else if (ds.Ispsoso[0].ico.BaseValue != 0)
            {
                //nastaveni typu poskytovane osoby
                osoba.Item = (int)ds.Ispsoso[0].ico;
            }
            //cizi pravnicka
            else
            {
                //nastaveni typu poskytovane osoby
                osoba.Item = new OsobaISEPTypePravnickaOsobaCizi() { NazevOsoby = ds.Ispsoso[0].nazev_osoby, SidloOsoby = new SidloOsobyType() { SidloObec = ds.Ispsoso[0].sidlo_obec, SidloUlice = ds.Ispsoso[0].sidlo_ulice, SidloCisloPopisne = ds.Ispsoso[0].sidlo_cp, SidloZIP = ds.Ispsoso[0].sidlo_zip, SidloStatKod = ds.Ispsoso[0].sidlo_stat_kod } };
            }
            //nastavime konfiguraci pro OVM a Agendu, rozdilnou od CZECRM pro mF OVM
            if (ServerContext.GetSessionInfo().LicAdr == "DEMO")
            {
                // For a session whose licence address is "DEMO", the authority, agenda and agenda
                // role in the offence-register request info are replaced with fixed values. This
                // runs after the population-register values were copied, so the aifo lookup and
                // the mapping request keep the values they had before the override.
                config.ISEP_PozadavekInfo.OVM = "00271632";
                config.ISEP_PozadavekInfo.Agenda = "A3787";
                config.ISEP_PozadavekInfo.AgendovaRole = "CR43941";
            }
            
            // The existing call-log information is reused, or a new one is created when none is
            // set. IxsEsu and Ixp are filled in and the object is stored again, so the inner
            // overload gets back these values when it reads the call-log information.
            ISEPCallLogInformation callLogConfig = GetCallLogConfig();
            if (callLogConfig == null)
            {
                callLogConfig = new ISEPCallLogInformation();
            }
            callLogConfig.IxsEsu = ixsEsu;
            callLogConfig.Ixp = ixp;
            SetCallLogConfig(callLogConfig);
            
            //vysledek z druhe ISEP sluzby
            ZmenaPrestupkuVystupType result2 = ZmenaPrestupku(prestupekID, osoba, ds, duvodZmeny);
            if (result2 != null)
            {
                GIsepZmenaPrestupkuDb zp = new GIsepZmenaPrestupkuDb();
                #region vyzvednuti osoby

                // Only the driver path rewrites the person table. For the other three forms, the
                // person rows are saved exactly as the caller supplied them.
                if (ridici)
                {
                    ds.Ispsoso.Clear();
                    // The single new row holds the response message ID, 1 and the aifo, with every
                    // other column null apart from one 0. Whatever row 0 held before, including
                    // the data that chose this path, is dropped before saving.
                    ds.Ispsoso.AddIspsosoRow(result2.OdpovedInfo.ZpravaID, 1, aifo, GString.Null, GString.Null, GString.Null, GString.Null, GDateTime.Null, GString.Null, GInt32.Null, GInt32.Null, GString.Null, GInt32.Null, GString.Null, GInt32.Null, GString.Null, GInt16.Null, GDateTime.Null, GString.Null, 0, GInt32.Null, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GInt32.Null, GString.Null);
                }

                #endregion
                // Saves the whole dataset under the response message ID, so the authority, block,
                // qualification and sanction tables read by the inner overload are stored along
                // with the person row.
                zp.UlozDataSet(ds, result2.OdpovedInfo.ZpravaID, true);
            }
            return result2?.OdpovedInfo.ZpravaID;
        }

        #endregion

        #region IGIsepZmenaPrestupku Members


        /// <summary>
        /// Follows the same flow as the outer overload for a natural person whose details arrive as
        /// parameters. There is no aifo lookup, so no GNonFatalException comes from that step, and
        /// ds.Ispsoso is not read before the send. Note that ixp comes before ixsEsu in the
        /// parameter list, the reverse of the outer overload's order.
        /// </summary>
        public GString ZmenaPrestupkuCizinec(GString jmeno, GString prijmeni, GDateTime datNarozeni, GInt32 statKod, GString statTxt, GString mistoNarTxt, GInt32 statNarKod, GString statNarTxt, GIsepDataSetDataSet ds, GString ixp, GString ixsEsu, GString prestupekID, DuvodZmenyType duvodZmeny)
        {
            ISEPConfiguration config = GetConfig();
            if (config == null)
            {
                config = new GISEPConfigurationFactory().CreateISEPGINISConfiguration();
            }
            // Here the DEMO override runs before anything else, because no population-register
            // values are copied from this configuration.
            if (ServerContext.GetSessionInfo().LicAdr == "DEMO")
            {
                config.ISEP_PozadavekInfo.OVM = "00271632";
                config.ISEP_PozadavekInfo.Agenda = "A3787";
                config.ISEP_PozadavekInfo.AgendovaRole = "CR43941";
            }

            ISEPCallLogInformation callLogConfig = GetCallLogConfig();
            if (callLogConfig == null)
            {
                callLogConfig = new ISEPCallLogInformation();
            }
            callLogConfig.Ixp = ixp;
            callLogConfig.IxsEsu = ixsEsu;
            SetCallLogConfig(callLogConfig);

            //vytvorim potrebna pole
            //cizi osoba
            OsobaISEPType osoba = new OsobaISEPType();

            // The person is always sent as a natural person with a birthplace abroad. statKod
            // becomes the citizenship code StatKodCSU, while statNarKod and statNarTxt describe
            // the country of birth.
            osoba.Item = new OsobaISEPTypeOsoba() { Jmeno = jmeno, Prijmeni = prijmeni, DatumNarozeni = datNarozeni, Obcanstvi = new ObcanstviType() { StatKodCSU = statKod, StatTxt = statTxt }, MistoNarozeni = new MistoNarozeniType() { Item=new MistoNarozeniTypeMistoNarozeniSvet(){MistoTxt=mistoNarTxt,StatKod=statNarKod,StatTxt=statNarTxt} } };
            ZmenaPrestupkuVystupType result2 = ZmenaPrestupku(prestupekID, osoba, ds, duvodZmeny);

            if (result2 != null)
            {
                GIsepZmenaPrestupkuDb zp = new GIsepZmenaPrestupkuDb();
                // Any person rows the caller placed in ds are removed. One row is then added with
                // the message ID, 1, a null aifo and the parameter values, in the column order
                // that AddIspsosoRow expects, and that row is what gets saved.
                ds.Ispsoso.Clear();
                ds.Ispsoso.AddIspsosoRow(result2.OdpovedInfo.ZpravaID, 1, GString.Null, jmeno, prijmeni, GString.Null, GString.Null, datNarozeni, GString.Null, GInt32.Null, GInt32.Null, mistoNarTxt, statNarKod, statNarTxt, statKod, statTxt, GInt16.Null, GDateTime.Null, GString.Null, 0, GInt32.Null, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GInt32.Null, GString.Null);
                zp.UlozDataSet(ds, result2.OdpovedInfo.ZpravaID, true);
            }

            return result2?.OdpovedInfo.ZpravaID;
        }

        #endregion
        /// <summary>
        /// Builds the complete change request and returns the register's response unchanged, null
        /// included. ds.Ispsorg must have a row 0. Ispsblk, Ispspar and Ispssnk may be empty, in
        /// which case the request carries empty block, qualification and sanction lists.
        /// </summary>
        public ZmenaPrestupkuVystupType ZmenaPrestupku(GString prestupekID,OsobaISEPType osoba, GIsepDataSetDataSet ds, DuvodZmenyType duvodZmeny)
        {
            GIsepBase isepBase = new GIsepBase();
            // Makes sure call-log information exists. When none is set, an empty one is stored, so
            // a direct call to this overload still has one. An existing object is stored back
            // unchanged, keeping any Ixp and IxsEsu set by the callers.
            ISEPCallLogInformation callLogConfig = GetCallLogConfig();
            if (callLogConfig == null)
            {
                callLogConfig = new ISEPCallLogInformation();
            }
            // In the request below, the organ name and the clerk's first name and surname come
            // from IsepConfig, the seat comes from the shared logic's IsepSidloOvm, and the
            // organizational unit comes from the session's NazevFun. ItemElementName tells the
            // serializer which choice element the Item string is written as, here the
            // organizational unit.
            SetCallLogConfig(callLogConfig);
            //vytvorim potrebna pole
            

            ZmenaPrestupkuVstupType rq = new ZmenaPrestupkuVstupType()
            {
                Osoba = osoba,
                PrestupekID = prestupekID.ToString(),
                DuvodZmeny = duvodZmeny,                
                ProvedeniZapisu = new ZmenaPrestupkuVstupTypeProvedeniZapisu()
                {
                    OznaceniOrganu = IsepConfig.ISEP_PozadavekInfo.NazevOVM,
                    Sidlo = ServerContext.GetSharedLogic().IsepSidloOvm,
                    Urednik = new ProvedeniZapisuTypeUrednik()
                    {
                        Jmeno = this.IsepConfig.ISEP_PozadavekInfo.Uzivatel.Jmeno,
                        Prijmeni = this.IsepConfig.ISEP_PozadavekInfo.Uzivatel.Prijmeni,
                        Item = ServerContext.GetSessionInfo().NazevFun,
                        ItemElementName = ItemChoiceType.ProvedeniZapisuOrganizacniJednotka,
                    }
                },
            };
            //v zavislosti na typu v IXP urcime zda se jedna o blokova rizeni, rizeni s prikazem, nebo spravni organ
            bool zaplaceno = false;
            // Only the value 1 counts as paid; null or any other value leaves zaplaceno false. The
            // flag is used only in the block-procedure branch.
            if (ds.Ispsorg[0].zaplaceno == 1)
            {
                zaplaceno = true;
            }
            // typ_org_isep picks the kind of procedure. Code 10 gives a block procedure, 90 a
            // command procedure and 20 an administrative authority with a case number. Any other
            // code sets none of the three, and the request goes without a procedure section. For
            // code 10, the block numbers are taken from every Ispsblk row in table order; for
            // example, two rows "A1" and "B7" give a two-element PokutovyBlokCislo.
            if (ds.Ispsorg[0].typ_org_isep == 10)
            {
                //seznam bloku
                String[] seznamBloku = new String[ds.Ispsblk.Count];
                for (int i = 0; i < ds.Ispsblk.Count; i++)
                {
                    seznamBloku[i] = ds.Ispsblk[i].cislo_bloku;
                }
                //nastaveni typu blokove rizeni
                rq.BlokoveRizeni = new BlokoveRizeniType() { 
                    OznaceniOrganu = ds.Ispsorg[0].oznaceni.ToString(), 
                    Sidlo=ds.Ispsorg[0].sidlo.ToString(), 
                    DatumUlozeni=ds.Ispsorg[0].dat_rozhodnuti, 
                    DatumPravniMoci=ds.Ispsorg[0].dat_prm,
                    Zaplaceno=zaplaceno,
                    Urednik = new BlokoveRizeniTypeUrednik(){IdentifikacniCislo=ds.Ispsorg[0].ure_cislo,Jmeno=ds.Ispsorg[0].ure_jmeno,Prijmeni=ds.Ispsorg[0].ure_prijmeni}, 
                    PokutovyBlokCislo=seznamBloku
                };
            }
            else if (ds.Ispsorg[0].typ_org_isep == 90)
            {
                //seznam bloku
                String[] seznamBloku = new String[ds.Ispsblk.Count];
                // The command procedure builds the same block-number list, sends it as
                // PrikazovyBlokCislo and carries no paid flag. Apart from that it takes the same
                // authority, dates and clerk fields as code 10.
                for (int i = 0; i < ds.Ispsblk.Count; i++)
                {
                    seznamBloku[i] = ds.Ispsblk[i].cislo_bloku;
                }
                //nastaveni typu prikazniho rizeni
                rq.PrikazniRizeni = new PrikazniRizeniType()
                {
                    OznaceniOrganu = ds.Ispsorg[0].oznaceni.ToString(),
                    Sidlo = ds.Ispsorg[0].sidlo.ToString(),
                    DatumUlozeni = ds.Ispsorg[0].dat_rozhodnuti,
                    DatumPravniMoci = ds.Ispsorg[0].dat_prm,
                    Urednik = new PrikazniRizeniTypeUrednik() { IdentifikacniCislo = ds.Ispsorg[0].ure_cislo, Jmeno = ds.Ispsorg[0].ure_jmeno, Prijmeni = ds.Ispsorg[0].ure_prijmeni },
                    PrikazovyBlokCislo = seznamBloku
                };
            }
            else if (ds.Ispsorg[0].typ_org_isep == 20)
            {
                //nastaveni typu spravni organ
                rq.SpravniOrgan = new ZmenaPrestupkuVstupTypeSpravniOrgan() { 
                    OznaceniOrganu = ds.Ispsorg[0].oznaceni.ToString(),
                    Sidlo = ds.Ispsorg[0].sidlo.ToString(),
                    CisloJednaci = ds.Ispsorg[0].cj.ToString(),
                    DatumVydaniRozhodnuti = ds.Ispsorg[0].dat_rozhodnuti,
                    DatumNabytiPravniMoci = ds.Ispsorg[0].dat_prm,
                };
            }
            //nastaveni seznamu kvalifikaci prestupku
            KvalifikacePrestupkuType[] seznamKvalifikaci = new KvalifikacePrestupkuType[ds.Ispspar.Rows.Count];
            // seznamKvalifikaci is sized to Ispspar.Rows.Count and filled in enumeration order
            // through pocitadloS, so each row gives exactly one entry, and with no rows an empty
            // array is sent.
            Int32 pocitadloS = 0;
            foreach (GIsepDataSetDataSet.IspsparRow x in ds.Ispspar)
            {
                KvalifikacePrestupkuType kvalifikace = new KvalifikacePrestupkuType();
                kvalifikace.ZakonPrestupku = x.zakon;
                // The law amendment is set only when it is present and non-empty, so an empty
                // value is left out of the request rather than sent as an empty element.
                if (x.novela_zakona != null && !x.novela_zakona.IsNullOrEmpty)
                {
                    kvalifikace.NovelaZakonPrestupku = x.novela_zakona;
                }
                kvalifikace.CisloParagrafu = x.paragraf;
                // The Specified flag follows odstavec. For example, odstavec 2 gives flag true and
                // value 2, while a null odstavec gives flag false and the element is not written.
                if (!x.odstavec.IsNull)
                {
                    kvalifikace.OdstavecParagrafuSpecified = true;
                    kvalifikace.OdstavecParagrafu = x.odstavec;
                }
                else
                {
                    kvalifikace.OdstavecParagrafuSpecified = false;
                }
                // The letter and the point are likewise set only when non-empty; empty values stay
                // unset and are left out.
                if (!x.pismeno.IsNullOrEmpty)
                {
                    kvalifikace.PismenoOdstavce = x.pismeno;
                }
                if (x.bod != null && !x.bod.IsNullOrEmpty)
                {
                    kvalifikace.BodPismene = x.bod;
                }
                // Fault form: 10 maps to Umysln and 20 to Neumysln; every other value, including
                // null, is sent as Kvalifikace.
                if (x.typ_zav == 10)
                {
                    kvalifikace.FormaZavineni = KvalifikacePrestupkuTypeFormaZavineni.Umysln;
                }
                else if (x.typ_zav == 20)
                {
                    kvalifikace.FormaZavineni = KvalifikacePrestupkuTypeFormaZavineni.Neumysln;
                }
                else
                {
                    kvalifikace.FormaZavineni = KvalifikacePrestupkuTypeFormaZavineni.Kvalifikace;
                }
                // pocitadloS advances once per row, keeping each qualification at the same index
                // as its source row in the enumeration.
                seznamKvalifikaci[pocitadloS] = kvalifikace;
                pocitadloS++;
            }
            rq.SeznamKvalifikaci = seznamKvalifikaci;

            //nastaveni seznamu sankci
            ZmenaPrestupkuVstupTypeSankce[] seznamSankci = new ZmenaPrestupkuVstupTypeSankce[ds.Ispssnk.Rows.Count];
            // pocitadloS is reset so it can serve as the index into seznamSankci, which is sized
            // to Ispssnk.Rows.Count.
            pocitadloS=0;
            foreach (GIsepDataSetDataSet.IspssnkRow x in ds.Ispssnk)
            {
                ZmenaPrestupkuVstupTypeSankce sankce = new ZmenaPrestupkuVstupTypeSankce();
                // typ_snk picks the sanction class. Each code from 10 to 300 in steps of 10 has
                // exactly one class. For any other code, sankce.Item stays unset, and that
                // sanction still takes its place in the list.
                if (x.typ_snk == 10)
                {
                    SankceTypeNapomenuti typ10 = new SankceTypeNapomenuti();
                    // The amnesty pattern repeats for every sanction code except the fine: the
                    // flag is first cleared, then set only when dat_amnestie is present, so the
                    // amnesty date is written only for rows that have one.
                    typ10.AmnestieDatumSpecified = false;
                    if (!x.dat_amnestie.IsNull)
                    {
                        typ10.AmnestieDatum = x.dat_amnestie;
                        typ10.AmnestieDatumSpecified = true;
                    }
                    sankce.Item = typ10;
                }
                else if (x.typ_snk == 20)
                {
                    SankceTypePokuta typ20 = new SankceTypePokuta();
                    // A fine sends only its amount, with the currency fixed to CZK. It carries no
                    // amnesty date, no units and no end or waiver date.
                    typ20.Castka = x.castka;
                    typ20.Mena = "CZK";
                    sankce.Item = typ20;
                }
                else if (x.typ_snk == 30)
                {
                    SankceTypeZakazCinnosti typ30 = new SankceTypeZakazCinnosti();
                    typ30.AmnestieDatumSpecified = false;
                    if (!x.dat_amnestie.IsNull)
                    {
                        typ30.AmnestieDatum = x.dat_amnestie;
                        typ30.AmnestieDatumSpecified = true;
                    }
                    typ30.DruhZakazu = x.druh_zakazu;
                    typ30.PocetJednotek = x.pocet_jednotek;
                    // The kind of ban, the number of units and the time unit are always set.
                    // typ_udj is converted by GIsepBase.getCasovyUdaj into the register's
                    // time-unit value, and every sanction with a duration uses that same
                    // conversion.
                    typ30.TypCasovehoUdaje = isepBase.getCasovyUdaj(x.typ_udj);
                    if (!x.dat_ukonceni.IsNull)
                    {
                        // The end date and the waiver-of-execution date are optional. Each is
                        // paired with its own Specified flag, so only the dates present in the row
                        // are written.
                        typ30.DatumUkonceni = x.dat_ukonceni;
                        typ30.DatumUkonceniSpecified = true;
                    }
                    if (!x.dat_upusteno.IsNull)
                    {
                        typ30.UpustenoOdVykonuDatum = x.dat_upusteno;
                        typ30.UpustenoOdVykonuDatumSpecified = true;
                    }
                    sankce.Item = typ30;
                }
                else if (x.typ_snk == 40)
                {
                    SankceTypePropadnutiVeci typ40 = new SankceTypePropadnutiVeci();
                    typ40.AmnestieDatumSpecified = false;
                    if (!x.dat_amnestie.IsNull)
                    {
                        typ40.AmnestieDatum = x.dat_amnestie;
                        typ40.AmnestieDatumSpecified = true;
                    }
                    sankce.Item = typ40;
                }
                else if (x.typ_snk == 50)
                {
                    SankceTypeZakazPobytu typ50 = new SankceTypeZakazPobytu();
                    typ50.AmnestieDatumSpecified = false;
                    if (!x.dat_amnestie.IsNull)
                    {
                        typ50.AmnestieDatum = x.dat_amnestie;
                        typ50.AmnestieDatumSpecified = true;
                    }
                    if (!x.dat_ukonceni.IsNull)
                    {
                        typ50.DatumUkonceni = x.dat_ukonceni;
                        typ50.DatumUkonceniSpecified = true;
                    }
                    // The residence ban works like the activity ban, but it carries the place of
                    // the ban instead of the kind of ban. It has the same optional end and waiver
                    // dates.
                    typ50.MistoZakazu = x.misto_zakazu;
                    typ50.PocetJednotek = x.pocet_jednotek;
                    typ50.TypCasovehoUdaje = isepBase.getCasovyUdaj(x.typ_udj);
                    if (!x.dat_upusteno.IsNull)
                    {
                        typ50.UpustenoOdVykonuDatum = x.dat_upusteno;
                        typ50.UpustenoOdVykonuDatumSpecified = true;
                    }
                    sankce.Item = typ50;
                }
                else if (x.typ_snk == 60)
                {
                    SankceTypeUpusteniOdUlozeni typ60 = new SankceTypeUpusteniOdUlozeni();
                    typ60.AmnestieDatumSpecified = false;
                    if (!x.dat_amnestie.IsNull)
                    {
                        typ60.AmnestieDatum = x.dat_amnestie;
                        typ60.AmnestieDatumSpecified = true;
                    }
                    sankce.Item = typ60;
                }
                else if (x.typ_snk == 70)
                {
                    SankceTypeOmezujiciOpatreni typ70 = new SankceTypeOmezujiciOpatreni();
                    typ70.AmnestieDatumSpecified = false;
                    if (!x.dat_amnestie.IsNull)
                    {
                        typ70.AmnestieDatum = x.dat_amnestie;
                        typ70.AmnestieDatumSpecified = true;
                    }
                    typ70.PocetJednotek = x.pocet_jednotek;
                    // The restrictive measure sends a free-text description alongside its unit
                    // count and time unit, and it has no end or waiver dates.
                    typ70.PopisOpatreni = x.omez_opatreni;
                    typ70.TypCasovehoUdaje = isepBase.getCasovyUdaj(x.typ_udj);
                    sankce.Item = typ70;
                }
                else if (x.typ_snk == 80)
                {
                    SankceTypeZabraniVeci typ80 = new SankceTypeZabraniVeci();
                    typ80.AmnestieDatumSpecified = false;
                    if (!x.dat_amnestie.IsNull)
                    {
                        typ80.AmnestieDatum = x.dat_amnestie;
                        typ80.AmnestieDatumSpecified = true;
                    }
                    sankce.Item = typ80;
                }
                else if (x.typ_snk == 90)
                {
                    SankceTypeDutka typ90 = new SankceTypeDutka();
                    typ90.AmnestieDatumSpecified = false;
                    if (!x.dat_amnestie.IsNull)
                    {
                        typ90.AmnestieDatum = x.dat_amnestie;
                        typ90.AmnestieDatumSpecified = true;
                    }
                    sankce.Item = typ90;
                }
                else if (x.typ_snk == 100)
                {
                    SankceTypeZakazNakupu typ100 = new SankceTypeZakazNakupu();
                    typ100.AmnestieDatumSpecified = false;
                    if (!x.dat_amnestie.IsNull)
                    {
                        typ100.AmnestieDatum = x.dat_amnestie;
                        typ100.AmnestieDatumSpecified = true;
                    }
                    // The purchase ban and the solitary placement (110) send only a unit count and
                    // time unit besides the amnesty date.
                    typ100.PocetJednotek = x.pocet_jednotek;
                    typ100.TypCasovehoUdaje = isepBase.getCasovyUdaj(x.typ_udj);
                    sankce.Item = typ100;
                }
                else if (x.typ_snk == 110)
                {
                    SankceTypeUmisteniSamovazba typ110 = new SankceTypeUmisteniSamovazba();
                    typ110.AmnestieDatumSpecified = false;
                    if (!x.dat_amnestie.IsNull)
                    {
                        typ110.AmnestieDatum = x.dat_amnestie;
                        typ110.AmnestieDatumSpecified = true;
                    }
                    typ110.PocetJednotek = x.pocet_jednotek;
                    typ110.TypCasovehoUdaje = isepBase.getCasovyUdaj(x.typ_udj);
                    sankce.Item = typ110;
                }
                else if (x.typ_snk == 120)
                {
                    SankceTypeSnizeniKapesneho typ120 = new SankceTypeSnizeniKapesneho();
                    typ120.AmnestieDatumSpecified = false;
                    if (!x.dat_amnestie.IsNull)
                    {
                        typ120.AmnestieDatum = x.dat_amnestie;
                        typ120.AmnestieDatumSpecified = true;
                    }
                    if (!x.dat_ukonceni.IsNull)
                    {
                        typ120.DatumUkonceni = x.dat_ukonceni;
                        typ120.DatumUkonceniSpecified = true;
                    }
                    // The pocket-money reduction combines a duration, the optional end and waiver
                    // dates, and an amount in CZK. For example, a row with castka 500,
                    // pocet_jednotek 3 and no dat_amnestie gives Castka 500, Mena "CZK",
                    // PocetJednotek 3 and AmnestieDatumSpecified false.
                    typ120.PocetJednotek = x.pocet_jednotek;
                    typ120.TypCasovehoUdaje = isepBase.getCasovyUdaj(x.typ_udj);
                    if (!x.dat_upusteno.IsNull)
                    {
                        typ120.UpustenoOdVykonuDatum = x.dat_upusteno;
                        typ120.UpustenoOdVykonuDatumSpecified = true;
                    }
                    typ120.Castka = x.castka;
                    typ120.Mena = "CZK";
                    sankce.Item = typ120;
                }
                else if (x.typ_snk == 130)
                {
                    SankceTypeZakazPrijetiBalicku typ130 = new SankceTypeZakazPrijetiBalicku();
                    typ130.AmnestieDatumSpecified = false;
                    if (!x.dat_amnestie.IsNull)
                    {
                        typ130.AmnestieDatum = x.dat_amnestie;
                        typ130.AmnestieDatumSpecified = true;
                    }
                    sankce.Item = typ130;
                }
                else if (x.typ_snk == 140)
                {
                    SankceTypeUmisteniDoUzavrenehoOddeleni typ140 = new SankceTypeUmisteniDoUzavrenehoOddeleni();
                    typ140.AmnestieDatumSpecified = false;
                    if (!x.dat_amnestie.IsNull)
                    {
                        typ140.AmnestieDatum = x.dat_amnestie;
                        typ140.AmnestieDatumSpecified = true;
                    }
                    if (!x.dat_ukonceni.IsNull)
                    {
                        typ140.DatumUkonceni = x.dat_ukonceni;
                        typ140.DatumUkonceniSpecified = true;
                    }
                    // Placement in a closed ward (140) and full-day placement (150) share the same
                    // fields: units, time unit, and optional end and waiver dates.
                    typ140.PocetJednotek = x.pocet_jednotek;
                    typ140.TypCasovehoUdaje = isepBase.getCasovyUdaj(x.typ_udj);
                    if (!x.dat_upusteno.IsNull)
                    {
                        typ140.UpustenoOdVykonuDatum = x.dat_upusteno;
                        typ140.UpustenoOdVykonuDatumSpecified = true;
                    }
                    sankce.Item = typ140;
                }
                else if (x.typ_snk == 150)
                {
                    SankceTypeCelodenniUmisteniDoUzavrenehoOddeleni typ150 = new SankceTypeCelodenniUmisteniDoUzavrenehoOddeleni();
                    typ150.AmnestieDatumSpecified = false;
                    if (!x.dat_amnestie.IsNull)
                    {
                        typ150.AmnestieDatum = x.dat_amnestie;
                        typ150.AmnestieDatumSpecified = true;
                    }
                    if (!x.dat_ukonceni.IsNull)
                    {
                        typ150.DatumUkonceni = x.dat_ukonceni;
                        typ150.DatumUkonceniSpecified = true;
                    }
                    typ150.PocetJednotek = x.pocet_jednotek;
                    typ150.TypCasovehoUdaje = isepBase.getCasovyUdaj(x.typ_udj);
                    if (!x.dat_upusteno.IsNull)
                    {
                        typ150.UpustenoOdVykonuDatum = x.dat_upusteno;
                        typ150.UpustenoOdVykonuDatumSpecified = true;
                    }
                    sankce.Item = typ150;
                }
                else if (x.typ_snk == 160)
                {
                    SankceTypeOdnetiVyhodZOdmeny typ160 = new SankceTypeOdnetiVyhodZOdmeny();
                    typ160.AmnestieDatumSpecified = false;
                    if (!x.dat_amnestie.IsNull)
                    {
                        typ160.AmnestieDatum = x.dat_amnestie;
                        typ160.AmnestieDatumSpecified = true;
                    }
                    sankce.Item = typ160;
                }
                else if (x.typ_snk == 170)
                {
                    SankceTypeSnizeniTarifu typ170 = new SankceTypeSnizeniTarifu();
                    typ170.AmnestieDatumSpecified = false;
                    if (!x.dat_amnestie.IsNull)
                    {
                        typ170.AmnestieDatum = x.dat_amnestie;
                        typ170.AmnestieDatumSpecified = true;
                    }
                    if (!x.dat_ukonceni.IsNull)
                    {
                        typ170.DatumUkonceni = x.dat_ukonceni;
                        typ170.DatumUkonceniSpecified = true;
                    }
                    // The tariff reduction has the same shape as the pocket-money reduction: a
                    // duration, optional end and waiver dates, and an amount in CZK.
                    typ170.PocetJednotek = x.pocet_jednotek;
                    typ170.TypCasovehoUdaje = isepBase.getCasovyUdaj(x.typ_udj);
                    if (!x.dat_upusteno.IsNull)
                    {
                        typ170.UpustenoOdVykonuDatum = x.dat_upusteno;
                        typ170.UpustenoOdVykonuDatumSpecified = true;
                    }
                    typ170.Castka = x.castka;
                    typ170.Mena = "CZK";
                    sankce.Item = typ170;
                }
                else if (x.typ_snk == 180)
                {
                    SankceTypeOdnetiMedaile typ180 = new SankceTypeOdnetiMedaile();
                    typ180.AmnestieDatumSpecified = false;
                    if (!x.dat_amnestie.IsNull)
                    {
                        typ180.AmnestieDatum = x.dat_amnestie;
                        typ180.AmnestieDatumSpecified = true;
                    }
                    sankce.Item = typ180;
                }
                else if (x.typ_snk == 190)
                {
                    SankceTypeOdnetiHodnosti typ190 = new SankceTypeOdnetiHodnosti();
                    typ190.AmnestieDatumSpecified = false;
                    if (!x.dat_amnestie.IsNull)
                    {
                        typ190.AmnestieDatum = x.dat_amnestie;
                        typ190.AmnestieDatumSpecified = true;
                    }
                    sankce.Item = typ190;
                }
                else if (x.typ_snk == 200)
                {
                    SankceTypeVerejnaDutka typ200 = new SankceTypeVerejnaDutka();
                    typ200.AmnestieDatumSpecified = false;
                    if (!x.dat_amnestie.IsNull)
                    {
                        typ200.AmnestieDatum = x.dat_amnestie;
                        typ200.AmnestieDatumSpecified = true;
                    }
                    sankce.Item = typ200;
                }
                else if (x.typ_snk == 210)
                {
                    SankceTypeOdnetiOsobniVyhody typ210 = new SankceTypeOdnetiOsobniVyhody();
                    typ210.AmnestieDatumSpecified = false;
                    if (!x.dat_amnestie.IsNull)
                    {
                        typ210.AmnestieDatum = x.dat_amnestie;
                        typ210.AmnestieDatumSpecified = true;
                    }
                    sankce.Item = typ210;
                }
                else if (x.typ_snk == 220)
                {
                    SankceTypeOdnetiMoznostiUcasti typ220 = new SankceTypeOdnetiMoznostiUcasti();
                    typ220.AmnestieDatumSpecified = false;
                    if (!x.dat_amnestie.IsNull)
                    {
                        typ220.AmnestieDatum = x.dat_amnestie;
                        typ220.AmnestieDatumSpecified = true;
                    }
                    sankce.Item = typ220;
                }
                else if (x.typ_snk == 230)
                {
                    SankceTypePropadnutiNahradniHodnoty typ230 = new SankceTypePropadnutiNahradniHodnoty();
                    typ230.AmnestieDatumSpecified = false;
                    if (!x.dat_amnestie.IsNull)
                    {
                        typ230.AmnestieDatum = x.dat_amnestie;
                        typ230.AmnestieDatumSpecified = true;
                    }
                    sankce.Item = typ230;
                }
                else if (x.typ_snk == 240)
                {
                    SankceTypeZverejneniRozhodnutiOPrestupku typ240 = new SankceTypeZverejneniRozhodnutiOPrestupku();
                    typ240.AmnestieDatumSpecified = false;
                    if (!x.dat_amnestie.IsNull)
                    {
                        typ240.AmnestieDatum = x.dat_amnestie;
                        typ240.AmnestieDatumSpecified = true;
                    }
                    if (!x.dat_ukonceni.IsNull)
                    {
                        typ240.DatumUkonceni = x.dat_ukonceni;
                        typ240.DatumUkonceniSpecified = true;
                    }
                    // Publication of the decision has a duration and an optional end date but no
                    // waiver date.
                    typ240.PocetJednotek = x.pocet_jednotek;
                    typ240.TypCasovehoUdaje = isepBase.getCasovyUdaj(x.typ_udj);
                    sankce.Item = typ240;
                }
                else if (x.typ_snk == 250)
                {
                    SankceTypeUpusteniOdUlozeniSpravnihoTrestu typ250 = new SankceTypeUpusteniOdUlozeniSpravnihoTrestu();
                    typ250.AmnestieDatumSpecified = false;
                    if (!x.dat_amnestie.IsNull)
                    {
                        typ250.AmnestieDatum = x.dat_amnestie;
                        typ250.AmnestieDatumSpecified = true;
                    }
                    sankce.Item = typ250;
                }
                else if (x.typ_snk == 260)
                {
                    SankceTypePodmineneUpusteniOdUlozeniSpravnihoTrestu typ260 = new SankceTypePodmineneUpusteniOdUlozeniSpravnihoTrestu();
                    typ260.AmnestieDatumSpecified = false;
                    if (!x.dat_amnestie.IsNull)
                    {
                        typ260.AmnestieDatum = x.dat_amnestie;
                        typ260.AmnestieDatumSpecified = true;
                    }
                    // The conditional waiver of the penalty sends the probation length as a unit
                    // count and time unit. The plain waiver (250) above carries only the amnesty
                    // date.
                    typ260.PocetJednotek = x.pocet_jednotek;
                    typ260.TypCasovehoUdaje = isepBase.getCasovyUdaj(x.typ_udj);
                    sankce.Item = typ260;
                }
                else if (x.typ_snk == 270)
                {
                    SankceTypeZabraniNahradniHodnoty typ270 = new SankceTypeZabraniNahradniHodnoty();
                    typ270.AmnestieDatumSpecified = false;
                    if (!x.dat_amnestie.IsNull)
                    {
                        typ270.AmnestieDatum = x.dat_amnestie;
                        typ270.AmnestieDatumSpecified = true;
                    }
                    sankce.Item = typ270;
                }
                else if (x.typ_snk == 280)
                {
                    SankceTypePropadnutiZbraneNeboStreliva typ280 = new SankceTypePropadnutiZbraneNeboStreliva();
                    typ280.AmnestieDatumSpecified = false;
                    if (!x.dat_amnestie.IsNull)
                    {
                        typ280.AmnestieDatum = x.dat_amnestie;
                        typ280.AmnestieDatumSpecified = true;
                    }
                    sankce.Item = typ280;
                }
                else if (x.typ_snk == 290)
                {
                    SankceTypeZabraniZbraneNeboStreliva typ290 = new SankceTypeZabraniZbraneNeboStreliva();
                    typ290.AmnestieDatumSpecified = false;
                    if (!x.dat_amnestie.IsNull)
                    {
                        typ290.AmnestieDatum = x.dat_amnestie;
                        typ290.AmnestieDatumSpecified = true;
                    }
                    sankce.Item = typ290;
                }
                else if (x.typ_snk == 300)
                {
                    SankceTypeZrusenVyrokOSpravnimTrestuBezZruseniVyrokuOVine typ300 = new SankceTypeZrusenVyrokOSpravnimTrestuBezZruseniVyrokuOVine();
                    typ300.AmnestieDatumSpecified = false;
                    if (!x.dat_amnestie.IsNull)
                    {
                        typ300.AmnestieDatum = x.dat_amnestie;
                        typ300.AmnestieDatumSpecified = true;
                    }
                    sankce.Item = typ300;
                }
                // Each row fills the next slot in row order, so the sanction list matches the
                // table's enumeration order one to one.
                seznamSankci[pocitadloS] = sankce;
                pocitadloS++;
            }
            rq.SeznamSankci = seznamSankci;
            
            // Sends the finished request and returns the register's response directly to the
            // caller, which decides whether to save it.
            return IsepZmenaPrestupku(rq);
        }
    }
}
