// The battles: stage select, a story battle won and one lost, the sniper stage, the three challenges,
// a new account's first battle with the tutorial, the in-battle items, and what the server refuses.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test builds its own GameRun, drives the game with typed host commands, and checks both
    /// the on-screen labels and the server's Account record. The game keeps state in statics such
    /// as InitData.instance and Camera.main, which is why GameRun turns off parallel test runs.
    /// </summary>
    public class BattleTests
    {
        /// <summary>
        /// The stage-select page's path prefix; it ends with a slash because child paths are
        /// appended to it.
        /// </summary>
        const string Round = "Splash(Clone)/GamePanel/ROUND/";
        /// <summary>
        /// The result panel: Fight loops until it is active, and its successTitle or failTitle
        /// child tells a win from a loss (the name is used as it stands).
        /// </summary>
        const string Finish = "UI Root/HUD/GameFinsh";

        // The story cleared up to the point, with the guns given, or the handgun and the sniper rifle.
        static GameRun Start(int cleared, params int[] guns)
        {
            // A default GameRun sets its own server's new accounts to one cleared point; the lines
            // below overwrite NewPlayer before QuickStart registers the account, so the account
            // starts with these values.
            var run = new GameRun();
            run.Server.NewPlayer.ClearedPoints = cleared;
            // With no guns passed, params gives an empty array, never null, so the default list is
            // used; Start(4, 1) gives gun 1 alone.
            run.Server.NewPlayer.Guns = guns.Length > 0 ? guns.ToList() : new List<int> { 1, 21 };
            run.QuickStart();
            return run;
        }

        // Until the result shows (or until holds): once a living enemy is near, turns to it and holds the
        // fire button for half a second (shots from afar spread wide and would use up the ammo).
        static void Fight(GameRun run, Func<bool> until = null)
        {
            // At most 200 rounds of at least half a second each; the loop ends early once the
            // result shows or until returns true.
            for (int i = 0; i < 200 && !GameRun.Active(Finish) && (until == null || !until()); i++)
            {
                Vector3 eye = Camera.main.transform.position;
                // Only enemies with health left and within 9 units of the camera count, so bodies
                // still lying in the scene are ignored.
                if (UnityEngine.Object.FindObjectsOfType<EnemyDameHander>().Any(z => z.m_CurrentHealth > 0 && Vector3.Distance(z.transform.position, eye) < 9))
                    run.Run("aim Zombie(Clone)", "send JoyStick AttackStart", "wait 0.5", "send JoyStick AttackStop");
                else run.Run("wait 0.5");
            }
            // Gives the result panel three more seconds after the loop, before callers read its
            // titles and rewards.
            run.Run("wait 3");
        }

        // Level 7 played to its loss: the hostage waits at the last shooting point; there the zombies go
        // for it and nobody shoots.
        static void LoseAtTheHostage(GameRun run)
        {
            // Opens stage select, starts the next stage, presses StillStart on the firepower
            // warning, then waits 8 s for the battle scene.
            run.Run("click Splash(Clone)/GamePanel/MAIN/battlemode/stage", "wait 0.2", "click " + Round + "infoContainer/StartFight", "wait 0.2",
                "click " + Round + "BattleField/firenotenough/buttons/StillStart", "wait 8");
            // Stops fighting as soon as a Hostage(Clone) object exists, so no shot is fired from
            // then on.
            Fight(run, () => GameHost.Host.Find("Hostage(Clone)") != null);
            // Fifty idle seconds let the zombies reach the hostage and the loss show.
            run.Run("wait 50");
        }

        // Props on both sides, worn in the two battle prop slots.
        static void GiveProps(GameRun run, params int[] ids)
        {
            // i indexes both ids and the two slot arrays, so at most two ids may be passed.
            for (int i = 0; i < ids.Length; i++)
            {
                // The same prop goes into the server record and the client's InitData, so both
                // sides start with a count of 2.
                run.Account.Props.Add(new GameServer.Prop { id = ids[i], count = 2 });
                InitData.instance.playerDatas.props.Add(new PlayerData.Prop { id = ids[i], count = 2 });
                // The chained assignment puts the id in slot i of the server's BattleProps and the
                // client's battleProps alike.
                run.Account.BattleProps[i] = InitData.instance.playerDatas.battleProps[i] = ids[i];
            }
        }

        static int PropCount(GameRun run, int id)
        {
            // Single throws unless the account holds exactly one entry with that id.
            return run.Account.Props.Single(p => p.id == id).count;
        }

        /// <summary>
        /// Start(4, 1) clears four points, so point 4 reads as passed, point 5 as chosen and point
        /// 6 as locked.
        /// </summary>
        [Fact]
        public void StageSelectShowsProgressAndFirepowerAndStartsPastTheWarnings()
        {
            // The handgun alone (129) and the hero (10): below the 150 of stage 1-5.
            using (GameRun run = Start(4, 1))
            {
                // "show" prints the page tree, and Run returns only what these commands printed.
                string page = run.Run("click Splash(Clone)/GamePanel/MAIN/battlemode/stage", "wait 0.2", "show " + Round);
                Assert.Contains("points/point4: [pass_pve]", page);
                Assert.Contains("points/point5: [choose_pve]", page);
                Assert.Contains("points/point6: [lock_pve]", page);
                // [ff0000]…[-] is NGUI colour markup: the current firepower is shown in red
                // because it is below LbNeed.
                Assert.Contains("LbCurrent: [ff0000]139[-]", page);
                Assert.Contains("LbNeed: 150", page);

                // A locked point can still be selected: the info shows 6/10, but StartFight is
                // disabled.
                run.Run("click " + Round + "BattleField/points/point6");
                Assert.Equal("6/10", GameRun.Text(Round + "stageInfo/point"));
                Assert.False(GameHost.Host.Find(Round + "infoContainer/StartFight").GetComponent<UIButton>().isEnabled);

                // Client energy of 3 is below the level's cost, so the energy panel opens instead
                // and the server record keeps its 60.
                InitData.instance.playerDatas.egy = 3;
                run.Run("click " + Round + "BattleField/points/point5", "click " + Round + "infoContainer/StartFight", "wait 0.5");
                Assert.True(GameRun.Active("Splash(Clone)/EgyPanelPrefab(Clone)"));
                Assert.Equal(60, run.Account.Egy);

                // With 60 restored the energy check passes, and the warning still shows because
                // 139 is below 150.
                InitData.instance.playerDatas.egy = 60;
                run.Run("click " + Round + "infoContainer/StartFight", "wait 0.5");
                Assert.True(GameRun.Active(Round + "BattleField/firenotenough"));
                // StillStart loads the map; the server takes the cost of 5 (60 → 55) and records
                // mode "main" and level 5.
                Assert.Contains("[scene] M_Map_1", run.Run("click " + Round + "BattleField/firenotenough/buttons/StillStart", "wait 1"));
                Assert.Equal(55, run.Account.Egy);
                Assert.Equal("main", run.Account.BattleMode);
                Assert.Equal(5, run.Account.BattleLevel);
            }
        }

        // Level 4: two shooting points (the hero walks on and turns), two waves each.
        [Fact]
        public void AStoryBattleWonPaysItsRewardsAndMovesTheProgressOn()
        {
            // Three points cleared, so the next stage is level 4.
            using (GameRun run = Start(3))
            {
                run.Run("click Splash(Clone)/GamePanel/MAIN/battlemode/stage", "wait 0.2", "click " + Round + "infoContainer/StartFight", "wait 8");
                // The wave label reads 1 of 4: two shooting points times two waves.
                Assert.Equal("波次:1/4", GameRun.Text("UI Root/LevelHUD/tips"));
                Fight(run);
                Assert.True(GameRun.Active(Finish + "/successTitle"));
                Assert.Equal("收到战略指示，返回选关查看", GameRun.Text(Finish + "/NewUser/text"));
                // The reward is 400 plus 10 per kill plus 20 per headshot; for example, 13 kills
                // and 2 headshots give 400 + 130 + 40 = 570. It is computed from the record, so
                // the check holds for any number of headshots.
                int coins = 400 + run.Account.Kills * 10 + run.Account.Headshots * 20;
                Assert.Equal(13, run.Account.Kills);
                Assert.Equal("金币 X" + coins, GameRun.Text(Finish + "/successAward/reward0/text"));
                // The record starts at 2000 coins, so it must grow by exactly the reward.
                Assert.Equal(2000 + coins, run.Account.Coins);
                // MainPve[0] counts cleared points: 3 becomes 4.
                Assert.Equal(4, run.Account.MainPve[0]);

                run.Run("click " + Finish + "/success/back", "wait 1");
                // Back on stage select, the following point is the one selected.
                Assert.Equal("5/10", GameRun.Text(Round + "stageInfo/point"));
                Assert.Equal((2000 + coins).ToString(), GameRun.Text("Splash(Clone)/Top/coins"));
            }
        }

        // A head hit is the crit (begin_config's cri: 1.5 times the attack), a body hit the attack.
        [Fact]
        public void AStoryHeadHitDoesTheCrit()
        {
            // Gun 1 only, so every hit comes from the handgun.
            using (GameRun run = Start(3, 1))
            {
                run.Run("click Splash(Clone)/GamePanel/MAIN/battlemode/stage", "wait 0.2", "click " + Round + "infoContainer/StartFight", "wait 8");
                // The living enemy closest to the camera; First throws if none is alive.
                Func<EnemyDameHander> nearest = () => UnityEngine.Object.FindObjectsOfType<EnemyDameHander>().Where(z => z.m_CurrentHealth > 0)
                    .OrderBy(z => Vector3.Distance(z.transform.position, Camera.main.transform.position)).First();
                // Waits up to 20 half-seconds for the nearest enemy to come within 4 units, so
                // both shots can land.
                for (int i = 0; i < 20 && Vector3.Distance(nearest().transform.position, Camera.main.transform.position) > 4; i++) run.Run("wait 0.5");
                // Captured once, so both hits measure the same enemy even if another comes nearer.
                EnemyDameHander zombie = nearest();
                Func<string, float> hit = zone =>
                {
                    // hit returns the health lost on that enemy, or 0 if five tries all missed.
                    float before = zombie.m_CurrentHealth;
                    // A shot can stray past the aim by the gun's spread, so it is fired again until it hits.
                    for (int i = 0; i < 5 && zombie.m_CurrentHealth == before; i++)
                        run.Run("aim Zombie(Clone)/" + zone, "send JoyStick AttackStart", "wait 0.05", "send JoyStick AttackStop", "wait 0.5");
                    return before - zombie.m_CurrentHealth;
                };
                float body = hit("body");
                Assert.True(body > 0);
                // The floats are compared exactly: for example, a body hit of 100 must give a head
                // hit of 150.
                Assert.Equal(1.5f * body, hit("head"));
            }
        }

        [Fact]
        public void AStoryBattleIsLostWhenTheHostageDies()
        {
            // Six points cleared, so the next stage is level 7, the one LoseAtTheHostage plays.
            using (GameRun run = Start(6))
            {
                LoseAtTheHostage(run);
                Assert.True(GameRun.Active(Finish + "/failTitle"));
                // The loss is counted once, progress stays at 6, and the energy cost is still
                // spent (60 → 55).
                Assert.Equal(1, run.Account.BattlesLost);
                Assert.Equal(6, run.Account.MainPve[0]);
                Assert.Equal(55, run.Account.Egy);
                Assert.Contains("[scene] MainMenu3D", run.Run("click " + Finish + "/fail/back", "wait 1"));
            }
        }

        // Energy just equal to the level's cost is enough to play it once more.
        [Fact]
        public void AgainAfterALossStartsTheLevelWhenTheEnergyJustCoversIt()
        {
            // Level 7 again, lost the same way before the retry.
            using (GameRun run = Start(6))
            {
                LoseAtTheHostage(run);
                // Both sides are set to 5, the level's cost, so the retry loads the map and leaves
                // 0.
                InitData.instance.playerDatas.egy = run.Account.Egy = 5;
                Assert.Contains("[scene] M_Map", run.Run("click " + Finish + "/fail/again", "wait 1"));
                Assert.Equal(0, run.Account.Egy);
            }
        }

        // Level 3: the hostage kept alive at the last shooting point counts the rescue task.
        [Fact]
        public void AWonHostageLevelCountsTheRescueTask()
        {
            // Two points cleared, so the next stage is level 3.
            using (GameRun run = Start(2))
            {
                run.Run("click Splash(Clone)/GamePanel/MAIN/battlemode/stage", "wait 0.2", "click " + Round + "infoContainer/StartFight", "wait 8");
                Fight(run);
                Assert.True(GameRun.Active(Finish + "/successTitle"));
                // back on the stage page under the first-charge offer
                run.Run("click " + Finish + "/success/back", "wait 1", "click Splash(Clone)/Top/Close", "click Splash(Clone)/Top/Close", "click Splash(Clone)/GamePanel/MAIN/Bottom/Taskbtn", "wait 0.2");
                Assert.Contains("成功解救人质1次(1/1)", run.Run("show Splash(Clone)/GamePanel/ACHIEVE/DailyPanel"));
            }
        }

        // The sniper's view narrows while zooming; the SVD's clip (10 in the gun table) is spent, then a
        // shot fires nothing until its reload time (2.5 s) has passed.
        [Fact]
        public void TheSniperZoomsAndShootsHisStageClear()
        {
            // Fifteen points cleared opens sniper mode; the default guns include 21.
            using (GameRun run = Start(15))
            {
                run.Run("click Splash(Clone)/GamePanel/MAIN/battlemode/snipmode", "wait 0.2");
                Assert.Equal("1/3", GameRun.Text("Splash(Clone)/GamePanel/SNIPER_STAGE/stageInfo/point"));
                run.Run("click Splash(Clone)/GamePanel/SNIPER_STAGE/infoContainer/StartFight", "wait 4");
                // The field of view before zooming, to compare against after the Zoom message.
                float wide = Camera.main.fieldOfView;
                run.Run("send JoyStick Zoom");
                Gun gun = FPSInputControllerMobile.Instance.GetGunHandle().CurrentGun;
                Assert.Equal(21, gun.GunID);
                Assert.True(Camera.main.fieldOfView < wide);
                // Ten unaimed shots empty the clip of 10.
                for (int i = 0; i < 10; i++) run.Run("send JoyStick AttackStart", "send JoyStick AttackStop");
                // Right after the clip is spent, an aimed shot prints no attack line.
                Assert.DoesNotContain("攻击物体", run.Run("aim Zombie(Clone)", "send JoyStick AttackStart", "send JoyStick AttackStop"));
                // After 3 s, longer than the 2.5 s reload, the same shot prints it.
                Assert.Contains("攻击物体", run.Run("wait 3", "aim Zombie(Clone)", "send JoyStick AttackStart", "send JoyStick AttackStop"));
                // Up to 20 aimed shots, half a second apart, until the result shows.
                for (int i = 0; i < 20 && !GameRun.Active(Finish); i++)
                    run.Run("aim Zombie(Clone)", "send JoyStick AttackStart", "send JoyStick AttackStop", "wait 0.5");
                run.Run("wait 3");
                Assert.True(GameRun.Active(Finish + "/successTitle"));
                Assert.Equal(2, run.Account.Headshots);
                Assert.Equal(1, run.Account.SnipePve[0]);
                // Only the client's firepower is lowered, which is enough to raise the warning at
                // the next stage.
                InitData.instance.playerDatas.power = 100;  // below the 160 of stage 1-2
                run.Run("click " + Finish + "/success/back", "wait 1");
                Assert.Equal("2/3", GameRun.Text("Splash(Clone)/GamePanel/SNIPER_STAGE/stageInfo/point"));
                run.Run("click Splash(Clone)/GamePanel/SNIPER_STAGE/infoContainer/StartFight", "wait 0.5");
                Assert.True(GameRun.Active("Splash(Clone)/GamePanel/SNIPER_STAGE/BattleField/firenotenough"));
                Assert.Contains("[scene] S_Map_1", run.Run("click Splash(Clone)/GamePanel/SNIPER_STAGE/BattleField/firenotenough/buttons/StillStart", "wait 1"));
            }
        }

        // The gold challenge is fought on the day's map the server gives, once a day: on the odd days'
        // map (2, 90 s) it is won firing at the nearest zombie, as the dead fall out of the line of fire.
        [Fact]
        public void TheGoldChallengeIsOncePerDayOnTheServersMap()
        {
            using (GameRun run = Start(3))
            {
                // If the day count since 1970 is even, tomorrow is used, otherwise today, always
                // at noon, so the clock always gives an odd day. For example, day 19000 becomes
                // day 19001.
                DateTime day = DateTime.Today.AddDays((DateTime.Today - new DateTime(1970, 1, 1)).TotalDays % 2 == 0 ? 1 : 0).AddHours(12);
                // The server reads the day from this clock when it picks the challenge map.
                run.Server.Clock = () => day;
                const string Gold = "Splash(Clone)/GamePanel/CHALLENGE_GOLD/";
                run.Run("click Splash(Clone)/GamePanel/MAIN/battlemode/challangemode", "click Splash(Clone)/GamePanel/CHALLENGE/gold", "wait 0.2");
                Assert.Equal("今日剩余挑战次数:1次", GameRun.Text(Gold + "right/times/Label"));
                run.Run("click " + Gold + "infoContainer/StartFight", "wait 5");
                // The config row whose mapId is the level the server recorded; Single throws if
                // none or several match.
                DailyFightConfig map = InitData.instance.gold_fb_config.Single(c => c.mapId == run.Account.BattleLevel);
                // Substring(3) drops the first three characters of the time label, so "00:89"
                // gives 89.
                int left = int.Parse(GameRun.Text("UI Root/LevelHUD/time").Substring(3));
                // About 5 s of the battle have passed, so the remaining time lies within 5 s of
                // the map's changeTime.
                Assert.InRange(left, map.changeTime - 5, map.changeTime);
                Assert.Equal(2, map.mapId);

                Fight(run);
                Assert.True(GameRun.Active(Finish + "/successTitle"));
                // After confirming, the count reads 0 in red and StartFight is disabled.
                run.Run("click " + Finish + "/challenge/sure", "wait 2");
                Assert.Equal("今日剩余挑战次数:[ff0000]0次", GameRun.Text(Gold + "right/times/Label"));
                Assert.False(GameHost.Host.Find(Gold + "infoContainer/StartFight").GetComponent<UIButton>().isEnabled);
            }
        }

        [Fact]
        public void SurvivalAndBossChallengesCountTheirTriesAndPayForTheKills()
        {
            using (GameRun run = Start(4))
            {
                const string Survive = "Splash(Clone)/GamePanel/CHALLENGE_SURVIVAL/";
                run.Run("click Splash(Clone)/GamePanel/MAIN/battlemode/challangemode", "click Splash(Clone)/GamePanel/CHALLENGE/survive", "wait 0.2");
                const string Tab = Survive + "right/tabs/Grid/tab(Clone)";
                // The first survival tab shows 3 tries left.
                Assert.Equal("3", GameRun.Text(Tab + "[1]/lbCnt"));
                // Tab 3 is locked, and selecting it disables StartFight.
                Assert.True(GameRun.Active(Tab + "[3]/lock"));
                run.Run("click " + Tab + "[3]");
                Assert.False(GameHost.Host.Find(Survive + "infoContainer/StartFight").GetComponent<UIButton>().isEnabled);

                run.Run("click " + Tab + "[1]", "click " + Survive + "infoContainer/StartFight", "wait 4");
                Assert.Equal("波次:1/3", GameRun.Text("UI Root/LevelHUD/tips"));
                Fight(run);
                Assert.True(GameRun.Active(Finish + "/successTitle"));
                // 500 coins per kill, capped at 2500: 3 kills give 1500, 7 kills give 2500.
                int coins = Math.Min(500 * run.Account.Kills, 2500);
                Assert.Equal("金币 X" + coins, GameRun.Text(Finish + "/successAward/reward0/text"));
                Assert.Equal(2000 + coins, run.Account.Coins);
                run.Run("click " + Finish + "/challenge/sure", "wait 2");
                // One try used: 3 becomes 2.
                Assert.Equal("2", GameRun.Text(Tab + "[1]/lbCnt"));

                const string Boss = "Splash(Clone)/GamePanel/CHALLENGE_BOSS/";
                run.Run("click Splash(Clone)/Top/Close", "click Splash(Clone)/GamePanel/MAIN/battlemode/challangemode", "click Splash(Clone)/GamePanel/CHALLENGE/boss", "wait 0.2");
                Assert.Equal("2", GameRun.Text(Boss + "right/tabs/Grid/tab(Clone)[1]/lbCnt"));
                run.Run("click " + Boss + "infoContainer/StartFight", "wait 4");
                Assert.Equal("00:89", GameRun.Text("UI Root/LevelHUD/time"));
                // Pausing and returning ends the boss battle; after confirming, the boss tries
                // drop from 2 to 1 and the loss is counted.
                run.Run("click UI Root/HUD/operation/pause", "click UI Root/HUD/PausePanel/return", "wait 3", "click " + Finish + "/challenge/sure", "wait 2");
                Assert.Equal("1", GameRun.Text(Boss + "right/tabs/Grid/tab(Clone)[1]/lbCnt"));
                Assert.Equal(1, run.Account.BattlesLost);

                // the day's gold challenge is still open
                run.Run("click Splash(Clone)/Top/Close", "click Splash(Clone)/GamePanel/MAIN/battlemode/challangemode", "click Splash(Clone)/GamePanel/CHALLENGE/gold", "wait 0.2");
                // Survival and boss tries are counted apart from the gold challenge, which still
                // shows its one try.
                Assert.Equal("今日剩余挑战次数:1次", GameRun.Text("Splash(Clone)/GamePanel/CHALLENGE_GOLD/right/times/Label"));
            }
        }

        // A brand-new player: movie 1, then the first battle (1-1) with the tutorial's tips.
        [Fact]
        public void ANewAccountsFirstBattleTeachesAndThenOpensTheMenu()
        {
            // firstBattle keeps the new account at zero cleared points, so the quick start lands
            // in battle 1-1.
            using (var run = new GameRun(firstBattle: true))
            {
                run.QuickStart();
                Assert.Equal("关卡:1-1", GameRun.Text("UI Root/HUD/round"));
                // The record still holds the 60 that other accounts start with, so this battle
                // took no energy.
                Assert.Equal(60, run.Account.Egy);
                run.Run("wait 5");
                Assert.Equal("拖动屏幕瞄准", GameRun.Text("UI Root/Teach/tip1"));
                // Ten seconds in, the second tip shows and the Teach preference holds 2.
                run.Run("wait 5.1");
                Assert.True(GameRun.Active("UI Root/Teach/tip2"));
                Assert.Equal(2, PlayerPrefs.GetInt("Teach"));
                Fight(run);
                Assert.True(GameRun.Active(Finish + "/successTitle"));
                // Going back from the first win plays the second movie before the menu.
                Assert.Contains("[movie] movie02.mp4", run.Run("click " + Finish + "/success/back", "wait 1"));
                run.Run("click MainMenu/jimi/Continue", "wait 0.5");
                Assert.Equal("2/10", GameRun.Text(Round + "stageInfo/point"));
                Assert.Equal(1, run.Account.MainPve[0]);
                // The top bar shows the energy the server record holds.
                Assert.Equal(run.Account.Egy.ToString(), GameRun.Text("Splash(Clone)/Top/energy"));
            }
        }

        [Fact]
        public void ItemsAreUsedInBattleAndTakenFromTheRecord()
        {
            using (GameRun run = Start(1))
            {
                // Props 101 and 103, two of each, worn in slots 0 and 1.
                GiveProps(run, 101, 103);
                run.Run("click Splash(Clone)/GamePanel/MAIN/battlemode/stage", "wait 0.2", "click " + Round + "BattleField/points/point2", "wait 20");
                vp_PlayerDamageHandler hero = SmallLevelControl.Instance.getPlayerManager().GetPlayerDamageHandler();
                // By the end of the 20 s the hero has been hit, so the blood prop has something to
                // restore.
                Assert.True(hero.m_CurrentHealth < 1000);
                // The blood prop restores health to 1000 and leaves 1; the slow prop halves
                // timeScale.
                run.Run("click UI Root/HUD/operation/blood", "click UI Root/HUD/operation/slow");
                Assert.Equal(1000, hero.m_CurrentHealth);
                Assert.Equal("1", GameRun.Text("UI Root/HUD/operation/blood/num"));
                Assert.Equal(0.5f, Time.timeScale);
                // After 11 s the slow effect has ended and timeScale is 1 again.
                run.Run("wait 11");
                Assert.Equal(1f, Time.timeScale);
                run.Run("click UI Root/HUD/operation/pause");
                Assert.Equal(0f, Time.timeScale);
                // Returning from pause ends the battle as a loss; each prop used drops from 2 to 1
                // in the record.
                run.Run("click UI Root/HUD/PausePanel/return", "wait 3");
                Assert.True(GameRun.Active(Finish + "/failTitle"));
                Assert.Equal(1, PropCount(run, 101));
                Assert.Equal(1, PropCount(run, 103));
                run.Run("click " + Finish + "/fail/back", "wait 1");
                // After leaving, the client's count for 103 matches the record.
                Assert.Equal(1, InitData.instance.playerDatas.props.Single(p => p.id == 103).count);

                // grenade and ammo bought and worn from the prop bag's second and fourth rows
                const string Slot = "click " + Round + "infoContainer/InfoBg/bgExtraEquips/bgExtraEq", Row = "click " + Round + "ExtraEqBagPanel(Clone)/View/Grid/ExtraEqItem(Clone)";
                run.Run(Slot + "0", "wait 0.2", Row + "[2]/EquipButtons/ButtonBuy", "wait 0.2", Row + "[2]/EquipButtons/ButtonWear", "wait 0.2",
                        Slot + "1", "wait 0.2", Row + "[4]/EquipButtons/ButtonBuy", "wait 0.2", Row + "[4]/EquipButtons/ButtonWear", "wait 0.2",
                        "click " + Round + "ExtraEqBagPanel(Clone)/buttonBack");
                // The bought props replace 101 and 103 in both slots.
                Assert.Equal(new[] { 102, 104 }, run.Account.BattleProps);
                // A second of fire spends some ammo, so the reserve is below full before the ammo
                // prop is used.
                run.Run("click " + Round + "infoContainer/StartFight", "wait 10", "aim Zombie(Clone)", "send JoyStick AttackStart", "wait 1", "send JoyStick AttackStop");
                int reserve = int.Parse(GameRun.Text("UI Root/HUD/tips/reserve"));
                run.Run("click UI Root/HUD/operation/ammo", "wait 0.1");
                // The ammo prop adds 24 to the reserve.
                Assert.Equal(reserve + 24, int.Parse(GameRun.Text("UI Root/HUD/tips/reserve")));
                run.Run("click UI Root/HUD/operation/grenade", "wait 0.1");
                // Throwing the grenade switches to weapon 21 for about a second, then back to 1,
                // and its button hides.
                Assert.Equal(21, vp_FPWeaponHandler.Instance.CurrentWeaponID);
                run.Run("wait 1");
                Assert.Equal(1, vp_FPWeaponHandler.Instance.CurrentWeaponID);
                Assert.False(GameRun.Active("UI Root/HUD/operation/grenade"));
                Fight(run);
                // The record holds none of either, so the one bought of each was used up.
                Assert.Equal(0, PropCount(run, 102));
                Assert.Equal(0, PropCount(run, 104));
            }
        }

        // A sensitivity saved on the settings page turns the view that much faster in battle, and the
        // pause panel's slider changes it there.
        [Fact]
        public void TheChosenSensitivityIsSavedAndTurnsTheViewInBattle()
        {
            using (GameRun run = Start(1))
            {
                // The slider is set to 1 and saved on the settings page, then a battle is started
                // and given 16 s to begin.
                run.Run("click Splash(Clone)/Top/Settings", "wait 0.1", "slide Splash(Clone)/GamePanel/SETTINGS/rate 1", "click Splash(Clone)/GamePanel/SETTINGS/save",
                        "click Splash(Clone)/Top/Close", "click Splash(Clone)/GamePanel/MAIN/battlemode/stage", "wait 0.2", "click " + Round + "infoContainer/StartFight", "wait 16");
                Assert.Equal(1f, PlayerPrefs.GetFloat("sensitive_parcent"));
                // The turn at sensitivity 1, measured before the pause slider changes it.
                float fast = Turn();
                run.Run("click UI Root/HUD/operation/pause", "wait 0.1", "slide UI Root/HUD/PausePanel/sense 0", "click UI Root/HUD/PausePanel/continue");
                Assert.Equal(0f, PlayerPrefs.GetFloat("sensitive_parcent"));
                // The turn at 1 must be three times the turn at 0, to three decimal places.
                Assert.Equal(3f, fast / Turn(), 3);
            }
        }

        // How far the view turns in one frame of a small drag on the aiming stick.
        static float Turn()
        {
            float before = Camera.main.transform.eulerAngles.y;
            // A small rightward stick value held for exactly one frame, then released so later
            // frames do not turn.
            JoyStickController.instance.SetJoyStickMove(new Vector2(0.1f, 0f));
            Scene.Frame();
            JoyStickController.instance.SetJoyStickMove(Vector2.zero);
            // DeltaAngle handles the wrap at 360: 359 to 1 gives 2, not −358.
            return Mathf.DeltaAngle(before, Camera.main.transform.eulerAngles.y);
        }

        // The server checks what the client already believes: energy, progress, today's try, the key.
        [Fact]
        public void TheServerRefusesWhatTheRecordDoesNotAllow()
        {
            using (GameRun run = Start(3))
            {
                // Only the server record is lowered, so the client still sends the request; the
                // server refuses it, no scene loads, and 2 stays.
                run.Account.Egy = 2;
                string shown = run.Run("click Splash(Clone)/GamePanel/MAIN/battlemode/stage", "wait 0.2", "click " + Round + "infoContainer/StartFight", "wait 0.5", "show");
                Assert.Contains("体力不足", shown);
                Assert.DoesNotContain("[scene]", shown);
                Assert.Equal(2, run.Account.Egy);

                run.Account.Egy = 60;
                // The record's progress is set below level 4, so the start is refused and no
                // BattleKey is issued.
                run.Account.MainPve[0] = 1;
                Assert.Contains("关卡尚未开启", run.Run("click " + Round + "infoContainer/StartFight", "wait 0.5", "show"));
                Assert.Null(run.Account.BattleKey);

                // Restoring progress lets the battle start; replacing its key makes the server
                // refuse the end report, so no loss is counted.
                run.Account.MainPve[0] = 3;
                run.Run("click " + Round + "infoContainer/StartFight", "wait 8");
                run.Account.BattleKey = "ended";
                Assert.Contains("战斗已结束", run.Run("click UI Root/HUD/operation/pause", "click UI Root/HUD/PausePanel/return", "wait 3", "show"));
                Assert.Equal(0, run.Account.BattlesLost);

                run.Run("click " + Finish + "/fail/back", "wait 1", "click Splash(Clone)/Top/Close", "click Splash(Clone)/GamePanel/MAIN/battlemode/challangemode", "click Splash(Clone)/GamePanel/CHALLENGE/gold", "wait 0.2");
                // The record's daily fight time is set to now, so the server sees today's gold try
                // as used.
                run.Account.DailyFightTime = GameServer.Json.Unix(DateTime.Now);
                Assert.Contains("今日挑战次数已用完", run.Run("click Splash(Clone)/GamePanel/CHALLENGE_GOLD/infoContainer/StartFight", "wait 0.5", "show"));
            }
        }
    }
}
