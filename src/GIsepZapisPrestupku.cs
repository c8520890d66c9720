/*
 * Records offences with a remote register over SOAP, building one request from a person
 * description and a typed dataset and then saving the reply locally. Each public entry point
 * builds an OsobaISEPType for its kind of person, puts the caller's ixsEsu and ixp on the
 * instance's call-log info, and hands off to the two-argument ZapisPrestupku. That method turns
 * the first organ row, the qualification rows and the sanction rows of the dataset into a
 * ZapisPrestupkuVstupType and sends it through IsepZapisPrestupku. When a reply arrives, the entry
 * point clears the Ispsoso table, adds one summary row keyed by the reply's message id and saves
 * the dataset under that id. The AIFO overload first stores an identifier map through a separate
 * register call, and the offence request then names the person only by the storage id that call
 * returns.
 */
using System;

using Telvovio.General;
using Telvovio.Isep.Interface;
using Telvovio.Iszr.Interface;
using Telvovio.Iszr.Server;

namespace Telvovio.Isep.Server
{
    /// <summary>
    /// Tags the class with the SOAP action string "ZapisPrestupku". The class inherits GetConfig,
    /// GetCallLogConfig, SetCallLogConfig and GetConnectionManager from GIsepWsAppLogic, and every
    /// method below uses them.
    /// </summary>
    [ISEPSoapAction("ZapisPrestupku")]
    public class GIsepZapisPrestupku : GIsepWsAppLogic, IGIsepZapisPrestupku, IGIsepZapisPrestupkuBinding
    {
        /// <summary>
        /// Declares no fields of its own, so an instance carries only what the base class holds:
        /// the configuration and the call-log info that the entry points set before sending.
        /// </summary>
        public GIsepZapisPrestupku()
        {

        }

        /// <summary>
        /// Sends the finished request through the base class's connection manager and returns the
        /// typed reply. The instance itself is passed as the second argument, so the send runs with
        /// whatever call-log info the entry point stored on this object just before.
        /// </summary>
        public ZapisPrestupkuVystupType IsepZapisPrestupku(ZapisPrestupkuVstupType parametry)
        {
            return this.GetConnectionManager().SendSOAPRequest<ZapisPrestupkuVstupType, ZapisPrestupkuVystupType>(parametry, this);
        }

        #region Zapis přestupku (SERVICE 3)

        /// <summary>
        /// Podklady pro přestupek osoby - příjem fyzické osoby s uložením mapy AIFO
        /// </summary>
        public GString ZapisPrestupku(GString ixsEsu, GIsepDataSetDataSet ds, GString ixp)
        {
            // Uses the configuration held on the instance if there is one; otherwise it builds one
            // from the factory. The fallback is kept only in this local variable and is not set
            // back on the instance.
            ISEPConfiguration isepConfig = this.GetConfig();
            if (isepConfig == null)
                isepConfig = new GISEPConfigurationFactory().CreateISEPGINISConfiguration();
            OsobaISEPType osoba = new OsobaISEPType();

            // A fresh ISZR configuration is built on every call. Its agenda, agenda role and
            // purpose fields are then copied from the ISEP request info, so the AIFO lookup and
            // the map storage run under the same agenda as the offence write.
            ISZRConfiguration config = new GISZRConfigurationFactory().CreateISZRGINISConfiguration();
            // The storage client receives the adjusted ISZR configuration through SetConfig. That
            // call must come before IszrUlozMapaAifo further down, or the request would go out
            // without the copied agenda fields.
            GIszrUlozMapaAifo iszrUlozMapu = new GIszrUlozMapaAifo();
            config.ISZR_ZadostInfoIszr.Agenda = isepConfig.ISEP_PozadavekInfo.Agenda;
            config.ISZR_ZadostInfoIszr.AgendovaRole = isepConfig.ISEP_PozadavekInfo.AgendovaRole;
            config.ISZR_ZadostInfoIszr.DuvodUcel = isepConfig.ISEP_PozadavekInfo.DuvodUcel;
            iszrUlozMapu.SetConfig(config);


            //priprava dat pro AIFO
            GIsepBase isepBase = new GIsepBase();
            GString aifo = isepBase.VratAifo(ixsEsu, config.ISZR_ZadostInfoIszr.Ais, config.ISZR_ZadostInfoIszr.Agenda);
            // Both a null reference and GString.Null count as "no AIFO". Either one stops the
            // write with a non-fatal exception before any storage or offence request is sent.
            if (aifo == null || aifo == GString.Null)
            {
                throw new GNonFatalException(25600015, 25600016, new object[0]);
            }
            
            // The map holds exactly one entry: local id 1 mapped to the bytes decoded from the
            // AIFO string. Convert.FromBase64String throws FormatException if the string is not
            // valid Base64. nacistData is only serialized because nacistDataSpecified is set as
            // well (the XmlSerializer Specified pattern). The storage period is the string "1",
            // and the recipient list has one fixed entry.
            IszrUlozMapaAifoType zadostAIFO = new IszrUlozMapaAifoType()
            {
                MapaAifo = new MapaAifoType()
                {
                    Items = new PrevodAifoType[] {
                        new PrevodAifoType()
                        {
                            // The single map entry always uses local id 1. Nothing else in this
                            // method refers to that id afterwards.
                            LokalniAifo = new LokalniAifoType() { Value = 1 },
                            GlobalniAifo = Convert.FromBase64String(aifo)
                        }
                    },
                    nacistData = true,
                    nacistDataSpecified = true
                },
                Zadost = new IszrUlozMapaAifoTypeZadost()
                {
                    IszrUlozMapaAifoData = new IszrUlozMapaAifoDataType()
                    {
                        DobaUlozeniDnu = "1",
                        SeznamPrijemcu = new PrijemceType[] {
                            new PrijemceType()
                            {
                                // Fixed recipient agenda and Ais code for the stored map.
                                // AisSpecified must stay true, or the XmlSerializer would leave
                                // the numeric Ais element out of the request.
                                Agenda = "A483",
                                Ais = 7209,
                                AisSpecified = true
                            }
                        }
                    }
                }
            };

            
            // Stays GString.Null unless the register answers OK with a non-null reply and data
            // response; without a storage id the write stops before anything is sent.
            GString ulozkaId = GString.Null;
            // The reply's OdpovedInfo.Status is read before the null checks on IszrOdpoved. So the
            // reply and its status must exist, or the condition below throws before any of its
            // checks run.
            IszrUlozMapaAifoResponseType iszrOdpovedIszr = iszrUlozMapu.IszrUlozMapaAifo(zadostAIFO);
            // The && chain short-circuits. A non-OK result, a missing IszrOdpoved or a missing
            // data response each leave ulozkaId at GString.Null. The Ulozka object itself is read
            // without its own check.
            if (iszrOdpovedIszr.OdpovedInfo.Status.VysledekKod == VysledekKodType.OK && iszrOdpovedIszr.IszrOdpoved != null && iszrOdpovedIszr.IszrOdpoved.IszrUlozMapaAifoDataResponse != null)
            {
                ulozkaId = iszrOdpovedIszr.IszrOdpoved.IszrUlozMapaAifoDataResponse.Ulozka.UlozkaId;
            }
            // A missing storage id raises the same two error codes as a missing AIFO above. A
            // caller therefore cannot tell these two failures apart from the codes alone.
            if (ulozkaId == GString.Null)
            {
                throw new GNonFatalException(25600015, 25600016, new object[0]);
            }
             
            // The person is sent only as the storage id string, not as a name or an AIFO. The AIFO
            // is kept only in the local Ispsoso row written after a successful reply.
            osoba.Item = ulozkaId.ToString();
            #region priprava dat pro demo DU
            if (ServerContext.GetSessionInfo().LicAdr == "DEMO")                                                                                                //Univerzální verze pro napojení na DU a produkci GINIS
            {
                isepConfig.ISEP_PozadavekInfo.OVM = "00271632";
                isepConfig.ISEP_PozadavekInfo.Agenda = "A3787";
                isepConfig.ISEP_PozadavekInfo.AgendovaRole = "CR43940";
            }
            #endregion

            // Reuses the call-log info already on the instance or creates a new one. It then fills
            // in IxsEsu and Ixp and stores it back. This has to happen before the core call, which
            // reads the same object again and sends with this instance.
            ISEPCallLogInformation isepCallLog = this.GetCallLogConfig();

            if (isepCallLog == null)
                isepCallLog = new ISEPCallLogInformation();
            isepCallLog.IxsEsu = ixsEsu;
            isepCallLog.Ixp = ixp;
            this.SetCallLogConfig(isepCallLog);
            // Builds and sends the offence request. Exceptions from the dataset reads or the SOAP
            // send propagate from here, and in that case the dataset is neither cleared nor saved.
            ZapisPrestupkuVystupType odpoved = ZapisPrestupku(osoba, ds);
            // On a null reply the dataset is left as it was: no Ispsoso row is added and nothing
            // is saved.
            if (odpoved != null)
            {
                GIsepZapisPrestupkuDb dbUloz = new GIsepZapisPrestupkuDb();
                // Clearing Ispsoso first leaves exactly one summary row for this write, so rows
                // from an earlier call on the same dataset are never saved again.
                ds.Ispsoso.Clear();
                // The arguments are positional. They are the reply's message id, the constant 1,
                // the AIFO in the third position and a 0 in the flag position further on;
                // everything else is null. The natural-person overloads pass 0 in that position,
                // and the legal-person overloads pass 1.
                ds.Ispsoso.AddIspsosoRow(odpoved.OdpovedInfo.ZpravaID, new GInt32(1), aifo, GString.Null, GString.Null, GString.Null, GString.Null, GDateTime.Null, GString.Null, GInt32.Null, GInt32.Null, GString.Null, GInt32.Null, GString.Null,
                GInt32.Null, GString.Null, GInt16.Null, GDateTime.Null, GString.Null, 0, GInt32.Null, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GInt32.Null, GString.Null);
                // Saves the whole dataset, including the organ, qualification and sanction tables
                // used to build the request, under the message id from the reply.
                dbUloz.UlozDataSet(ds, odpoved.OdpovedInfo.ZpravaID, true);
            }
            // A null reply gives a null message id.
            return odpoved?.OdpovedInfo.ZpravaID;
        }
        /// <summary>
        /// Podklady pro přestupek osoby - příjem právnické osoby
        /// </summary>
        public GString ZapisPrestupku(GString ixsEsu, GInt32 ico, GIsepDataSetDataSet ds, GString ixp)
        {
            #region vstupni parametry
            // A null ico or an ico of zero is rejected with GException (not the non-fatal variant)
            // before any configuration or session data is read. For example, ico 0 throws at once
            // and nothing is sent.
            if (ico == null || ico.BaseValue == 0)
            {
                throw new GException(25600026, 25600030, new object[0]);
            }
            #endregion
            ISEPConfiguration isepConfig = this.GetConfig();
            if (isepConfig == null)
                isepConfig = new GISEPConfigurationFactory().CreateISEPGINISConfiguration();
            OsobaISEPType osoba = new OsobaISEPType();
            // The explicit conversion stores a plain int in the choice property Item. A legal
            // person is identified to the register only by this number.
            osoba.Item = (int)ico;
            // The same exact "DEMO" match as in the AIFO overload overwrites the three
            // request-info fields with the fixed demo values.
            if (ServerContext.GetSessionInfo().LicAdr == "DEMO")                                                                                                //Univerzální verze pro napojení na DU a produkci GINIS
            {
                isepConfig.ISEP_PozadavekInfo.OVM = "00271632";
                isepConfig.ISEP_PozadavekInfo.Agenda = "A3787";
                isepConfig.ISEP_PozadavekInfo.AgendovaRole = "CR43940";
            }
            // The call-log info is attached to the instance before the core call, for the same
            // reason as in the AIFO overload: the send reads it from this object.
            ISEPCallLogInformation isepCallLog = this.GetCallLogConfig();
            if (isepCallLog == null)
                isepCallLog = new ISEPCallLogInformation();
            isepCallLog.IxsEsu = ixsEsu;
            isepCallLog.Ixp = ixp;
             this.SetCallLogConfig(isepCallLog);
            ZapisPrestupkuVystupType odpoved = ZapisPrestupku(osoba, ds);
            // Only a non-null reply is recorded. Otherwise the dataset stays untouched and null is
            // returned.
            if (odpoved != null)
            {
                GIsepZapisPrestupkuDb dbUloz = new GIsepZapisPrestupkuDb();
                ds.Ispsoso.Clear();
                // The flag position holds 1 and is followed by ico. The AIFO position is null
                // because this path never looks up an AIFO.
                ds.Ispsoso.AddIspsosoRow(odpoved.OdpovedInfo.ZpravaID, new GInt32(1), GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GDateTime.Null, GString.Null, GInt32.Null, GInt32.Null, GString.Null, GInt32.Null, GString.Null,
                GInt32.Null, GString.Null, GInt16.Null, GDateTime.Null, GString.Null, 1, ico, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GInt32.Null, GString.Null);
                dbUloz.UlozDataSet(ds, odpoved.OdpovedInfo.ZpravaID, true);
            }
            return odpoved?.OdpovedInfo.ZpravaID;                    
        }
        /// <summary>
        /// Podklady pro přestupek cizince. Příjem fyzické osoby narozené v zahraničí.
        /// </summary>
        [Obsolete("Použít přetížení s okresem a místem narození, kvůli zápisu cizince narozeného v ČR.")]
        public GString ZapisPrestupkuCizinec(GString jmeno, GString prijmeni, GDateTime datNarozeni, GInt32 statKod, GString statTxt, GString mistoNarTxt, GInt32 statNarKod, GString statNarTxt, GIsepDataSetDataSet ds, GString ixp, GString ixsEsu)         //ds... je dataset který plníme v logické vrstvě a potom ho ukládáme přes DB              
        {
            // The configuration fallback matches the other entry points: the instance's own
            // configuration if set, otherwise a factory-built one kept only in this local
            // variable.
            ISEPConfiguration isepConfig = this.GetConfig();
            if (isepConfig == null)
                isepConfig = new GISEPConfigurationFactory().CreateISEPGINISConfiguration();

            #region priprava dat pro demo DU
            // The demo override runs before the call-log setup and the person build. Neither of
            // those reads the three overwritten fields.
            if (ServerContext.GetSessionInfo().LicAdr == "DEMO")                                                                                                //Univerzální verze pro napojení na DU a produkci GINIS
            {
                isepConfig.ISEP_PozadavekInfo.OVM = "00271632";
                isepConfig.ISEP_PozadavekInfo.Agenda = "A3787";
                isepConfig.ISEP_PozadavekInfo.AgendovaRole = "CR43940";
            }
            #endregion

            // Here Ixp is set before IxsEsu. The order makes no difference, because both are
            // stored together by SetCallLogConfig.
            ISEPCallLogInformation isepCallLog = this.GetCallLogConfig();
            if (isepCallLog == null)
                isepCallLog = new ISEPCallLogInformation();
            isepCallLog.Ixp = ixp;
            isepCallLog.IxsEsu = ixsEsu;
            this.SetCallLogConfig(isepCallLog);

            // The birthplace always uses the foreign-place shape (MistoNarozeniSvet), whatever
            // statNarKod is. The later overload picks the shape from the state code instead.
            OsobaISEPType osoba = new OsobaISEPType()
            {
                Item = new OsobaISEPTypeOsoba()
                {
                    Jmeno = jmeno,
                    Prijmeni = prijmeni,
                    DatumNarozeni = datNarozeni,
                    Obcanstvi = new ObcanstviType(){StatKodCSU = statKod, StatTxt = statTxt},
                    MistoNarozeni = new MistoNarozeniType()
                    {
                        Item = new MistoNarozeniTypeMistoNarozeniSvet()
                        {
                            MistoTxt = mistoNarTxt,
                            StatKod = statNarKod,
                            StatTxt = statNarTxt
                        }
                    }
                }
            };


            // The person built above becomes the Osoba of the request. The organ, qualification
            // and sanction parts all come from the dataset.
            ZapisPrestupkuVystupType odpoved = ZapisPrestupku(osoba, ds);
            

            if (odpoved != null)
            {
                GIsepZapisPrestupkuDb dbUloz = new GIsepZapisPrestupkuDb();
                ds.Ispsoso.Clear();
                // The row records name, surname, birth date, birthplace text, birth-state code and
                // text, citizenship code and text, and flag 0. The district and place-code
                // positions stay null, since this overload does not take them.
                ds.Ispsoso.AddIspsosoRow(odpoved.OdpovedInfo.ZpravaID, new GInt32(1), GString.Null, jmeno, prijmeni, GString.Null, GString.Null, datNarozeni, GString.Null, GInt32.Null, GInt32.Null, mistoNarTxt, statNarKod, statNarTxt,
                statKod, statTxt, GInt16.Null, GDateTime.Null, GString.Null, 0, GInt32.Null, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GInt32.Null, GString.Null);
                dbUloz.UlozDataSet(ds, odpoved.OdpovedInfo.ZpravaID, true);
            }

            return odpoved?.OdpovedInfo.ZpravaID;
        }
        /// <summary>
        /// Podklady pro přestupek cizince. Příjem fyzické osoby včetně místa narození v ČR nebo v zahraničí.
        /// </summary>
        public GString ZapisPrestupkuCizinec(GString jmeno, GString prijmeni, GDateTime datNarozeni, GInt32 statKod, GString statTxt, GString mistoNarTxt, GInt32 statNarKod, GString statNarTxt, GInt32 okresNarKod, GString okresNarTxt, GInt32 mistoNarKod, GIsepDataSetDataSet ds, GString ixp, GString ixsEsu)         //ds... je dataset který plníme v logické vrstvě a potom ho ukládáme přes DB              
        {
            // Same configuration fallback as the other entry points.
            ISEPConfiguration isepConfig = this.GetConfig();
            if (isepConfig == null)
                isepConfig = new GISEPConfigurationFactory().CreateISEPGINISConfiguration();

            #region priprava dat pro demo DU
            // The fixed demo values replace the three request-info fields only when the session
            // licence field equals "DEMO" exactly.
            if (ServerContext.GetSessionInfo().LicAdr == "DEMO")                                                                                                //Univerzální verze pro napojení na DU a produkci GINIS
            {
                isepConfig.ISEP_PozadavekInfo.OVM = "00271632";
                isepConfig.ISEP_PozadavekInfo.Agenda = "A3787";
                isepConfig.ISEP_PozadavekInfo.AgendovaRole = "CR43940";
            }
            #endregion

            // Stores Ixp and IxsEsu on the instance's call-log info before the core builder reads
            // it again.
            ISEPCallLogInformation isepCallLog = this.GetCallLogConfig();
            if (isepCallLog == null)
                isepCallLog = new ISEPCallLogInformation();
            isepCallLog.Ixp = ixp;
            isepCallLog.IxsEsu = ixsEsu;
            this.SetCallLogConfig(isepCallLog);
             
            MistoNarozeniType mistoNarozeni = new MistoNarozeniType();
            if (statNarKod.BaseValue == 203)
            {
                mistoNarozeni.Item = new MistoNarozeniTypeMistoNarozeniCR() { OkresTxt = okresNarTxt, OkresKod = okresNarKod, MistoKod = mistoNarKod, MistoTxt = mistoNarTxt };
            }
            else
            {
                mistoNarozeni.Item = new MistoNarozeniTypeMistoNarozeniSvet() { MistoTxt = mistoNarTxt, StatKod = statNarKod, StatTxt = statNarTxt };
            }


            // Citizenship is sent in every case. It is independent of the birthplace branch chosen
            // above.
            OsobaISEPType osoba = new OsobaISEPType()
            {
                Item = new OsobaISEPTypeOsoba()
                {
                    Jmeno = jmeno,
                    Prijmeni = prijmeni,
                    DatumNarozeni = datNarozeni,
                    Obcanstvi = new ObcanstviType()
                    {
                        StatKodCSU = statKod,
                        StatTxt = statTxt
                    },
                    MistoNarozeni = mistoNarozeni
                }
            };


            // The core builder sends the person together with the dataset's organ, qualification
            // and sanction data.
            ZapisPrestupkuVystupType odpoved = ZapisPrestupku(osoba, ds);
            if (odpoved != null)
            {
                GIsepZapisPrestupkuDb dbUloz = new GIsepZapisPrestupkuDb();
                ds.Ispsoso.Clear();
                // Unlike the older overload, this row also fills the district text, district code
                // and place code positions, with the flag still 0.
                ds.Ispsoso.AddIspsosoRow(odpoved.OdpovedInfo.ZpravaID, new GInt32(1), GString.Null, jmeno, prijmeni, GString.Null, GString.Null, datNarozeni, okresNarTxt, okresNarKod, mistoNarKod, mistoNarTxt, statNarKod, statNarTxt,
                statKod, statTxt, GInt16.Null, GDateTime.Null, GString.Null, 0, GInt32.Null, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GInt32.Null, GString.Null);
                dbUloz.UlozDataSet(ds, odpoved.OdpovedInfo.ZpravaID, true);
            }

            return odpoved?.OdpovedInfo.ZpravaID;
        }
        /// <summary>
        /// Podklady pro přestupek cizí právnické osoby.
        /// </summary>
        public GString ZapisPrestupkuCiziPravnickeOsoby(GString nazev, GString obec, GString ulice, GString cp, GString zip, GInt32 statKod, GIsepDataSetDataSet ds, GString ixp, GString ixsEsu)     
        {        
            // Same configuration fallback as the other entry points.
            ISEPConfiguration isepConfig = this.GetConfig();
            if (isepConfig == null)
                isepConfig = new GISEPConfigurationFactory().CreateISEPGINISConfiguration();

            #region priprava dat pro demo DU
            // Demo override with the same fixed request-info values and the same exact-match test.
            if (ServerContext.GetSessionInfo().LicAdr == "DEMO")                                                                                                //Univerzální verze pro napojení na DU a produkci GINIS
            {
                isepConfig.ISEP_PozadavekInfo.OVM = "00271632";
                isepConfig.ISEP_PozadavekInfo.Agenda = "A3787";
                isepConfig.ISEP_PozadavekInfo.AgendovaRole = "CR43940";
            }
            #endregion

            // Call-log info is set up the same way as in the other entry points, so the send can
            // identify the caller's records.
            ISEPCallLogInformation isepCallLog = this.GetCallLogConfig();
            if (isepCallLog == null)
                isepCallLog = new ISEPCallLogInformation();
            isepCallLog.Ixp = ixp;
            isepCallLog.IxsEsu = ixsEsu;
            this.SetCallLogConfig(isepCallLog);

            // A foreign legal person is described by name and seat: municipality, street, house
            // number, postal code and state code. Unlike the domestic legal-person overload, no
            // numeric identifier is sent.
            OsobaISEPType osoba = new OsobaISEPType()
            {
                Item = new OsobaISEPTypePravnickaOsobaCizi()
                {
                    NazevOsoby = nazev,
                    SidloOsoby = new SidloOsobyType()
                    {
                        SidloObec = obec,
                        SidloUlice = ulice,
                        SidloCisloPopisne = cp,
                        SidloZIP = zip,
                        SidloStatKod = statKod
                    }                    
                }
            };


            ZapisPrestupkuVystupType odpoved = ZapisPrestupku(osoba, ds);
                            
            // As elsewhere, a null reply skips the local save.
            if (odpoved != null)
            {
                GIsepZapisPrestupkuDb dbUloz = new GIsepZapisPrestupkuDb();
                ds.Ispsoso.Clear();
                // The flag position holds 1, as in the domestic legal-person overload. The name
                // and the seat fields follow in their own positions, with nulls between cp and zip
                // and between zip and statKod.
                ds.Ispsoso.AddIspsosoRow(odpoved.OdpovedInfo.ZpravaID, new GInt32(1), GString.Null, GString.Null, GString.Null, GString.Null, GString.Null, GDateTime.Null, GString.Null, GInt32.Null, GInt32.Null, GString.Null, GInt32.Null, GString.Null,
                GInt32.Null, GString.Null, GInt16.Null, GDateTime.Null, GString.Null, 1, GInt32.Null, nazev, obec, ulice, cp, GString.Null, GString.Null, zip, GString.Null, statKod, GString.Null);
                dbUloz.UlozDataSet(ds, odpoved.OdpovedInfo.ZpravaID, true);
            }

            return odpoved?.OdpovedInfo.ZpravaID;
        }

        /// <summary>
        /// Metoda volaná ze všech metod zápisu přestupků. Zajistí zpracování požadavku.
		/// </summary>
		public ZapisPrestupkuVystupType ZapisPrestupku(OsobaISEPType osoba, GIsepDataSetDataSet ds)
        {
            // isepBase is used here only to convert the sanction time-unit codes (typ_udj) through
            // getCasovyUdaj.
            GIsepBase isepBase = new GIsepBase();
            // Makes sure a call-log object is on the instance even when this method is called
            // directly, without one of the entry points that fill in IxsEsu and Ixp.
            ISEPCallLogInformation isepCallLog = this.GetCallLogConfig();
            if (isepCallLog == null)
                isepCallLog = new ISEPCallLogInformation();
            this.SetCallLogConfig(isepCallLog);

            #region vstup
           
            // The recording part reads the IsepConfig property, not the callers' local
            // configuration variables. It takes the office name and the clerk's name from there,
            // the seat from the shared logic, and the clerk identifier from the session's
            // NazevFun. ItemElementName tells the XmlSerializer to write Item as the
            // IdentifikacniCislo choice element.
            ZapisPrestupkuVstupType vstup = new ZapisPrestupkuVstupType()
            {
                Osoba = osoba,
                ProvedeniZapisu = new ProvedeniZapisuType()
                {
                    OznaceniOrganu = IsepConfig.ISEP_PozadavekInfo.NazevOVM,
                    Sidlo = ServerContext.GetSharedLogic().IsepSidloOvm,
                    Urednik = new ProvedeniZapisuTypeUrednik()
                    {
                        Jmeno = IsepConfig.ISEP_PozadavekInfo.Uzivatel.Jmeno,
                        Prijmeni = IsepConfig.ISEP_PozadavekInfo.Uzivatel.Prijmeni,
                        Item = ServerContext.GetSessionInfo().NazevFun,  
                        ItemElementName = ItemChoiceType.IdentifikacniCislo
                    }
                }

            };
            // Only a stored value of exactly 1 marks the decision as paid; any other value leaves
            // false. Only the block-proceeding branch sends this flag.
            bool zaplaceno = false;
            // Only the first Ispsorg row is read. An empty table makes this index throw before
            // anything is sent.
            if (ds.Ispsorg[0].zaplaceno == 1)
                zaplaceno = true;
            // typ_org_isep picks the kind of proceeding. 10 sends a block proceeding with the paid
            // flag and block numbers, 90 sends an order proceeding with block numbers, and any
            // other value sends an administrative organ with its case number (cj).
            if (ds.Ispsorg[0].typ_org_isep == 10)
            {
                // Copies the block number of every Ispsblk row, in table order. An empty table
                // gives an empty array rather than null.
                string[] cislaBloku = new string[ds.Ispsblk.Count];
                for (int i = 0; i < ds.Ispsblk.Count; i++)
                    cislaBloku[i] = ds.Ispsblk[i].cislo_bloku;
                BlokoveRizeniType typ = new BlokoveRizeniType()
                {
                    OznaceniOrganu = ds.Ispsorg[0].oznaceni.ToString(),
                    Sidlo = ds.Ispsorg[0].sidlo.ToString(),
                    DatumUlozeni = ds.Ispsorg[0].dat_rozhodnuti,
                    DatumPravniMoci = ds.Ispsorg[0].dat_prm,
                    Zaplaceno = zaplaceno,
                    Urednik = new BlokoveRizeniTypeUrednik()
                    {
                        IdentifikacniCislo = ds.Ispsorg[0].ure_cislo,
                        Jmeno = ds.Ispsorg[0].ure_jmeno,
                        Prijmeni = ds.Ispsorg[0].ure_prijmeni
                    },
                    PokutovyBlokCislo = cislaBloku
                  
                };
                vstup.Item = typ;
            }
            else if (ds.Ispsorg[0].typ_org_isep == 90)
            {
                // Uses the same copy as the block branch. The order proceeding type has no paid
                // flag, so zaplaceno goes unused here.
                string[] cislaPrikazovychBloku = new string[ds.Ispsblk.Count];
                for (int i = 0; i < ds.Ispsblk.Count; i++)
                    cislaPrikazovychBloku[i] = ds.Ispsblk[i].cislo_bloku;
                PrikazniRizeniType typPrikaz = new PrikazniRizeniType()
                {
                    OznaceniOrganu = ds.Ispsorg[0].oznaceni.ToString(),
                    Sidlo = ds.Ispsorg[0].sidlo.ToString(),                  
                    DatumUlozeni = ds.Ispsorg[0].dat_rozhodnuti,
                    DatumPravniMoci = ds.Ispsorg[0].dat_prm,
                    Urednik = new PrikazniRizeniTypeUrednik()
                    {
                        IdentifikacniCislo = ds.Ispsorg[0].ure_cislo,
                        Jmeno = ds.Ispsorg[0].ure_jmeno,
                        Prijmeni = ds.Ispsorg[0].ure_prijmeni
                    },
                    PrikazovyBlokCislo = cislaPrikazovychBloku
                   
                };
                vstup.Item = typPrikaz;
            }  
            else
            {
                // This fallback branch ignores Ispsblk and the paid flag and sends the case number
                // together with the decision and legal-effect dates.
                SpravniOrganType spravniOrgan = new SpravniOrganType()
                {
                    OznaceniOrganu = ds.Ispsorg[0].oznaceni.ToString(),
                    Sidlo = ds.Ispsorg[0].sidlo.ToString(),                    
                    CisloJednaci = ds.Ispsorg[0].cj.ToString(),
                    DatumVydaniRozhodnuti = ds.Ispsorg[0].dat_rozhodnuti,
                    DatumNabytiPravniMoci = ds.Ispsorg[0].dat_prm,                   
                };
                vstup.Item = spravniOrgan;
            }
           
            // The array is sized from the row count and filled by a running index, one
            // qualification per Ispspar row, in table order.
            KvalifikacePrestupkuType[] prestupky = new KvalifikacePrestupkuType[ds.Ispspar.Rows.Count];
            int iter = 0;
            foreach (GIsepDataSetDataSet.IspsparRow rowIspspar in ds.Ispspar)
            {
                KvalifikacePrestupkuType prestupek = new KvalifikacePrestupkuType();
                prestupek.ZakonPrestupku = rowIspspar.zakon;
                // The amendment is set only when the value is present and non-empty; otherwise the
                // element stays unset.
                if(rowIspspar.novela_zakona != null && !rowIspspar.novela_zakona.IsNullOrEmpty)
                prestupek.NovelaZakonPrestupku = rowIspspar.novela_zakona;
                prestupek.CisloParagrafu = rowIspspar.paragraf;
                // OdstavecParagrafuSpecified decides whether the XmlSerializer writes the numeric
                // paragraph section. It is true only when the row has a value.
                if (!rowIspspar.odstavec.IsNull)
                {
                    prestupek.OdstavecParagrafuSpecified = true;
                    prestupek.OdstavecParagrafu = rowIspspar.odstavec;
                } else
                    prestupek.OdstavecParagrafuSpecified = false;

                // The letter and point are copied only when non-empty, so empty strings never
                // reach the request.
                if(!rowIspspar.pismeno.IsNullOrEmpty)
                prestupek.PismenoOdstavce = rowIspspar.pismeno;
                if(rowIspspar.bod != null && !rowIspspar.bod.IsNullOrEmpty)
                prestupek.BodPismene = rowIspspar.bod;
                // Fault form: 10 maps to Umysln, 20 to Neumysln, and any other value, including
                // null or 0, to Kvalifikace.
                if (rowIspspar.typ_zav == 10)
                    prestupek.FormaZavineni = KvalifikacePrestupkuTypeFormaZavineni.Umysln;
                else if (rowIspspar.typ_zav == 20)
                    prestupek.FormaZavineni = KvalifikacePrestupkuTypeFormaZavineni.Neumysln;
                else
                    prestupek.FormaZavineni = KvalifikacePrestupkuTypeFormaZavineni.Kvalifikace;
                prestupky[iter] = prestupek;
                iter++;
            }
            vstup.SeznamKvalifikaci = prestupky;
            // The sanctions array is sized to the Ispssnk row count, so every row takes one slot
            // even if its type code matches no branch.
            SankceType[] sankce = new SankceType[ds.Ispssnk.Rows.Count];
            // The index is reused from the qualification loop and must be reset here. Otherwise
            // the sanctions would be written from the qualification count onward and overrun the
            // array.
            iter = 0;

            foreach (GIsepDataSetDataSet.IspssnkRow rowIspssnk in ds.Ispssnk)
            {
                SankceType sankceZapis = new SankceType();
                // Each typ_snk code from 10 to 300, in steps of 10, selects one sanction type.
                // Every branch first sets AmnestieDatumSpecified to false and turns it true only
                // when dat_amnestie has a value. Any other code leaves Item null, yet the entry is
                // still added to the array.
                if (rowIspssnk.typ_snk == 10)//napomenuti
                {
                    SankceTypeNapomenuti napomenuti = new SankceTypeNapomenuti();
                    napomenuti.AmnestieDatumSpecified = false;
                    if (!rowIspssnk.dat_amnestie.IsNull)
                    {
                        napomenuti.AmnestieDatum = rowIspssnk.dat_amnestie;
                        napomenuti.AmnestieDatumSpecified = true;
                    }
                    sankceZapis.Item = napomenuti;
                     
                }
                else if (rowIspssnk.typ_snk == 20)//pokuta
                {
                    // A fine sends its amount from castka, with the currency fixed as "CZK".
                    SankceTypePokuta zapisSankce = new SankceTypePokuta();
                    zapisSankce.Castka = rowIspssnk.castka;
                    zapisSankce.Mena = "CZK";
                    sankceZapis.Item = zapisSankce;
                }
                else if (rowIspssnk.typ_snk == 30)//zakaz
                {
                    // An activity ban sends its kind, its unit count and the time-unit type mapped
                    // by getCasovyUdaj. The end date and the waived-enforcement date are sent only
                    // when present, each with its Specified flag.
                    SankceTypeZakazCinnosti zakaz = new SankceTypeZakazCinnosti();
                    zakaz.AmnestieDatumSpecified = false;
                    if (!rowIspssnk.dat_amnestie.IsNull)
                    {
                        zakaz.AmnestieDatum = rowIspssnk.dat_amnestie;
                        zakaz.AmnestieDatumSpecified = true;
                    }
                    zakaz.DruhZakazu = rowIspssnk.druh_zakazu;
                    zakaz.PocetJednotek =rowIspssnk.pocet_jednotek;
                    zakaz.TypCasovehoUdaje = isepBase.getCasovyUdaj(rowIspssnk.typ_udj);
                    if(!rowIspssnk.dat_ukonceni.IsNull)
                    {
                        zakaz.DatumUkonceni = rowIspssnk.dat_ukonceni;
                        zakaz.DatumUkonceniSpecified = true;
                    }
                    if(!rowIspssnk.dat_upusteno.IsNull)
                    {
                        zakaz.UpustenoOdVykonuDatum = rowIspssnk.dat_upusteno;
                        zakaz.UpustenoOdVykonuDatumSpecified = true;
                    }
                    sankceZapis.Item = zakaz;
                }
                else if (rowIspssnk.typ_snk == 40)//propadnuti věci; 
                {
                    SankceTypePropadnutiVeci propadnuti = new SankceTypePropadnutiVeci();
                    propadnuti.AmnestieDatumSpecified = false;
                    if (!rowIspssnk.dat_amnestie.IsNull)
                    {
                        propadnuti.AmnestieDatum = rowIspssnk.dat_amnestie;
                        propadnuti.AmnestieDatumSpecified = true;
                    }
                    sankceZapis.Item = propadnuti;
                }
                else if (rowIspssnk.typ_snk == 50)//zakaz pobytu
                {
                    // A residence ban has the same period fields as the activity ban, but sends
                    // the place (misto_zakazu) instead of the kind of ban.
                    SankceTypeZakazPobytu zakaz = new SankceTypeZakazPobytu();
                    zakaz.AmnestieDatumSpecified = false;
                    if (!rowIspssnk.dat_amnestie.IsNull)
                    {
                        zakaz.AmnestieDatum = rowIspssnk.dat_amnestie;
                        zakaz.AmnestieDatumSpecified = true;
                    }
                    if (!rowIspssnk.dat_ukonceni.IsNull)
                    {
                        zakaz.DatumUkonceni = rowIspssnk.dat_ukonceni;
                        zakaz.DatumUkonceniSpecified = true;
                    }
                    zakaz.MistoZakazu = rowIspssnk.misto_zakazu;
                    zakaz.PocetJednotek = rowIspssnk.pocet_jednotek;
                    zakaz.TypCasovehoUdaje = isepBase.getCasovyUdaj(rowIspssnk.typ_udj);

                    if (!rowIspssnk.dat_upusteno.IsNull)
                    {
                        zakaz.UpustenoOdVykonuDatum = rowIspssnk.dat_upusteno;
                        zakaz.UpustenoOdVykonuDatumSpecified = true;
                    }
                    sankceZapis.Item = zakaz;
                
                }
                else if (rowIspssnk.typ_snk == 60)//upusteni od ulozeni
                {
                    SankceTypeUpusteniOdUlozeni upusteni = new SankceTypeUpusteniOdUlozeni();
                    upusteni.AmnestieDatumSpecified = false;
                    if (!rowIspssnk.dat_amnestie.IsNull)
                    {
                        upusteni.AmnestieDatum = rowIspssnk.dat_amnestie;
                        upusteni.AmnestieDatumSpecified = true;
                    }
                    sankceZapis.Item = upusteni;
                }
                else if (rowIspssnk.typ_snk == 70)//omezujici opatreni
                {
                    // A restrictive measure sends units, time-unit type and description, but no
                    // end or waived date.
                    SankceTypeOmezujiciOpatreni omezujici = new SankceTypeOmezujiciOpatreni();
                    omezujici.AmnestieDatumSpecified = false;
                    if (!rowIspssnk.dat_amnestie.IsNull)
                    {
                        omezujici.AmnestieDatum = rowIspssnk.dat_amnestie;
                        omezujici.AmnestieDatumSpecified = true;
                    }
                    omezujici.PocetJednotek = rowIspssnk.pocet_jednotek;
                    omezujici.PopisOpatreni = rowIspssnk.omez_opatreni;
                    omezujici.TypCasovehoUdaje =  isepBase.getCasovyUdaj(rowIspssnk.typ_udj);
                    sankceZapis.Item = omezujici;
                }
                else if (rowIspssnk.typ_snk == 80)//zabrani veci; 
                {
                    SankceTypeZabraniVeci zabrani = new SankceTypeZabraniVeci();
                    zabrani.AmnestieDatumSpecified = false;
                    if (!rowIspssnk.dat_amnestie.IsNull)
                    {
                        zabrani.AmnestieDatum = rowIspssnk.dat_amnestie;
                        zabrani.AmnestieDatumSpecified = true;
                    }
                    sankceZapis.Item = zabrani;
                }
                else if (rowIspssnk.typ_snk == 90)//dutka
                {
                    SankceTypeDutka dutka = new SankceTypeDutka();
                    dutka.AmnestieDatumSpecified = false;
                    if (!rowIspssnk.dat_amnestie.IsNull)
                    {
                        dutka.AmnestieDatum = rowIspssnk.dat_amnestie;
                        dutka.AmnestieDatumSpecified = true;
                    }
                    sankceZapis.Item = dutka;
                }
                else if (rowIspssnk.typ_snk == 100)//zakaz nakupu alkoholu
                {
                    // A purchase ban adds only the unit count and time-unit type to the amnesty
                    // date.
                    SankceTypeZakazNakupu zakazNakupu = new SankceTypeZakazNakupu();
                    zakazNakupu.AmnestieDatumSpecified = false;
                    if (!rowIspssnk.dat_amnestie.IsNull)
                    {
                        zakazNakupu.AmnestieDatum = rowIspssnk.dat_amnestie;
                        zakazNakupu.AmnestieDatumSpecified = true;
                    }
                    zakazNakupu.PocetJednotek = rowIspssnk.pocet_jednotek;
                    zakazNakupu.TypCasovehoUdaje = isepBase.getCasovyUdaj(rowIspssnk.typ_udj);
                    sankceZapis.Item = zakazNakupu;
                }
                else if (rowIspssnk.typ_snk == 110)//umisteni do samovazby
                {
                    // Placement in isolation sends the unit count and time-unit type, and no end
                    // or waived date.
                    SankceTypeUmisteniSamovazba samovazba = new SankceTypeUmisteniSamovazba();
                    samovazba.AmnestieDatumSpecified = false;
                    if (!rowIspssnk.dat_amnestie.IsNull)
                    {
                        samovazba.AmnestieDatum = rowIspssnk.dat_amnestie;
                        samovazba.AmnestieDatumSpecified = true;
                    }
                    samovazba.PocetJednotek = rowIspssnk.pocet_jednotek;
                    samovazba.TypCasovehoUdaje = isepBase.getCasovyUdaj(rowIspssnk.typ_udj);
                    sankceZapis.Item = samovazba;
                }
                else if (rowIspssnk.typ_snk == 120)//snizeni kapesneho
                {
                    // This reduction carries the full period set (end date, units, time-unit type,
                    // waived date) and also an amount in the fixed currency "CZK".
                    SankceTypeSnizeniKapesneho snizeni = new SankceTypeSnizeniKapesneho();
                    snizeni.AmnestieDatumSpecified = false;
                    if (!rowIspssnk.dat_amnestie.IsNull)
                    {
                        snizeni.AmnestieDatum = rowIspssnk.dat_amnestie;
                        snizeni.AmnestieDatumSpecified = true;
                    }
                    if (!rowIspssnk.dat_ukonceni.IsNull)
                    {
                        snizeni.DatumUkonceni = rowIspssnk.dat_ukonceni;
                        snizeni.DatumUkonceniSpecified = true;
                    }
                    snizeni.PocetJednotek = rowIspssnk.pocet_jednotek;
                    snizeni.TypCasovehoUdaje = isepBase.getCasovyUdaj(rowIspssnk.typ_udj);
                    if (!rowIspssnk.dat_upusteno.IsNull)
                    {
                        snizeni.UpustenoOdVykonuDatum = rowIspssnk.dat_upusteno;
                        snizeni.UpustenoOdVykonuDatumSpecified = true;
                    }
                    snizeni.Castka = rowIspssnk.castka;
                    snizeni.Mena = "CZK";
                    sankceZapis.Item = snizeni;
                }
                else if (rowIspssnk.typ_snk == 130)//zakaz prijeti baliku
                {
                    SankceTypeZakazPrijetiBalicku balik = new SankceTypeZakazPrijetiBalicku();
                    balik.AmnestieDatumSpecified = false;
                    if (!rowIspssnk.dat_amnestie.IsNull)
                    {
                        balik.AmnestieDatum = rowIspssnk.dat_amnestie;
                        balik.AmnestieDatumSpecified = true;
                    }
                    sankceZapis.Item = balik;
                }
                else if (rowIspssnk.typ_snk == 140)//umisteni do uzavreneho oddeleni; 
                {
                    // Placement in a closed section sends an optional end date, units, time-unit
                    // type and an optional waived date, each optional date with its Specified
                    // flag.
                    SankceTypeUmisteniDoUzavrenehoOddeleni umisteni = new SankceTypeUmisteniDoUzavrenehoOddeleni();
                    umisteni.AmnestieDatumSpecified = false;
                    if (!rowIspssnk.dat_amnestie.IsNull)
                    {
                        umisteni.AmnestieDatum = rowIspssnk.dat_amnestie;
                        umisteni.AmnestieDatumSpecified = true;
                    }
                    if (!rowIspssnk.dat_ukonceni.IsNull)
                    {

                        umisteni.DatumUkonceni = rowIspssnk.dat_ukonceni;
                        umisteni.DatumUkonceniSpecified = true;
                    }
                    umisteni.PocetJednotek = rowIspssnk.pocet_jednotek;
                    umisteni.TypCasovehoUdaje = isepBase.getCasovyUdaj(rowIspssnk.typ_udj);
                    if (!rowIspssnk.dat_upusteno.IsNull)
                    {
                        umisteni.UpustenoOdVykonuDatum = rowIspssnk.dat_upusteno;
                        umisteni.UpustenoOdVykonuDatumSpecified = true;
                    }
                    sankceZapis.Item = umisteni;
                }
                else if (rowIspssnk.typ_snk == 150)//celodenni umisteni do uzavreneho oddeleni
                {
                    // Full-day placement uses exactly the same fields as the closed-section
                    // placement above.
                    SankceTypeCelodenniUmisteniDoUzavrenehoOddeleni celeUmisteni = new SankceTypeCelodenniUmisteniDoUzavrenehoOddeleni();
                    celeUmisteni.AmnestieDatumSpecified = false;
                    if (!rowIspssnk.dat_amnestie.IsNull)
                    {
                        celeUmisteni.AmnestieDatum = rowIspssnk.dat_amnestie;
                        celeUmisteni.AmnestieDatumSpecified = true;
                    }
                    if (!rowIspssnk.dat_ukonceni.IsNull)
                    {

                        celeUmisteni.DatumUkonceni = rowIspssnk.dat_ukonceni;
                        celeUmisteni.DatumUkonceniSpecified = true;
                    }
                    celeUmisteni.PocetJednotek = rowIspssnk.pocet_jednotek;
                    celeUmisteni.TypCasovehoUdaje = isepBase.getCasovyUdaj(rowIspssnk.typ_udj);
                    if (!rowIspssnk.dat_upusteno.IsNull)
                    {
                        celeUmisteni.UpustenoOdVykonuDatum = rowIspssnk.dat_upusteno;
                        celeUmisteni.UpustenoOdVykonuDatumSpecified = true;
                    }
                    sankceZapis.Item = celeUmisteni;
                }
                else if (rowIspssnk.typ_snk == 160)//odnetí výhod ze odměny
                {
                    SankceTypeOdnetiVyhodZOdmeny odnetiVyhod = new SankceTypeOdnetiVyhodZOdmeny();
                    odnetiVyhod.AmnestieDatumSpecified = false;
                    if (!rowIspssnk.dat_amnestie.IsNull)
                    {
                        odnetiVyhod.AmnestieDatum = rowIspssnk.dat_amnestie;
                        odnetiVyhod.AmnestieDatumSpecified = true;
                    }
                    sankceZapis.Item = odnetiVyhod;
                }
                else if (rowIspssnk.typ_snk == 170)//snižení tarifu
                {
                    // The tariff reduction uses the same fields as the pocket-money reduction,
                    // including the fixed "CZK" currency.
                    SankceTypeSnizeniTarifu snizeni = new SankceTypeSnizeniTarifu();
                    snizeni.AmnestieDatumSpecified = false;
                    if (!rowIspssnk.dat_amnestie.IsNull)
                    {
                        snizeni.AmnestieDatum = rowIspssnk.dat_amnestie;
                        snizeni.AmnestieDatumSpecified = true;
                    }
                    if (!rowIspssnk.dat_ukonceni.IsNull)
                    {

                        snizeni.DatumUkonceni = rowIspssnk.dat_ukonceni;
                        snizeni.DatumUkonceniSpecified = true;
                    }
                    snizeni.PocetJednotek = rowIspssnk.pocet_jednotek;
                    snizeni.TypCasovehoUdaje = isepBase.getCasovyUdaj(rowIspssnk.typ_udj);
                    if (!rowIspssnk.dat_upusteno.IsNull)
                    {
                        snizeni.UpustenoOdVykonuDatum = rowIspssnk.dat_upusteno;
                        snizeni.UpustenoOdVykonuDatumSpecified = true;
                    }
                    snizeni.Castka = rowIspssnk.castka;
                    snizeni.Mena = "CZK";
                    sankceZapis.Item = snizeni;
                }
                else if (rowIspssnk.typ_snk == 180)//odnetí medaile
                {
                    SankceTypeOdnetiMedaile medaile = new SankceTypeOdnetiMedaile();
                    medaile.AmnestieDatumSpecified = false;
                    if (!rowIspssnk.dat_amnestie.IsNull)
                    {
                        medaile.AmnestieDatum = rowIspssnk.dat_amnestie;
                        medaile.AmnestieDatumSpecified = true;
                    }
                    sankceZapis.Item = medaile;
                }
                else if (rowIspssnk.typ_snk == 190)//odnetí hodnosti
                {
                    SankceTypeOdnetiHodnosti hodnosti = new SankceTypeOdnetiHodnosti();
                    hodnosti.AmnestieDatumSpecified = false;
                    if (!rowIspssnk.dat_amnestie.IsNull)
                    {
                        hodnosti.AmnestieDatum = rowIspssnk.dat_amnestie;
                        hodnosti.AmnestieDatumSpecified = true;
                    }
                    sankceZapis.Item = hodnosti;
                }
                else if (rowIspssnk.typ_snk == 200)//verejna dutka
                {
                    SankceTypeVerejnaDutka verejnaDutka = new SankceTypeVerejnaDutka();
                    verejnaDutka.AmnestieDatumSpecified = false;
                    if (!rowIspssnk.dat_amnestie.IsNull)
                    {
                        verejnaDutka.AmnestieDatum = rowIspssnk.dat_amnestie;
                        verejnaDutka.AmnestieDatumSpecified = true;
                    }
                    sankceZapis.Item = verejnaDutka;
                }
                else if (rowIspssnk.typ_snk == 210)//odnetí osobních výhod
                {
                    SankceTypeOdnetiOsobniVyhody odnetiVyhod = new SankceTypeOdnetiOsobniVyhody();
                    odnetiVyhod.AmnestieDatumSpecified = false;
                    if (!rowIspssnk.dat_amnestie.IsNull)
                    {
                        odnetiVyhod.AmnestieDatum = rowIspssnk.dat_amnestie;
                        odnetiVyhod.AmnestieDatumSpecified = true;
                    }
                    sankceZapis.Item = odnetiVyhod;
                }
               
                else if (rowIspssnk.typ_snk == 220)//odnetí možností účasti
                {
                    SankceTypeOdnetiMoznostiUcasti odnetiUcasti = new SankceTypeOdnetiMoznostiUcasti();
                    odnetiUcasti.AmnestieDatumSpecified = false;
                    if (!rowIspssnk.dat_amnestie.IsNull)
                    {
                        odnetiUcasti.AmnestieDatum = rowIspssnk.dat_amnestie;
                        odnetiUcasti.AmnestieDatumSpecified = true;
                    }
                    sankceZapis.Item = odnetiUcasti;
                }
                else if (rowIspssnk.typ_snk == 230)//propadnuti nahradní hodnoty
                {
                    SankceTypePropadnutiNahradniHodnoty nahradni = new SankceTypePropadnutiNahradniHodnoty();
                    nahradni.AmnestieDatumSpecified = false;
                    if (!rowIspssnk.dat_amnestie.IsNull)
                    {
                        nahradni.AmnestieDatum = rowIspssnk.dat_amnestie;
                        nahradni.AmnestieDatumSpecified = true;
                    }
                    sankceZapis.Item = nahradni;
                }
                else if (rowIspssnk.typ_snk == 240)//zverejneni rozhodnuti
                {
                    // Publishing the decision sends an optional end date, units and time-unit
                    // type, but no waived date.
                    SankceTypeZverejneniRozhodnutiOPrestupku rozhodnuti = new SankceTypeZverejneniRozhodnutiOPrestupku();
                    rozhodnuti.AmnestieDatumSpecified = false;
                    if (!rowIspssnk.dat_amnestie.IsNull)
                    {
                        rozhodnuti.AmnestieDatum = rowIspssnk.dat_amnestie;
                        rozhodnuti.AmnestieDatumSpecified = true;
                    }
                    if (!rowIspssnk.dat_ukonceni.IsNull)
                    {

                        rozhodnuti.DatumUkonceni = rowIspssnk.dat_ukonceni;
                        rozhodnuti.DatumUkonceniSpecified = true;
                    }
                    rozhodnuti.PocetJednotek = rowIspssnk.pocet_jednotek;
                    rozhodnuti.TypCasovehoUdaje = isepBase.getCasovyUdaj(rowIspssnk.typ_udj);
                    sankceZapis.Item = rozhodnuti;
                }
                else if (rowIspssnk.typ_snk == 250)//upusteni o uloženi spravního trestu
                {
                    SankceTypeUpusteniOdUlozeniSpravnihoTrestu neulozeni = new SankceTypeUpusteniOdUlozeniSpravnihoTrestu();
                    neulozeni.AmnestieDatumSpecified = false;
                    if (!rowIspssnk.dat_amnestie.IsNull)
                    {
                        neulozeni.AmnestieDatum = rowIspssnk.dat_amnestie;
                        neulozeni.AmnestieDatumSpecified = true;
                    }
                    sankceZapis.Item = neulozeni;
                }
                else if (rowIspssnk.typ_snk == 260)//podmíněne upusteni od ulozeni spravního trestu
                {
                    // A conditional waiver sends units and time-unit type for its period, with no
                    // end date.
                    SankceTypePodmineneUpusteniOdUlozeniSpravnihoTrestu podUpusteni = new SankceTypePodmineneUpusteniOdUlozeniSpravnihoTrestu();
                    podUpusteni.AmnestieDatumSpecified = false;
                    if (!rowIspssnk.dat_amnestie.IsNull)
                    {
                        podUpusteni.AmnestieDatum = rowIspssnk.dat_amnestie;
                        podUpusteni.AmnestieDatumSpecified = true;
                    }
                    podUpusteni.PocetJednotek = rowIspssnk.pocet_jednotek;
                    podUpusteni.TypCasovehoUdaje = isepBase.getCasovyUdaj(rowIspssnk.typ_udj);
                    sankceZapis.Item = podUpusteni;
                }
                else if (rowIspssnk.typ_snk == 270)//zabraneni nahradní hondy
                {
                    SankceTypeZabraniNahradniHodnoty nahradni= new SankceTypeZabraniNahradniHodnoty();
                    nahradni.AmnestieDatumSpecified = false;
                    if (!rowIspssnk.dat_amnestie.IsNull)
                    {
                        nahradni.AmnestieDatum = rowIspssnk.dat_amnestie;
                        nahradni.AmnestieDatumSpecified = true;
                    }
                    sankceZapis.Item = nahradni;
                }
                else if (rowIspssnk.typ_snk == 280)//propadnuti zbrane nebo streliva
                {
                    SankceTypePropadnutiZbraneNeboStreliva zbrane = new SankceTypePropadnutiZbraneNeboStreliva();
                    zbrane.AmnestieDatumSpecified = false;
                    if (!rowIspssnk.dat_amnestie.IsNull)
                    {
                        zbrane.AmnestieDatum = rowIspssnk.dat_amnestie;
                        zbrane.AmnestieDatumSpecified = true;
                    }
                    sankceZapis.Item = zbrane;
                }
                else if (rowIspssnk.typ_snk == 290)//zabrani zbrane nebo streliva
                {
                    SankceTypeZabraniZbraneNeboStreliva zbrane = new SankceTypeZabraniZbraneNeboStreliva();
                    zbrane.AmnestieDatumSpecified = false;
                    if (!rowIspssnk.dat_amnestie.IsNull)
                    {
                        zbrane.AmnestieDatum = rowIspssnk.dat_amnestie;
                        zbrane.AmnestieDatumSpecified = true;
                    }
                    sankceZapis.Item = zbrane;
                }
                else if (rowIspssnk.typ_snk == 300)//zrusen vyrok o spravnim trestu bez zruseni vyroku o vine
                {
                    // The last recognised code. Any higher code, or a code that is not a multiple
                    // of 10, falls through with Item left null.
                    SankceTypeZrusenVyrokOSpravnimTrestuBezZruseniVyrokuOVine zruseni = new SankceTypeZrusenVyrokOSpravnimTrestuBezZruseniVyrokuOVine();
                    zruseni.AmnestieDatumSpecified = false;
                    if (!rowIspssnk.dat_amnestie.IsNull)
                    {
                        zruseni.AmnestieDatum = rowIspssnk.dat_amnestie;
                        zruseni.AmnestieDatumSpecified = true;
                    }
                    sankceZapis.Item = zruseni;
                }
                // Each row fills the next slot, so the array order follows the Ispssnk table
                // order.
                sankce[iter] = sankceZapis;
                iter = iter + 1;

            }
            // The filled sanctions list completes the request body. Person, recording part,
            // proceeding item and qualifications were set above.
            vstup.SeznamSankci = sankce;

            #endregion
             
            // Sends the request through the connection manager and returns the reply unchanged.
            // The entry points then decide whether to save it.
            return this.IsepZapisPrestupku(vstup);
        }

        #endregion

    }
}
