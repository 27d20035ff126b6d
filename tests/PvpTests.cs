// The arena and the duel: the opponents, fights left and cooldown, bought fights, the rank reward,
// a won and a lost duel in the "PVP" scene, and the start requests the server refuses.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PvpTests
    {
        /// <summary>
        /// Every path on the arena page starts with this prefix.
        /// </summary>
        const string Page = "Splash(Clone)/GamePanel/PVP/";

        // A new player who has cleared 1-4 (where the arena opens), on the arena page.
        static GameRun Start()
        {
            // The server's new-player template is changed before QuickStart, so the registered
            // player gets 4 cleared points.
            var run = new GameRun();
            run.Server.NewPlayer.ClearedPoints = 4;
            run.QuickStart();
            // The one-second wait lets the arena's reply arrive and fill the page.
            run.Run("click Splash(Clone)/GamePanel/MAIN/battlemode/pvp", "wait 1");
            return run;
        }

        // Runs the duel to its end, noting each state PVPController passes through.
        static List<PvPState> Duel(GameRun run, string slot)
        {
            // The half-second wait lets the start reply load the duel scene before polling.
            run.Run("click " + Page + "roles/" + slot + "/fight", "wait 0.5");
            var states = new List<PvPState>();
            // Polling stops once End is seen or after 60 polls of 0.25 seconds, that is 15 seconds
            // of game time.
            for (int i = 0; i < 60 && !states.Contains(PvPState.End); i++)
            {
                run.Run("wait 0.25");
                // A state is added only when it differs from the last one recorded, so the list
                // holds each run of the same state once.
                if (states.Count == 0 || states[states.Count - 1] != PVPController.instance.State) states.Add(PVPController.instance.State);
            }
            run.Run("wait 0.2");  // the end request's reply
            return states;
        }

        [Fact]
        public void ArenaListsOpponentsSellsFightsForRisingCashAndPaysTheRankRewardOnce()
        {
            using (GameRun run = Start())
            {
                // A new player stands at rank 101 and sees ranks 100 and 98 in slots 1 and 3.
                Assert.Equal("我的排名:101", GameRun.Text(Page + "rank"));
                Assert.Equal("10/10", GameRun.Text(Page + "times"));
                Assert.Equal("排名:100", GameRun.Text(Page + "roles/1/rank"));
                Assert.Equal("火力 : 60", GameRun.Text(Page + "roles/1/fire"));
                Assert.Equal("排名:98", GameRun.Text(Page + "roles/3/rank"));
                Assert.Equal("火力:2040", GameRun.Text(Page + "top/1/power"));
                Assert.Contains("金币+5000! 钻石+100", run.Run("click " + Page + "top/1", "show " + Page + "top/1/tips"));

                // The first and second fight bought today cost 10 cash, each further one 10 more (PvpManager.GetBuyPrice).
                foreach (string price in new[] { "10", "10", "20" })
                {
                    // Each buy shows its price in the tips panel before ok confirms it.
                    run.Run("click " + Page + "buy");
                    Assert.Equal("花费" + price + "钻石购买一次挑战", GameRun.Text(Page + "buyTips/price"));
                    run.Run("click " + Page + "buyTips/ok", "wait 0.5");
                }
                // The player starts with 50 cash and the three buys cost 10 + 10 + 20 = 40,
                // leaving 10.
                Assert.Equal(10, run.Account.Cash);
                Assert.Equal("10", GameRun.Text("Splash(Clone)/Top/cash"));
                // Bought fights are added above the daily 10, giving 13/10.
                Assert.Equal("13/10", GameRun.Text(Page + "times"));
                run.Run("click " + Page + "buy");
                // The fourth fight would cost more than the 10 cash left, so the game offers to
                // buy cash instead and the bought count stays at 3.
                Assert.Equal("钻石不够,要去购买吗?", GameRun.Text("Splash(Clone)/Dialog/Dialog/Info"));
                Assert.Equal(3, run.Account.PvpBought);

                // The last rank (101, beyond the table: its last row) pays 1000 coins and 10 cash, once.
                Assert.Equal("X1000", GameRun.Text(Page + "reward/coins/num"));
                run.Run("click " + Page + "reward/get", "wait 2");
                // The reward takes coins from 2000 to 3000 and cash from 10 to 20.
                Assert.Equal(3000, run.Account.Coins);
                Assert.Equal(20, run.Account.Cash);
                Assert.Equal("3000", GameRun.Text("Splash(Clone)/Top/coins"));
                // The get button is disabled once the reward is taken.
                Assert.False(GameHost.Host.Find(Page + "reward/get").GetComponent<UIButton>().isEnabled);
                // A second request sent straight to the page is refused and pays nothing more.
                Assert.Contains("奖励已经领取", run.Run("send Splash(Clone)/GamePanel/PVP GetRankReward", "wait 0.5", "show"));
                Assert.Equal(3000, run.Account.Coins);
            }
        }

        [Fact]
        public void WonDuelTakesTheRankPaysTheWinAndStartsTheCooldown()
        {
            using (GameRun run = Start())
            {
                // A duel that runs normally passes through exactly these three states in this
                // order.
                Assert.Equal(new[] { PvPState.PreFight, PvPState.Start, PvPState.End }, Duel(run, "1"));
                Assert.Equal("0/10", GameRun.Text("Opponent/bloodLabel"));
                // The player's blood is no longer full, which shows the opponent fired back.
                Assert.NotEqual("65/65", GameRun.Text("Player/bloodLabel"));  // both fired
                Assert.True(GameRun.Active("Result/win"));
                Assert.Equal("100", GameRun.Text("Result/win/rank"));
                Assert.Equal("X200", GameRun.Text("Result/win/reward"));
                // The winner takes the beaten opponent's rank, 100, and is paid 200 coins on top
                // of 2000.
                Assert.Equal(100, run.Account.PvpRank);
                Assert.Equal(2200, run.Account.Coins);

                // Back leaves the duel scene for the menu scene, which reopens the arena page.
                Assert.Contains("[scene] MainMenu3D", run.Run("click Result/win/back", "wait 2"));
                Assert.True(GameRun.Active(Page));
                Assert.Equal("我的排名:100", GameRun.Text(Page + "rank"));
                Assert.Equal("9/10", GameRun.Text(Page + "times"));
                // The cooldown starts near ten minutes and counts down, so after a few seconds it
                // reads 00:09:5x.
                Assert.StartsWith("00:09:5", GameRun.Text(Page + "cd"));
                // The ranks moved, so slot 1 now shows the player above, at 99.
                Assert.Equal("排名:99", GameRun.Text(Page + "roles/1/rank"));
                Assert.EndsWith("你赢了,排名升到100", GameRun.Text(Page + "log/0"));
                // A new fight during the cooldown is refused and the used count stays 1.
                Assert.Contains("抱歉, 您需要等会", run.Run("click " + Page + "roles/1/fight", "wait 0.5", "show"));
                Assert.Equal(1, run.Account.PvpUsed);
            }
        }

        // Firepower as the game counts it: each gun with the hero's attack added (M1911 129, AK47 169)
        // and the hero's own (10); a piece of gear adds 6 to each. The replies that change it carry it.
        [Fact]
        public void FirepowerFollowsABoughtGunAndWornGearOnTheArenaAndStagePages()
        {
            using (GameRun run = Start())
            {
                const string Stage = "Splash(Clone)/GamePanel/ROUND/infoContainer/InfoBg/bgFireInfo/LbCurrent";
                // The start is 129 for the M1911 plus the hero's 10, which is 139.
                Assert.Equal("我的火力:139", GameRun.Text(Page + "power"));
                // The machine gun is bought in the weapon shop and the arena page reopened, so its
                // reply brings the new figure.
                run.Run("click Splash(Clone)/Top/Close", "click Splash(Clone)/GamePanel/MAIN/Bottom/WeaponBtn", "wait 0.1",
                        "click Splash(Clone)/GamePanel/WEAPON/shop/machine", "click Splash(Clone)/GamePanel/WEAPON/category/buy", "wait 0.1",
                        "click Splash(Clone)/EvolUp/close", "click Splash(Clone)/Top/Close", "click Splash(Clone)/GamePanel/MAIN/battlemode/pvp", "wait 1");
                // With the AK47 at 169 the power is 129 + 169 + 10 = 308.
                Assert.Equal("我的火力:308", GameRun.Text(Page + "power"));

                // The gear is added to the server's account directly, then worn through the
                // character page.
                run.Account.AddEquip(411);
                run.Run("click Splash(Clone)/Top/Close", "click Splash(Clone)/GamePanel/MAIN/Bottom/CharacterBtn", "wait 1",
                        "click Splash(Clone)/GamePanel/CHAACTER/Equip/characterPanel/equipmentList/Grid/item1", "wait 0.5",
                        "click Splash(Clone)/GamePanel/CHAACTER/Equip/packagePanel/wear", "wait 1", "click Splash(Clone)/Top/Close",
                        "click Splash(Clone)/GamePanel/MAIN/battlemode/stage", "wait 0.2");
                // Worn gear adds 6 to each of the three parts: 308 + 18 = 326.
                Assert.Equal("[ffffff]326[-]", GameRun.Text(Stage));
                // The game's figure must equal the one the server computes from the account.
                Assert.Equal(326, run.Server.Tables.Power(run.Account));
                using (var again = new GameRun(run.Server, run.DataPath))
                {
                    again.Run(GameRun.Intro, "click MainMenu/StartGame", "wait 1", "click MainMenu/ServerPickPanel/main/Enter", "wait 1",
                        "click Splash(Clone)/GamePanel/MAIN/battlemode/pvp", "wait 1");
                    // A later start on the same data path and server gets the same 326 from the
                    // server.
                    Assert.Equal("我的火力:326", GameRun.Text(Page + "power"));
                }
            }
        }

        // Another player, stronger, holding a rank of the ladder.
        static GameServer.Account Rival(GameRun run, int rank)
        {
            // The rival is made from the new-player template at time 0 and added to the server's
            // record.
            GameServer.Account a = run.Server.Accounts.Add(run.Server.NewPlayer.Make(run.Server.Tables, 0));
            // Guns 9 and 7 are added and both set as battle guns, which makes the rival stronger
            // than a new player.
            a.Guns.Add(new GameServer.Gun { id = 9 });
            a.Guns.Add(new GameServer.Gun { id = 7 });
            a.BattleGuns = new List<int> { 9, 7 };
            a.PvpRank = rank;
            return a;
        }

        [Fact]
        public void LostDuelAgainstAStrongerPlayerKeepsTheRanksAndPaysTheLoss()
        {
            using (var run = new GameRun())
            {
                // The rival is made before QuickStart, so it holds rank 100 when the player first
                // opens the arena.
                GameServer.Account rival = Rival(run, 100);
                run.Server.NewPlayer.ClearedPoints = 4;
                run.QuickStart();
                run.Run("click Splash(Clone)/GamePanel/MAIN/battlemode/pvp", "wait 1");
                Assert.Equal(rival.Name, GameRun.Text(Page + "roles/1/name"));
                // The slot shows the server's firepower for the rival.
                Assert.Equal("火力 : " + run.Server.Tables.Power(rival), GameRun.Text(Page + "roles/1/fire"));

                Assert.Contains(PvPState.End, Duel(run, "1"));
                // The duel ends with the player's blood at 0.
                Assert.Equal("0/23", GameRun.Text("Player/bloodLabel"));
                Assert.True(GameRun.Active("Result/lose"));
                Assert.Equal("X50", GameRun.Text("Result/lose/reward"));
                // A loss pays 50 coins and leaves both ranks as they were.
                Assert.Equal(2050, run.Account.Coins);
                Assert.Equal(101, run.Account.PvpRank);
                Assert.Equal(100, rival.PvpRank);
                // The rival's newest log entry records this duel with result 1 and isInitiAct 0.
                Assert.Equal(1, rival.PvpLog[0].result);
                Assert.Equal(0, rival.PvpLog[0].isInitiAct);
                run.Run("click Result/lose/back", "wait 1");
                Assert.EndsWith("你输了,排名降到101", GameRun.Text(Page + "log/0"));
            }
        }

        [Fact]
        public void StartIsRefusedWhenTheOpponentMovedOrNoFightIsLeft()
        {
            using (GameRun run = Start())
            {
                // Adding a rival at rank 99 after the page loaded makes slot 2, still showing the
                // old rank 99, out of date.
                Rival(run, 99);
                string shown = run.Run("click " + Page + "roles/2/fight", "wait 0.5", "show");
                Assert.Contains("对手排名已变化", shown);
                // The refused start must not load the duel scene or use a fight.
                Assert.DoesNotContain("[scene] PVP", shown);
                Assert.Equal(0, run.Account.PvpUsed);

                // Setting the used count to the daily 10 leaves no fight, so the next start is
                // refused.
                run.Account.PvpUsed = 10;
                shown = run.Run("click " + Page + "roles/1/fight", "wait 0.5", "show");
                Assert.Contains("今日挑战次数已用完", shown);
                Assert.DoesNotContain("[scene] PVP", shown);
            }
        }
    }
}
