// Runs the game through the host as the program does, against its own server stand-in: a fresh data
// folder, the typed commands, and the printed output, PlayerPrefs and the server's record to read.
using System;
using System.IO;
using GameHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class GameRun : IDisposable
    {
        public readonly StringWriter Output = new StringWriter();
        public readonly Host Host;
        public readonly GameServer.Server Server;
        public readonly string DataPath;
        readonly bool ownsServer;

        // A first start on a fresh device; server and dataPath let a later start reuse them. Its own
        // server's new accounts have the first battle (stage 1-1) won, so a quick start reaches the
        // main menu, unless firstBattle keeps them brand-new.
        public GameRun(GameServer.Server server = null, string dataPath = null, bool firstBattle = false)
        {
            ownsServer = server == null;
            Server = server ?? GameServer.Server.Start(0, null, TextWriter.Null);
            if (ownsServer && !firstBattle) Server.NewPlayer.ClearedPoints = 1;
            DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataPath);
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.Url);
            // A battle leaves the menu page to open and its outcome in Guider's statics (a page its
            // point) and its gun trial in GunTrialManager's; a new start of the program has them fresh.
            Guider.game = Guider.GAME_MAIN;
            Guider.missionResult = Guider.Result.NONE;
            Guider.isNewUser = false;
            Guider.point = 0;
            typeof(GunTrialManager).GetField("currTry", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, -1);
            Host = new Host(Output);
            Host.Boot();
        }

        // Runs the commands, one a line, and returns what they printed.
        public string Run(params string[] commands)
        {
            int start = Output.GetStringBuilder().Length;
            foreach (string c in commands) Host.Execute(c);
            return Output.ToString().Substring(start);
        }

        // The intro's time, until the menu scene has started.
        public const string Intro = "wait 2.2";

        // From the intro to the main menu with a quick-registered account.
        public string QuickStart()
        {
            return Run(Intro, "send MainMenu QuickEnter", "wait 1", "send MainMenu EnterGame", "wait 1");
        }

        public GameServer.Account Account
        {
            get { return Server.Accounts.ByOpenId(PlayerPrefs.GetString("OpenId")); }
        }

        public static bool Active(string path)
        {
            GameObject go = Host.Find(path);
            return go != null && go.activeInHierarchy;
        }

        public static string Text(string path)
        {
            return Host.Find(path).GetComponent<UILabel>().text;
        }

        public void Dispose()
        {
            Scene.Reset();
            if (ownsServer) Server.Stop();
            try { Directory.Delete(DataPath, true); } catch (IOException) { }
        }
    }
}
