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
    public class GIspcsnk : GAppLogic, IGIspcsnk, GALServerGenerator482
    {
        public GIspcsnkDataSet.SeznamDataTable Trans_GetData(params GFilter<FilterIspcsnk>[] filters)
        {
            GIspcsnkDataSet.SeznamDataTable returnData = new GIspcsnkDataSet.SeznamDataTable();

            string sqlQuery = @"
                SELECT 
                    ispcsnk.typ_snk, 
                    ispcsnk.typ_snk_txt, 
                    ispcsnk.k_v,
                    ispcsnk.k_s,
                    ispcsnk.k_xml
                FROM 
                    vas.ispcsnk ispcsnk
            ";

            returnData = FillDataTableCached<GIspcsnkDataSet.SeznamDataTable>("ispcsnk", sqlQuery
               , null
                );

            returnData = ApplyClientFilter<FilterIspcsnk, GIspcsnkDataSet.SeznamDataTable>(returnData, filters);

            return returnData;
        }

        #region "GENERATED CODE"

        [DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("GALServerGenerator482", "482.2.0.0")]
        GIspcsnkDataSet.SeznamDataTable Telvovio.Isep.Interface.IGIspcsnk.GetData(GFilter<FilterIspcsnk>[] filters)
        {
            return GetData(filters, true);
        }

        [DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("GALServerGenerator482", "482.2.0.0")]
        public GIspcsnkDataSet.SeznamDataTable GetData(GFilter<FilterIspcsnk>[] filters, bool newTransaction = false)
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
