/*
 * Wraps three operations of an offence-register SOAP service, each in a GIsepWsAppLogic subclass
 * whose ISEPSoapAction attribute names the operation and whose Isep* method passes a typed
 * request, plus this instance, to the connection manager's SendSOAPRequest. The OpisPrestupku
 * overloads identify the person in one of four ways: by AIFO, by an integer ico, by a foreign
 * legal entity's name and seat, or by name and birth data. Each overload updates the call-log info
 * through GetCallLogConfig and SetCallLogConfig before sending. A non-null reply is turned into a
 * GIsepDataSetDataSet by GIsepOpisPrestupkuDb.NaplnDataSet and saved with UlozDataSet, and a null
 * reply returns null. The AIFO path first stores an AIFO map in ISZR and sends the returned
 * stored-item id instead of the AIFO.
 */
using System;
using System.Xml.Serialization;
using Telvovio.General;
using Telvovio.General.ApplicationInterface;
using Telvovio.General.ApplicationServer;
using Telvovio.General.Helpers;
using Telvovio.Isep.Interface;
using Telvovio.Iszr.Interface;
using Telvovio.Iszr.Server;

using Telvovio.Isep.Server;

namespace Telvovio.Isep.Server
{
	[ISEPSoapActionAttribute("OpisPrestupku")]
	public class GIsepOpisPrestupku : GIsepWsAppLogic, IGIsepOpisPrestupku
	{
		public GIsepOpisPrestupku()
		{
		}

		#region IGIsepOpisPrestupkuBinding Members

		/// <summary>
		/// Every OpisPrestupku overload below ends in this call, after its call-log info has been
		/// stored on this instance with SetCallLogConfig.
		/// </summary>
		public OpisPrestupkuVystupType IsepOpisPrestupku(OpisPrestupkuVstupType parametry)
		{
			return GetConnectionManager().SendSOAPRequest<OpisPrestupkuVstupType, OpisPrestupkuVystupType>(parametry, this);
		}
		#endregion

		#region IGIsepOpisPrestupku Members

		/// <summary>
		/// Resolves the AIFO for ixsEsu through GIsepBase.VratAifo and then hands off to
		/// OpisPrestupkuAifo. ixsEsu is not forwarded, so the later call-log update there leaves
		/// IxsEsu as set here.
		/// </summary>
		public GIsepDataSetDataSet OpisPrestupku(GString ixsEsu, GString spZn, GString ixp, GBoolean vydejPdf)
		{
			// 2022.08.04 nově pro podzákoníkový opis předávat ve WS agendu
			var iszrConfig = new GISZRConfigurationFactory().CreateISZRGINISConfiguration();
			var isepConfig = GetConfig();

			if (isepConfig == null)
				isepConfig = new GISEPConfigurationFactory().CreateISEPGINISConfiguration();

			// The AIFO lookup runs under the same Agenda and AgendovaRole as the ISEP request, so
			// both are copied into the ISZR config before VratAifo is called.
			iszrConfig.ISZR_ZadostInfoIszr.Agenda = isepConfig.ISEP_PozadavekInfo.Agenda;
			iszrConfig.ISZR_ZadostInfoIszr.AgendovaRole = isepConfig.ISEP_PozadavekInfo.AgendovaRole;

			var isepBase = new GIsepBase();

			var aifo = isepBase.VratAifo(ixsEsu, iszrConfig.ISZR_ZadostInfoIszr.Ais, iszrConfig.ISZR_ZadostInfoIszr.Agenda);

			// Checks both a C# null and the GString.Null value and throws
			// GNonFatalException(25600014, 25600016) if either holds, before anything is logged or
			// sent.
			if (aifo == null || aifo == GString.Null)
				throw new GNonFatalException(25600014, 25600016);

			// 2022.01.10 nově ukládat výstup WS
			var isepCallLogConfig = GetCallLogConfig();

			if (isepCallLogConfig == null)
				isepCallLogConfig = new ISEPCallLogInformation();

			// IxsEsu is stored even when empty, while Ixp is stored only when it has a value.
			isepCallLogConfig.IxsEsu = ixsEsu;

			if (ixp != null && !ixp.IsNullOrEmpty)
				isepCallLogConfig.Ixp = ixp;

			SetCallLogConfig(isepCallLogConfig);

			return OpisPrestupkuAifo(aifo, spZn, ixp, vydejPdf);
        }

		/// <summary>
		/// Sends the ico as the person item (cast to int), with Blokace false and the file mark and
		/// PDF flag taken from the arguments.
		/// </summary>
		public GIsepDataSetDataSet OpisPrestupku(GString ixsEsu, GInt32 ico, GString spZn, GString ixp, GBoolean vydejPdf)
		{
			var isepConfig = GetConfig();

			if (isepConfig == null)
				isepConfig = new GISEPConfigurationFactory().CreateISEPGINISConfiguration();
			var sessionInfo = ServerContext.GetSessionInfo();

			// A session whose LicAdr is "DEMO" overwrites OVM, Agenda and AgendovaRole on the
			// config object with fixed values.
			if (sessionInfo.LicAdr == "DEMO")
			{
				isepConfig.ISEP_PozadavekInfo.OVM = "00271632";
				isepConfig.ISEP_PozadavekInfo.Agenda = "A3787";
				isepConfig.ISEP_PozadavekInfo.AgendovaRole = "CR43942";
			}

			var param = new OpisPrestupkuVstupType()
				{
					Osoba = new OsobaISEPType()
						{Item = (int) ico},
					Blokace = false,
					SpisovaZnacka = spZn.ToString(),
					VydejPDF = vydejPdf.BaseValue
				};

			// 2022.01.10 nově ukládat výstup WS
			var isepCallLogConfig = GetCallLogConfig();

			if (isepCallLogConfig == null)
				isepCallLogConfig = new ISEPCallLogInformation();

			// Ixp and IxsEsu are set only when non-empty; otherwise they keep whatever
			// GetCallLogConfig returned.
			if (ixp != null && !ixp.IsNullOrEmpty)
				isepCallLogConfig.Ixp = ixp;

			if (ixsEsu != null && !ixsEsu.IsNullOrEmpty)
				isepCallLogConfig.IxsEsu = ixsEsu;

			SetCallLogConfig(isepCallLogConfig);

			var result = IsepOpisPrestupku(param);

			GIsepDataSetDataSet ds = null;

            if (result != null)
			{
				var db = new GIsepOpisPrestupkuDb();
				// No AIFO belongs to this request, so null is passed where OpisPrestupkuAifo
				// passes the AIFO.
				ds = db.NaplnDataSet(result, null);
				db.UlozDataSet(ds, null, true);
			}

			return ds;
		}

		/// <summary>
		/// Builds a foreign legal-entity person from a name and a seat made of town, house number,
		/// ZIP and state code, then follows the same log, send and save steps as the ico overload.
		/// </summary>
		public GIsepDataSetDataSet OpisPrestupku(GString ixsEsu, GString nazev, GString obec, GString ulice, GString cp, GString zip,
			GInt32 statKod, GString spZn, GString ixp, GBoolean vydejPdf)
		{
			var isepConfig = GetConfig();

			if (isepConfig == null)
				isepConfig = new GISEPConfigurationFactory().CreateISEPGINISConfiguration();
			var sessionInfo = ServerContext.GetSessionInfo();

			if (sessionInfo.LicAdr == "DEMO")
			{
				isepConfig.ISEP_PozadavekInfo.OVM = "00271632";
				isepConfig.ISEP_PozadavekInfo.Agenda = "A3787";
				isepConfig.ISEP_PozadavekInfo.AgendovaRole = "CR43942";
			}

			var sidlo = new SidloOsobyType()
				{
					SidloObec = obec,
					SidloCisloPopisne = cp,
					SidloZIP = zip,
					SidloStatKod = statKod
				};

			// The street is set only when it has a value; otherwise SidloUlice stays unset in the
			// request.
			if (!ulice.IsNullOrEmpty)
				sidlo.SidloUlice = ulice;

			var param = new OpisPrestupkuVstupType()
				{
					Osoba = new OsobaISEPType()
						{
							Item = new OsobaISEPTypePravnickaOsobaCizi()
								{
									NazevOsoby = nazev,
									SidloOsoby = sidlo
								}
						},
					Blokace = false,
					SpisovaZnacka = spZn.ToString(),
					VydejPDF = vydejPdf.BaseValue
				};

			var isepCallLogConfig = GetCallLogConfig();

			if (isepCallLogConfig == null)
				isepCallLogConfig = new ISEPCallLogInformation();

			if (ixp != null && !ixp.IsNullOrEmpty)
				isepCallLogConfig.Ixp = ixp;

			if (ixsEsu != null && !ixsEsu.IsNullOrEmpty)
				isepCallLogConfig.IxsEsu = ixsEsu;

			SetCallLogConfig(isepCallLogConfig);

			var result = IsepOpisPrestupku(param);

			GIsepDataSetDataSet ds = null;

			if (result != null)
			{
				var db = new GIsepOpisPrestupkuDb();
				ds = db.NaplnDataSet(result, null);
				db.UlozDataSet(ds, null, true);
			}

			return ds;
		}
		
		/// <summary>
		/// 2022-03-02 nově přepis celého subpogramu
		/// - nejdřív uložit mapu AIFO v ISZR
		/// - teprve pak volat opis přestupku s identifikátorem získané uložky
		/// </summary>
		public GIsepDataSetDataSet OpisPrestupkuAifo(GString aifo, GString spZn, GString ixp, GBoolean vydejPdf, GString ixsEsu = null)
		{
			// Besides Agenda and AgendovaRole, DuvodUcel is also copied, and the config is handed
			// to the ISZR client through SetConfig before its call.
			var iszrConfig = new GISZRConfigurationFactory().CreateISZRGINISConfiguration();
			var iszrUloz = new GIszrUlozMapaAifo();
			var isepConfig = GetConfig();
			if (isepConfig == null)
				isepConfig = new GISEPConfigurationFactory().CreateISEPGINISConfiguration();

			iszrConfig.ISZR_ZadostInfoIszr.Agenda = isepConfig.ISEP_PozadavekInfo.Agenda;
			iszrConfig.ISZR_ZadostInfoIszr.AgendovaRole = isepConfig.ISEP_PozadavekInfo.AgendovaRole;
			iszrConfig.ISZR_ZadostInfoIszr.DuvodUcel = isepConfig.ISEP_PozadavekInfo.DuvodUcel;
			
			iszrUloz.SetConfig(iszrConfig);

            // The same null check as in the ixsEsu overload, but with the pair 25600023, 25600016.
            if (aifo == null || aifo == GString.Null)
				throw new GNonFatalException(25600023, 25600016);

			// Sends a one-entry map: local AIFO 1 paired with the global AIFO decoded from Base64.
			// Text that is not valid Base64 makes Convert.FromBase64String throw FormatException.
			var vstup = new IszrUlozMapaAifoType()
			{
				MapaAifo = new MapaAifoType()
				{
					Items = new[]
					{
						new PrevodAifoType()
						{
							LokalniAifo = new LokalniAifoType()
							{
								Value = 1
							},
							GlobalniAifo = System.Convert.FromBase64String(aifo)
						}
					},
					nacistData = true,
					nacistDataSpecified = true
				}
			};

			// A single recipient with Agenda "A483" and Ais 7209.
			var prijemci = new PrijemceType[]
			{
				new PrijemceType()
				{
					Agenda = "A483",
					Ais = 7209,
					AisSpecified = true
				}
			};

            // Asks to keep the stored item for the string "1" in DobaUlozeniDnu, for the
            // recipients above.
            vstup.Zadost = new IszrUlozMapaAifoTypeZadost()
            {
                IszrUlozMapaAifoData = new IszrUlozMapaAifoDataType()
                {
                    DobaUlozeniDnu = "1",
                    SeznamPrijemcu = prijemci
                }
            };

			var iszrResult = iszrUloz.IszrUlozMapaAifo(vstup);
			GString aifoZaznam = GString.Null;
			
			// When the map store does not return OK or has no response body, aifoZaznam stays
			// GString.Null and the extract is not asked for.
			if (iszrResult.OdpovedInfo.Status.VysledekKod == VysledekKodType.OK && iszrResult.IszrOdpoved != null && iszrResult.IszrOdpoved.IszrUlozMapaAifoDataResponse != null)
				aifoZaznam = iszrResult.IszrOdpoved.IszrUlozMapaAifoDataResponse.Ulozka.UlozkaId;
			// A failed store throws the same error pair as a missing AIFO, so callers cannot tell
			// the two apart by code.
			if (aifoZaznam == GString.Null)
				throw new GNonFatalException(25600023, 25600016);

			var sessionInfo = ServerContext.GetSessionInfo();

			if (sessionInfo.LicAdr == "DEMO")
			{
				isepConfig.ISEP_PozadavekInfo.OVM = "00271632";
				isepConfig.ISEP_PozadavekInfo.Agenda = "A3787";
				isepConfig.ISEP_PozadavekInfo.AgendovaRole = "CR43942";
			}

			// The person item is the stored-item id returned by ISZR, not the AIFO itself.
			var param = new OpisPrestupkuVstupType()
			{
				Osoba = new OsobaISEPType()
				    {Item = aifoZaznam.ToString()},
				Blokace = false,
				SpisovaZnacka = spZn.ToString(),
				VydejPDF = vydejPdf.BaseValue
			};

			// 2022.01.10 nově ukládat výstup WS
			var isepCallLogConfig = GetCallLogConfig();

			if (isepCallLogConfig == null)
				isepCallLogConfig = new ISEPCallLogInformation();

			if (ixp != null && !ixp.IsNullOrEmpty)
				isepCallLogConfig.Ixp = ixp;

			if (ixsEsu != null && !ixsEsu.IsNullOrEmpty)
				isepCallLogConfig.IxsEsu = ixsEsu;

			SetCallLogConfig(isepCallLogConfig);

			var result = IsepOpisPrestupku(param);

			GIsepDataSetDataSet ds = null;

			if (result != null)
			{
				var db = new GIsepOpisPrestupkuDb();
				// Only this path passes the AIFO into NaplnDataSet; the other overloads pass null
				// or GString.Null.
				ds = db.NaplnDataSet(result, aifo);
				db.UlozDataSet(ds, null, true);
			}

			return ds;
		}

		/// <summary>
		/// Always sends the world birthplace shape (MistoNarozeniTypeMistoNarozeniSvet), whatever
		/// statNarKod is. No ixsEsu is taken, so IxsEsu in the call log is left as found.
		/// </summary>
		[Obsolete("Použít přetížení s okresem a místem narození, kvůli zápisu cizince narozeného v ČR.")]
		public GIsepDataSetDataSet OpisPrestupkuCizinec(GString jmeno, GString prijmeni, GDateTime datNarozeni,
			GInt32 statKod, GString statTxt, GString mistoNarTxt, GInt32 statNarKod, GString statNarTxt, GString spZn, GString ixp, GBoolean vydejPdf)
		{
			var isepConfig = GetConfig();
			if (isepConfig == null)
				isepConfig = new GISEPConfigurationFactory().CreateISEPGINISConfiguration();

			var sessionInfo = ServerContext.GetSessionInfo();

			if (sessionInfo.LicAdr == "DEMO")
			{
				isepConfig.ISEP_PozadavekInfo.OVM = "00271632";
				isepConfig.ISEP_PozadavekInfo.Agenda = "A3787";
				isepConfig.ISEP_PozadavekInfo.AgendovaRole = "CR43942";
			}

			var param = new OpisPrestupkuVstupType()
			{
				Osoba = new OsobaISEPType()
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
				},
				Blokace = false,
				SpisovaZnacka = spZn.ToString(),
				VydejPDF = vydejPdf.BaseValue
			};

			// 2022.01.10 nově ukládat výstup WS
			var isepCallLogConfig = GetCallLogConfig();

			if (isepCallLogConfig == null)
				isepCallLogConfig = new ISEPCallLogInformation();

			if (ixp != null && !ixp.IsNullOrEmpty)
				isepCallLogConfig.Ixp = ixp;

			SetCallLogConfig(isepCallLogConfig);

			var result = IsepOpisPrestupku(param);

			GIsepDataSetDataSet ds = null;

			if (result != null)
			{
				var db = new GIsepOpisPrestupkuDb();
				// Passes GString.Null where the ico and legal-entity overloads pass null.
				ds = db.NaplnDataSet(result, GString.Null);
				db.UlozDataSet(ds, null, true);
			}

			return ds;
		}
		
		/// <summary>
		/// Like the obsolete overload, but it also takes district and place codes so that the
		/// birthplace shape can be chosen from statNarKod.
		/// </summary>
		public GIsepDataSetDataSet OpisPrestupkuCizinec(GString jmeno, GString prijmeni, GDateTime datNarozeni,
			GInt32 statKod, GString statTxt, GString mistoNarTxt, GInt32 statNarKod, GString statNarTxt,
			GInt32 okresNarKod, GString okresNarTxt, GInt32 mistoNarKod, GString spZn, GString ixp, GBoolean vydejPdf)
		{
			var isepConfig = GetConfig();
			if (isepConfig == null)
				isepConfig = new GISEPConfigurationFactory().CreateISEPGINISConfiguration();

			var sessionInfo = ServerContext.GetSessionInfo();

			if (sessionInfo.LicAdr == "DEMO")
			{
				isepConfig.ISEP_PozadavekInfo.OVM = "00271632";
				isepConfig.ISEP_PozadavekInfo.Agenda = "A3787";
				isepConfig.ISEP_PozadavekInfo.AgendovaRole = "CR43942";
			}

			var mistoNarozeni = new MistoNarozeniType();

			// A birth-state code of 203 selects MistoNarozeniTypeMistoNarozeniCR with district
			// text and code, place code and place text. Any other code selects the world shape,
			// and okresNarKod, okresNarTxt and mistoNarKod are then ignored.
			if (statNarKod.BaseValue == 203)
				mistoNarozeni.Item = new MistoNarozeniTypeMistoNarozeniCR() { OkresTxt = okresNarTxt, OkresKod = okresNarKod, MistoKod = mistoNarKod, MistoTxt = mistoNarTxt };
			else
				mistoNarozeni.Item = new MistoNarozeniTypeMistoNarozeniSvet() { MistoTxt = mistoNarTxt, StatKod = statNarKod, StatTxt = statNarTxt };

			var param = new OpisPrestupkuVstupType()
			{
			    Osoba = new OsobaISEPType()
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
			    },
			    Blokace = false,
			    SpisovaZnacka = spZn.ToString(),
			    VydejPDF = vydejPdf.BaseValue
			};

			// 2022.01.10 nově ukládat výstup WS
			var isepCallLogConfig = GetCallLogConfig();

			if (isepCallLogConfig == null)
				isepCallLogConfig = new ISEPCallLogInformation();

			if (ixp != null && !ixp.IsNullOrEmpty)
				isepCallLogConfig.Ixp = ixp;

			SetCallLogConfig(isepCallLogConfig);

			var result = IsepOpisPrestupku(param);

			GIsepDataSetDataSet ds = null;

			if (result != null)
			{
				var db = new GIsepOpisPrestupkuDb();
				ds = db.NaplnDataSet(result, GString.Null);
				db.UlozDataSet(ds, null, true);
			}

			return ds;
		}

		#endregion
	}

	/// <summary>
	/// Exposes only the raw send; callers build ZmenaStavuBlokaceVstupType themselves.
	/// </summary>
	[ISEPSoapActionAttribute("ZmenaStavuBlokace")]
	public class GIsepZmenaStavuBlokace : GIsepWsAppLogic, IGIsepZmenaStavuBlokace
	{
		public GIsepZmenaStavuBlokace()
		{
		}

		public ZmenaStavuBlokaceVystupType IsepZmenaStavuBlokace(ZmenaStavuBlokaceVstupType parametry)
		{
			return GetConnectionManager().SendSOAPRequest<ZmenaStavuBlokaceVstupType, ZmenaStavuBlokaceVystupType>(parametry, this);
		}
	}

	[ISEPSoapActionAttribute("ZruseniPrestupku")]
	public class GIsepZruseniPrestupku : GIsepWsAppLogic, IGIsepZruseniPrestupku
	{
		public GIsepZruseniPrestupku()
		{
		}

		public ZruseniPrestupkuVystupType IsepZruseniPrestupku(ZruseniPrestupkuVstupType parametry)
		{
			return GetConnectionManager().SendSOAPRequest<ZruseniPrestupkuVstupType, ZruseniPrestupkuVystupType>(parametry, this);
		}

		/// <summary>
		/// Sends a cancellation for prestupekID with duvodVyrazeni as DuvodZruseni, and returns the
		/// ZpravaID from the reply's OdpovedInfo.
		/// </summary>
		public GString ZruseniPrestupku(GString ixsEsu, GString ixp, GString prestupekID, DuvodVyrazeniType duvodVyrazeni)
		{
			var isepConfig = GetConfig();
			if (isepConfig == null)
				isepConfig = new GISEPConfigurationFactory().CreateISEPGINISConfiguration();
			var sessionInfo = ServerContext.GetSessionInfo();

			if (sessionInfo.LicAdr == "DEMO")
			{
				// The DEMO override here sets AgendovaRole to CR43941, not the CR43942 used by the
				// extract methods.
				isepConfig.ISEP_PozadavekInfo.OVM = "00271632";
				isepConfig.ISEP_PozadavekInfo.Agenda = "A3787";
				isepConfig.ISEP_PozadavekInfo.AgendovaRole = "CR43941";
			}

			var isepCallLogConfig = GetCallLogConfig();

			if (isepCallLogConfig == null)
				isepCallLogConfig = new ISEPCallLogInformation();

			// Unlike the extract methods, IxsEsu and Ixp are assigned as given, even when null or
			// empty.
			isepCallLogConfig.IxsEsu = ixsEsu;
			isepCallLogConfig.Ixp = ixp;

			SetCallLogConfig(isepCallLogConfig);

			var param = new ZruseniPrestupkuVstupType();

			param.PrestupekID = prestupekID;

			param.DuvodZruseni = duvodVyrazeni;

			return IsepZruseniPrestupku(param).OdpovedInfo.ZpravaID;
		}
	}
}
