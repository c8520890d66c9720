/*
 * Declares a server class on GIsepBase, marked with GALServerGenerator470 rather than 482, whose
 * only member is an empty constructor.
 */
using Telvovio.General;
using Telvovio.General.GeneratedBy;
using Telvovio.Isep.Interface;
using Telvovio.General.ApplicationInterface;
using Telvovio.General.ApplicationServer;
using System.Xml.Serialization;

namespace Telvovio.Isep.Server
{
  public class GIsepZruseniPrestupkuDb : GIsepBase, IGIsepZruseniPrestupkuDb, IGObject, GALServerGenerator470
  {
    public GIsepZruseniPrestupkuDb()
    {
    }
  }
}
