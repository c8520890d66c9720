/*
 * Declares a server class that adds nothing of its own beyond an empty constructor, so its
 * behaviour comes from GIsepBase.
 */
using Telvovio.General;
using Telvovio.General.GeneratedBy;
using Telvovio.Isep.Interface;
using Telvovio.General.ApplicationInterface;
using Telvovio.General.ApplicationServer;
using System.Xml.Serialization;
using Telvovio.Iszr.Server;
using Telvovio.Support.Database;
namespace Telvovio.Isep.Server
{
  public class GIsepZapisPrestupkuDb : GIsepBase, IGIsepOpisPrestupkuDb, IGObject, GALServerGenerator482
  {
    public GIsepZapisPrestupkuDb()
    {
    }
  }
}
