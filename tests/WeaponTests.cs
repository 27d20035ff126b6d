using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class WeaponTests
    {
        [Fact]
        public void Scratch()
        {
            using (var run = new GameRun())
            {
                run.QuickStart();
                foreach (int chip in new[] { 201, 202 })
                {
                    run.Account.Props.Add(new GameServer.Prop { id = chip, count = 30 });
                    InitData.instance.playerDatas.props.Add(new PlayerData.Prop { id = chip, count = 30 });
                }
                if (File.Exists("/tmp/wp/pre.txt")) run.Run(File.ReadAllLines("/tmp/wp/pre.txt"));
                Transform grid = GameHost.Host.Find("Splash(Clone)/GamePanel/WEAPON/bottom/Background/Scroll View/Grid").transform;
                if (File.Exists("/tmp/wp/row.txt")) UICamera.Notify(grid.GetChild(int.Parse(File.ReadAllText("/tmp/wp/row.txt"))).gameObject, "OnClick", null);
                string[] cmds = File.ReadAllLines("/tmp/wp/cmds.txt");
                File.WriteAllText("/tmp/wp/out.txt", run.Output.ToString() + "\n=====\n" + run.Run(cmds));
            }
        }
    }
}
