/*
 * Declares another server class on GIsepBase whose only member is an empty public constructor,
 * leaving all behaviour to the base.
 */
using Telvovio.General;
using Telvovio.General.GeneratedBy;
using Telvovio.Isep.Interface;
using Telvovio.General.ApplicationInterface;
using Telvovio.General.ApplicationServer;
using System.Xml.Serialization;

namespace Telvovio.Isep.Server
{
  public class GIsepZmenaPrestupkuDb : GIsepBase, IGIsepOpisPrestupkuDb, IGObject, GALServerGenerator482
  {
    public GIsepZmenaPrestupkuDb()
    {
    }
  }
}
