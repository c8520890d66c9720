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
    public class GIspcduv : GAppLogic, IGIspcduv, GALServerGenerator470
    {
        public GIspcduvDataSet.SeznamDataTable Trans_GetData(params GFilter<FilterIspcduv>[] filters)
        {
            GIspcduvDataSet.SeznamDataTable returnData = new GIspcduvDataSet.SeznamDataTable();

            string sqlQuery = @"
                SELECT 
                    ispcduv.typ_duv, 
                    ispcduv.typ_duv_txt, 
                    ispcduv.k_v,
                    ispcduv.k_s,
                    ispcduv.k_xml
                FROM 
                    vas.ispcduv ispcduv
            ";

            returnData = FillDataTableCached<GIspcduvDataSet.SeznamDataTable>("ispcduv", sqlQuery
               , null
                );

            returnData = ApplyClientFilter<FilterIspcduv, GIspcduvDataSet.SeznamDataTable>(returnData, filters);

            return returnData;
        }

        #region "GENERATED CODE"

        [DebuggerNonUserCode]
        GIspcduvDataSet.SeznamDataTable Telvovio.Isep.Interface.IGIspcduv.GetData(params GFilter<FilterIspcduv>[] filters)
        {
            return GetData(filters, true);
        }

        [DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("GALServerGenerator470", "478.14.0.0")]
        public GIspcduvDataSet.SeznamDataTable GetData(GFilter<FilterIspcduv>[] filters, bool newTransaction = false)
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
