// Stand-in for the offences register (ISEP), which can't be had here. Usage:
//   RegisterServer <port> [<storage-item folder>]
// The storage-item folder defaults to the one the population-register stand-in writes to.
using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;

namespace Telvovio.Isep.RegisterStandIn
{
    public class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || args.Length > 2 || !Int32.TryParse(args[0], out port) || port < 1 || port > 65535)
            {
                Console.Error.WriteLine("usage: RegisterServer <port> [<storage-item folder>]");
                return 2;
            }
            string folder = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "iszr-ulozky");

            ManualResetEvent stop = new ManualResetEvent(false);
            Action<PosixSignalContext> onSignal = (PosixSignalContext context) =>
            {
                context.Cancel = true;
                stop.Set();
            };

            using (PosixSignalRegistration sigInt = PosixSignalRegistration.Create(PosixSignal.SIGINT, onSignal))
            using (PosixSignalRegistration sigTerm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, onSignal))
            using (RegisterStandIn server = new RegisterStandIn(port, folder))
            {
                try
                {
                    server.Start();
                }
                catch (HttpListenerException ex)
                {
                    Console.Error.WriteLine("cannot listen on port " + port + ": " + ex.Message);
                    return 1;
                }
                Console.WriteLine("listening on http://localhost:" + port + "/");
                stop.WaitOne();
            }
            return 0;
        }
    }
}
