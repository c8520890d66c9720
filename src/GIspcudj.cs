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
    public class GIspcudj : GAppLogic, IGIspcudj, GALServerGenerator482
    {
        public GIspcudjDataSet.SeznamDataTable Trans_GetData(params GFilter<FilterIspcudj>[] filters)
        {
            GIspcudjDataSet.SeznamDataTable returnData = new GIspcudjDataSet.SeznamDataTable();

            string sqlQuery = @"
                SELECT 
                    ispcudj.typ_udj, 
                    ispcudj.typ_udj_txt, 
                    ispcudj.k_v,
                    ispcudj.k_s,
                    ispcudj.k_xml
                FROM 
                    vas.ispcudj ispcudj
            ";
            
            returnData = FillDataTableCached<GIspcudjDataSet.SeznamDataTable>("ispcudj", sqlQuery
               , null
                );
            
            returnData = ApplyClientFilter<FilterIspcudj, GIspcudjDataSet.SeznamDataTable>(returnData, filters);

            return returnData;
        }

        #region "GENERATED CODE"

        [DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("GALServerGenerator482", "482.2.0.0")]
        GIspcudjDataSet.SeznamDataTable Telvovio.Isep.Interface.IGIspcudj.GetData(GFilter<FilterIspcudj>[] filters)
        {
            return GetData(filters, true);
        }

        [DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("GALServerGenerator482", "482.2.0.0")]
        public GIspcudjDataSet.SeznamDataTable GetData(GFilter<FilterIspcudj>[] filters, bool newTransaction = false)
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
