namespace Telvovio.Isep.Server
{
    using Telvovio.General;
    using Telvovio.General.ApplicationServer;
    using Telvovio.General.Attributes;
    using Telvovio.General.GeneratedBy;
    using Telvovio.General.Service;
    using System;
    using System.Data;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using Telvovio.Isep.Interface;

    /// <summary>
    /// Load dat z adresáře
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "GeneratedCode")]
    public class GIspczav : GAppLogic, IGIspczav, GALServerGenerator482
    {
        public GIspczavDataSet.SeznamDataTable Trans_GetData(params GFilter<FilterIspczav>[] filters)
        {
            GIspczavDataSet.SeznamDataTable returnData = new GIspczavDataSet.SeznamDataTable();

            string sqlQuery = @"
                SELECT 
                    ispczav.typ_zav, 
                    ispczav.typ_zav_txt, 
                    ispczav.k_v,
                    ispczav.k_s,
                    ispczav.k_xml
                FROM 
                    vas.ispczav ispczav
            ";

            returnData = FillDataTableCached<GIspczavDataSet.SeznamDataTable>("ispczav", sqlQuery
               , null
                );

            returnData = ApplyClientFilter<FilterIspczav, GIspczavDataSet.SeznamDataTable>(returnData, filters);

            return returnData;
        }

        #region "GENERATED CODE"

        [DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("GALServerGenerator482", "482.2.0.0")]
        GIspczavDataSet.SeznamDataTable Telvovio.Isep.Interface.IGIspczav.GetData(GFilter<FilterIspczav>[] filters)
        {
            return GetData(filters, true);
        }

        [DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("GALServerGenerator482", "482.2.0.0")]
        public GIspczavDataSet.SeznamDataTable GetData(GFilter<FilterIspczav>[] filters, bool newTransaction = false)
        {
            try
            {
                if (newTransaction)
                {
                    ReinitServerContext();
                }
                return Trans_GetData(filters);
            }
            catch (GException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw GetUnexpectedException(ex);
            }
            finally
            {
                if (newTransaction)
                {
                    CondDbDisconnect();
                }
            }
        }

        #endregion //"GENERATED CODE"
    }
}
