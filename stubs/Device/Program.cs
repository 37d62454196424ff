using System;
using System.Threading;

namespace Device
{
    internal static class Program
    {
        /// <summary>
        /// Usage: Device [port]. Listens on 127.0.0.1 (default port 5000) until the process is stopped.
        /// </summary>
        private static void Main(string[] args)
        {
            DeviceServer server = new DeviceServer();
            int port = server.Start(args.Length > 0 ? int.Parse(args[0]) : 5000);
            Console.WriteLine($"Device stand-in listening on 127.0.0.1:{port} (user admin, password admin).");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
