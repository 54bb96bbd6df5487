// Stand-in for the game's server: starts the in-memory server on 127.0.0.1, port from the setting GAME_SERVER_PORT (default 5080).
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string setting = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            int port = string.IsNullOrEmpty(setting) ? 5080 : int.Parse(setting);
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
            using (var server = new Server(port))
            {
                server.Start();
                Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/");
                stop.WaitOne();
            }
        }
    }
}
