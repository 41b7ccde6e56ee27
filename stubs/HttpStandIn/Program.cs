// Stands in for the web servers the program reaches over HTTP: the command-line start of the
// file server (see StandInServer.cs).
using System;
using System.Threading;

namespace HttpStandIn
{
    /// <summary>
    /// Starts the stand-in: HttpStandIn.exe &lt;port&gt; &lt;folder&gt;. It serves the folder on
    /// http://127.0.0.1:&lt;port&gt;/ until it is ended.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Entry point.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: HttpStandIn <port> <folder>");
                return 2;
            }
            string prefix = "http://127.0.0.1:" + int.Parse(args[0]) + "/";
            new StandInServer(prefix, args[1]).Start();
            Console.WriteLine("Serving " + args[1] + " on " + prefix);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
