/*
 * ISEP app-logic subclass that inherits everything from GIsepAppLogic and declares no members of
 * its own.
 */
using Telvovio.General;
using Telvovio.Iszr.Interface;
using Telvovio.General.ApplicationServer;
using Telvovio.General.ApplicationInterface;

namespace Telvovio.Isep.Server
{
    public class GIsepDbAppLogic : GIsepAppLogic
    {
        public GIsepDbAppLogic() : base()
        {
        }
    }
}
