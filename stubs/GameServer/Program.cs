// The game server stand-in as a program: dotnet run --project stubs/GameServer -- [port]
// (default 8090). Prints the API address for the game's GAME_SERVER_URL setting and serves until
// standard input closes or Ctrl-C.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8090;
            if (args.Length > 0 && !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: GameServer [port]   (0 = a free port, default 8090)");
                return 2;
            }
            Server server;
            try { server = Server.Start(port, null, Console.Out); }
            catch (System.Net.HttpListenerException e)
            {
                Console.Error.WriteLine("cannot listen on 127.0.0.1:" + port + ": " + e.Message);
                return 1;
            }
            Console.WriteLine("GameServer listening on " + server.Url);
            Console.WriteLine("Resources: " + server.Tables.Folder);
            Console.WriteLine("GAME_SERVER_URL=" + server.Url);
            var done = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            var stdin = new Thread(() =>
            {
                try { while (Console.In.ReadLine() != null) { } } catch (Exception) { }
                done.Set();
            }) { IsBackground = true };
            stdin.Start();
            done.Wait();
            server.Stop();
            return 0;
        }
    }
}
