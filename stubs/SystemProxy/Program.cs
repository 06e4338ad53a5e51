// Stand-in for the system proxy program (the product's local device and OS host, not in the
// repo): this is its command line.
using System;
using System.Collections.Generic;
using System.Threading;
using Velletra.SystemProxy;

namespace Velletra.SystemProxyStandIn
{
    /// <summary>
    /// Usage: SystemProxyStandIn [-systemProxyPort N] [--pick PATH]... [--pick-list FILE]
    /// The port is found as the client finds it (argument, environment, default). --pick gives a
    /// file the file picker answers with; --pick-list names a text file of such paths, one a line,
    /// read again at each pick.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var picks = new List<string>();
            string pickList = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--pick" && i + 1 < args.Length)
                    picks.Add(args[++i]);
                else if (args[i] == "--pick-list" && i + 1 < args.Length)
                    pickList = args[++i];
            }

            using (var host = new SystemProxyHost(SystemProxyClientCommon.PortFromArguments(args), new FilePicker(picks, pickList)))
            {
                host.Start();
                Console.WriteLine($"System proxy stand-in listening on {SystemProxyClientCommon.Host}:{host.Port}. Ctrl+C stops it.");
                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) =>
                {
                    e.Cancel = true;
                    stop.Set();
                };
                stop.Wait();
            }
            return 0;
        }
    }
}
