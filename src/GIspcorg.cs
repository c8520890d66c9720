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
    public class GIspcorg : GAppLogic, IGIspcorg, GALServerGenerator482
    {
        public GIspcorgDataSet.SeznamDataTable Trans_GetData(params GFilter<FilterIspcorg>[] filters)
        {
            GIspcorgDataSet.SeznamDataTable returnData = new GIspcorgDataSet.SeznamDataTable();

            string sqlQuery = @"
                SELECT 
                    ispcorg.typ_org_isep, 
                    ispcorg.typ_org_isep_txt, 
                    ispcorg.k_v,
                    ispcorg.k_s,
                    ispcorg.k_xml
                FROM 
                    vas.ispcorg ispcorg
            ";
            
            returnData = FillDataTableCached<GIspcorgDataSet.SeznamDataTable>("ispcorg", sqlQuery
               , null
                );
            
            returnData = ApplyClientFilter<FilterIspcorg, GIspcorgDataSet.SeznamDataTable>(returnData, filters);

            return returnData;
        }

        #region "GENERATED CODE"

        [DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("GALServerGenerator482", "482.2.0.0")]
        GIspcorgDataSet.SeznamDataTable Telvovio.Isep.Interface.IGIspcorg.GetData(GFilter<FilterIspcorg>[] filters)
        {
            return GetData(filters, true);
        }

        [DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("GALServerGenerator482", "482.2.0.0")]
        public GIspcorgDataSet.SeznamDataTable GetData(GFilter<FilterIspcorg>[] filters, bool newTransaction = false)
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
