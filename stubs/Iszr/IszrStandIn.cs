// Stand-in for the population-register connector (ISZR): its configuration and the storage of
// identifier maps. A map is kept as a storage item, a file in the folder named by the database
// parameter gin_iszr_ulozky (by default iszr-ulozky in the system's temp folder); the register
// stand-in reads the same folder.
using System;
using System.IO;
using System.Linq;
using Telvovio.General.ApplicationServer;
using Telvovio.Iszr.Interface;

namespace Telvovio.Iszr.Interface
{
    public class ISZRConfiguration
    {
        public ZadostInfoIszrType ISZR_ZadostInfoIszr { get; set; }
    }

    public class ZadostInfoIszrType
    {
        public int Ais { get; set; }
        public string Agenda { get; set; }
        public string AgendovaRole { get; set; }
        public string DuvodUcel { get; set; }
    }

    public class IszrUlozMapaAifoType
    {
        public MapaAifoType MapaAifo { get; set; }
        public IszrUlozMapaAifoTypeZadost Zadost { get; set; }
    }

    public class MapaAifoType
    {
        public PrevodAifoType[] Items { get; set; }
        public bool nacistData { get; set; }
        public bool nacistDataSpecified { get; set; }
    }

    public class PrevodAifoType
    {
        public LokalniAifoType LokalniAifo { get; set; }
        public byte[] GlobalniAifo { get; set; }
    }

    public class LokalniAifoType
    {
        public int Value { get; set; }
    }

    public class IszrUlozMapaAifoTypeZadost
    {
        public IszrUlozMapaAifoDataType IszrUlozMapaAifoData { get; set; }
    }

    public class IszrUlozMapaAifoDataType
    {
        public string DobaUlozeniDnu { get; set; }
        public PrijemceType[] SeznamPrijemcu { get; set; }
    }

    public class PrijemceType
    {
        public string Agenda { get; set; }
        public int Ais { get; set; }
        public bool AisSpecified { get; set; }
    }

    public enum VysledekKodType
    {
        OK,
        CHYBA
    }

    public class IszrUlozMapaAifoResponseType
    {
        public IszrOdpovedInfoType OdpovedInfo { get; set; }
        public IszrUlozMapaAifoResponseTypeIszrOdpoved IszrOdpoved { get; set; }
    }

    public class IszrOdpovedInfoType
    {
        public IszrStatusType Status { get; set; }
    }

    public class IszrStatusType
    {
        public VysledekKodType VysledekKod { get; set; }
    }

    public class IszrUlozMapaAifoResponseTypeIszrOdpoved
    {
        public IszrUlozMapaAifoDataResponseType IszrUlozMapaAifoDataResponse { get; set; }
    }

    public class IszrUlozMapaAifoDataResponseType
    {
        public UlozkaType Ulozka { get; set; }
    }

    public class UlozkaType
    {
        public string UlozkaId { get; set; }
    }
}

namespace Telvovio.Iszr.Server
{
    public class GISZRConfigurationFactory : GAppLogic
    {
        public ISZRConfiguration CreateISZRGINISConfiguration()
        {
            GConfiguration config = ServerContext.GetConfiguration();
            return new ISZRConfiguration()
            {
                ISZR_ZadostInfoIszr = new ZadostInfoIszrType()
                {
                    Ais = Int32.Parse(config.GetDatabaseParameter("gin_iszr_ais", "0"))
                }
            };
        }
    }

    public class GIszrUlozMapaAifo : GAppLogic
    {
        public void SetConfig(ISZRConfiguration config)
        {
        }

        /// <summary>
        /// Stores the map as a new storage item (one "local=Base64 global" line per pair) and
        /// answers with its id; a map without any global identifier gets an error status.
        /// </summary>
        public IszrUlozMapaAifoResponseType IszrUlozMapaAifo(IszrUlozMapaAifoType request)
        {
            PrevodAifoType[] items = request.MapaAifo?.Items ?? new PrevodAifoType[0];
            if (items.Length == 0 || items.Any(i => i.GlobalniAifo == null || i.GlobalniAifo.Length == 0))
            {
                return new IszrUlozMapaAifoResponseType()
                {
                    OdpovedInfo = new IszrOdpovedInfoType() { Status = new IszrStatusType() { VysledekKod = VysledekKodType.CHYBA } }
                };
            }

            String folder = ServerContext.GetConfiguration().GetDatabaseParameter("gin_iszr_ulozky", Path.Combine(Path.GetTempPath(), "iszr-ulozky"));
            Directory.CreateDirectory(folder);
            String ulozkaId = Guid.NewGuid().ToString("N");
            File.WriteAllLines(Path.Combine(folder, ulozkaId), items.Select(i => i.LokalniAifo.Value + "=" + Convert.ToBase64String(i.GlobalniAifo)));

            return new IszrUlozMapaAifoResponseType()
            {
                OdpovedInfo = new IszrOdpovedInfoType() { Status = new IszrStatusType() { VysledekKod = VysledekKodType.OK } },
                IszrOdpoved = new IszrUlozMapaAifoResponseTypeIszrOdpoved()
                {
                    IszrUlozMapaAifoDataResponse = new IszrUlozMapaAifoDataResponseType() { Ulozka = new UlozkaType() { UlozkaId = ulozkaId } }
                }
            };
        }
    }
}
