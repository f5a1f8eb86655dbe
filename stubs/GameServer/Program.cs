// Stand-in for the game's server, run alone: `dotnet run --project stubs/GameServer`
// (port from GAME_SERVER_PORT, default 8080; state folder from GAME_SERVER_STATE_DIR, default under the home folder).
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    public class Program
    {
        public static void Main(string[] args)
        {
            string portText = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            int port = string.IsNullOrEmpty(portText) ? 8080 : int.Parse(portText);
            string stateDir = Environment.GetEnvironmentVariable("GAME_SERVER_STATE_DIR");
            if (string.IsNullOrEmpty(stateDir))
            {
                stateDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-server");
            }

            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            using (Server server = new Server(stateDir))
            {
                server.Start(port);
                Console.WriteLine("GameServer listening on " + server.Url + " (state in " + stateDir + "), Ctrl+C stops it");
                stop.WaitOne();
            }
        }
    }
}
