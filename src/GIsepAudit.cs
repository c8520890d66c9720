using System;
using System.CodeDom.Compiler;
using System.Data;
using System.Diagnostics;
using System.Linq;
using Telvovio.General;
using Telvovio.General.GeneratedBy;
using Telvovio.Isep.Interface;
using Telvovio.General.ApplicationInterface;
using Telvovio.General.ApplicationServer;

namespace Telvovio.Isep.Server
{
  public class GIsepAudit : GIsepDbAppLogic, IGObject, IGIsepAudit, GALServerGenerator482
  {
    public GIsepAudit()
    {
    }

    public void Trans_Commit_CreateIsepAuditRow(GString zpravaIsep, GDateTime casVytvReq, GString agenda, GString agendovaRole, GString ovm, GString uzivatel, GString duvodUcel, GInt16 typReq, GString ixsEsu, GString ixp, GString prestupekID, GInt16 duvodZmeny)
    {
      GInsertUpdateBuilder ins = new GInsertUpdateBuilder();
      ins.Add("zprava_isep", zpravaIsep);
      ins.Add("cas_vytv_req", casVytvReq);
      ins.Add("agenda", agenda);
      ins.Add("agendova_role", agendovaRole);
      ins.Add("ovm", ovm);
      ins.Add("uzivatel", uzivatel);
      ins.Add("duvod_ucel", duvodUcel);
      ins.Add("typ_req", typReq);
      ins.Add("ixs_esu", ixsEsu);
      if (ixp != null) // ptam se tímto způsobem kvůli detailnímu testování
      {
        ins.Add("ixp", ixp);
      }
      ins.AddDZ((GInt16)null);
      if (prestupekID != null) // ptam se tímto způsobem kvůli detailnímu testování
      {
        ins.Add("prestupek_id", prestupekID);
      }
      ins.Add("typ_duv", duvodZmeny);

      if (ServerContext.TestMinDbVersion(376, 6, 16, 378, 1, 3))
      {
        Database.SQL.Execute("INSERT INTO vas.ispsreq " + ins.Insert + " VALUES " + ins.Values, ins.InParams);
      }
    }

    public void Trans_Commit_UpdateIsepAuditRow(GString zpravaIsep, GString pozadavekUID, GDateTime casVytvRes, GString prestupekID, GInt16 typReq)
    {
      GInsertUpdateBuilder upd = new GInsertUpdateBuilder();
      upd.Add("pozadavek_uid", pozadavekUID);
      upd.Add("cas_vytv_res", casVytvRes);
      if (!prestupekID.IsNullOrEmpty) // ptam se tímto způsobem kvůli detailnímu testování
      {
        upd.Add("prestupek_id", prestupekID);
      }
      upd.AddDZ((GInt16)null);
      GWhereBuilder where = new GWhereBuilder();
      where.Add("zprava_isep", OperatorEnum.Eq, zpravaIsep);

      if (ServerContext.TestMinDbVersion(376, 6, 16, 378, 1, 3))
      {
        Database.SQL.Execute("UPDATE vas.ispsreq SET " + upd.UpdateSet + " WHERE " + where.Where, upd.InParams.Concat(where.InParams).ToArray());
      }
    }

    public GIsepDataSetDataSet Trans_DetailIspsreq(GString zpravaIsep)
    {
      GIsepDataSetDataSet ds = new GIsepDataSetDataSet();
      string query =
        "SELECT" +
        " ispsreq.zprava_isep, ispsreq.cas_vytv_req, ispsreq.agenda, ispsreq.agendova_role, ispsreq.ovm, ispsreq.uzivatel" +
        ", ispsreq.duvod_ucel, ispsreq.typ_req, ispsreq.pozadavek_uid, ispsreq.prestupek_id, ispsreq.evidencni_cislo" +
        ", ispsreq.cas_vytv_res, ispsreq.typ_duv, ispsreq.ixs_esu, ispsreq.ixp, ispsreq.aktivita, ispsreq.dat_zmena" +
        ", ispsreq.zmenu_prov" +
        " FROM vas.ispsreq ispsreq" +
        " WHERE ";
      GWhereBuilder where = new GWhereBuilder();
      where.Add("ispsreq.zprava_isep", OperatorEnum.Eq, zpravaIsep);

      FillDataTable(ds.Ispsreq, query, where);
      return ds;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("GALServerGenerator482", "482.2.0.0")]
    void IGIsepAudit.CreateIsepAuditRow(GString zpravaIsep, GDateTime casVytvReq, GString agenda, GString agendovaRole, GString ovm, GString uzivatel, GString duvodUcel, GInt16 typReq, GString ixsEsu, GString ixp, GString prestupekID, GInt16 duvodZmeny)
    {
      CreateIsepAuditRow(zpravaIsep, casVytvReq, agenda, agendovaRole, ovm, uzivatel, duvodUcel, typReq, ixsEsu, ixp, prestupekID, duvodZmeny, true);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("GALServerGenerator482", "482.2.0.0")]
    public void CreateIsepAuditRow(GString zpravaIsep, GDateTime casVytvReq, GString agenda, GString agendovaRole, GString ovm, GString uzivatel, GString duvodUcel, GInt16 typReq, GString ixsEsu, GString ixp, GString prestupekID, GInt16 duvodZmeny, bool newTransaction = false)
    {
      try
      {
        if (newTransaction)
        {
          ReinitServerContext();
        }
        Trans_Commit_CreateIsepAuditRow(zpravaIsep, casVytvReq, agenda, agendovaRole, ovm, uzivatel, duvodUcel, typReq, ixsEsu, ixp, prestupekID, duvodZmeny);
        if (newTransaction)
        {
          Commit();
        }
      }
      catch (GException)
      {
        if (newTransaction)
        {
          Rollback();
        }
        throw;
      }
      catch (Exception ex)
      {
        if (newTransaction)
        {
          Rollback();
        }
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

    [DebuggerNonUserCode]
    [GeneratedCode("GALServerGenerator482", "482.2.0.0")]
    void IGIsepAudit.UpdateIsepAuditRow(GString zpravaIsep, GString pozadavekUID, GDateTime casVytvRes, GString prestupekID, GInt16 typReq)
    {
      UpdateIsepAuditRow(zpravaIsep, pozadavekUID, casVytvRes, prestupekID, typReq, true);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("GALServerGenerator482", "482.2.0.0")]
    public void UpdateIsepAuditRow(GString zpravaIsep, GString pozadavekUID, GDateTime casVytvRes, GString prestupekID, GInt16 typReq, bool newTransaction = false)
    {
      try
      {
        if (newTransaction)
        {
          ReinitServerContext();
        }
        Trans_Commit_UpdateIsepAuditRow(zpravaIsep, pozadavekUID, casVytvRes, prestupekID, typReq);
        if (newTransaction)
        {
          Commit();
        }
      }
      catch (GException)
      {
        if (newTransaction)
        {
          Rollback();
        }
        throw;
      }
      catch (Exception ex)
      {
        if (newTransaction)
        {
          Rollback();
        }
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

    [DebuggerNonUserCode]
    [GeneratedCode("GALServerGenerator482", "482.2.0.0")]
    public GIsepDataSetDataSet DetailIspsreq(GString zpravaIsep, bool newTransaction = false)
    {
      try
      {
        if (newTransaction)
        {
          ReinitServerContext();
        }
        return Trans_DetailIspsreq(zpravaIsep);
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
  }
}
