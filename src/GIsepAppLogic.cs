/*
 * Common base for the ISEP app-logic classes; it adds nothing to GAppLogic beyond a public
 * constructor.
 */
using Telvovio.General;
using Telvovio.Iszr.Interface;
using Telvovio.General.ApplicationServer;
using Telvovio.General.ApplicationInterface;

namespace Telvovio.Isep.Server
{
    public class GIsepAppLogic : GAppLogic
    {
        public GIsepAppLogic()
        {
        }
    }
}
