// Runs a stand-in by hand: `mono Stubs.exe http [--port 8765] [--csv DIR]` serves the local HTTP stand-in
// (stubs/Http) for the outside servers until the process is ended (Ctrl+C).
using System;
using System.Threading;
using Stubs.Http;

namespace Stubs
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8765;
            string csv = null;
            for (int i = 1; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port")
                    port = int.Parse(args[i + 1]);
                else if (args[i] == "--csv")
                    csv = args[i + 1];
            }
            if (args.Length == 0 || args[0] != "http")
            {
                Console.Error.WriteLine("usage: Stubs.exe http [--port 8765] [--csv DIR]");
                return 2;
            }

            var server = new HttpStandIn(csv, port);
            server.Start();
            Console.WriteLine("HTTP stand-in on " + server.BaseUrl + ", CSV files from " + (csv ?? Environment.CurrentDirectory));
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
