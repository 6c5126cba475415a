// Stand-in for the program's sign-in, billing, update and feedback web service.
using System;
using System.Threading;

namespace WatermarkService
{
    public static class Program
    {
        /// <summary>
        /// Port: first argument, else REMOVEWATERMARK_PORT, else 5178. Listens on 127.0.0.1 only.
        /// Version the upgrade call serves: second argument, else REMOVEWATERMARK_VERSION, else 1.0.0.0.
        /// </summary>
        public static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : int.TryParse(Environment.GetEnvironmentVariable("REMOVEWATERMARK_PORT"), out var p) ? p : 5178;
            using var server = new Server(port);
            server.LatestVersion = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("REMOVEWATERMARK_VERSION") ?? server.LatestVersion;
            server.Start();
            Console.WriteLine($"Listening on {server.BaseUrl}");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
