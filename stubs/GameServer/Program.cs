// Stand-in for the game's server, run as a program: `dotnet run --project stubs/GameServer [port]`
// (port: the argument, else the one in GAME_SERVER, else 8765; clock start: GAME_SERVER_TIME). Runs until stopped.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : StandInServer.PortFromEnvironment();
            var server = new StandInServer();
            server.StartClockFromEnvironment();
            server.Start(port);
            Console.WriteLine($"GameServer listening on http://127.0.0.1:{port}/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
