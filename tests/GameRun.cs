// Runs the game through the host as the program does: a fresh data folder, the typed commands, and
// the printed output to read.
using System;
using System.IO;
using GameHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class GameRun : IDisposable
    {
        public readonly StringWriter Output = new StringWriter();
        public readonly Host Host;
        public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

        public GameRun()
        {
            Directory.CreateDirectory(DataPath);
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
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

        public void Dispose()
        {
            try { Directory.Delete(DataPath, true); } catch (IOException) { }
        }
    }
}
