// The host program: does the Unity player's part. It builds the intro scene, then reads one command a
// line from standard input (see Host.Execute) until "quit" or the end of input.
using System;

namespace GameHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var host = new Host(Console.Out);
            // The store build's SDK plug-in on the device: GAME_SDK=4399, huawei or china (unset: none).
            SdkDevice.Plugin = Environment.GetEnvironmentVariable("GAME_SDK");
            host.Boot();
            string line;
            while ((line = Console.ReadLine()) != null)
                if (!host.Execute(line)) break;
            return 0;
        }
    }
}
