// Tasks, achievements, daily login rewards and the free daily energy: the task screen's tabs, rows and
// round countdown, claiming a task's reward, the rounds and days of the daily tasks, the login rewards
// of the Award strip and the AwardDaily grid, and the free energy of AwardLogic.
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using LitJson;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RewardTests
    {
        /// <summary>
        /// A is the path prefix of the achievement screen; Daily and Main are the row grids of its
        /// daily-task panel and its main-line panel.
        /// </summary>
        const string A = "Splash(Clone)/GamePanel/ACHIEVE/";
        const string Daily = A + "DailyPanel/Scroll View/Grid";
        const string Main = A + "MainLinePanel/Scroll View/Grid";
        /// <summary>
        /// R is the path prefix of the reward screen; Grid and Strip are the parents of its
        /// login-reward day entries.
        /// </summary>
        const string R = "Splash(Clone)/GamePanel/REWARD/";
        const string Grid = R + "PanelBG/UIPanel/UIGrid";
        const string Strip = R + "PanelBG/PanelContainer/Strip";
        /// <summary>
        /// TaskBtn, Activity and Close are whole script steps for run.Run in its "click
        /// &lt;path&gt;" form, used alongside "wait &lt;seconds&gt;" steps.
        /// </summary>
        const string TaskBtn = "click Splash(Clone)/GamePanel/MAIN/Bottom/Taskbtn";
        const string Activity = "click Splash(Clone)/GamePanel/MAIN/activity";
        const string Close = "click Splash(Clone)/Top/Close";

        // The task row whose description starts with text.
        static Transform Row(string grid, string text)
        {
            // Walks the grid's direct children in order and returns the first whose Desc label
            // starts with text, or null when none does, so a caller's next Find throws. Prefix
            // matching lets callers leave out the "(done/target)" suffix, e.g. "爆头" matches
            // "爆头10次(0/10)". Every child must have a Desc label, or the lambda throws.
            return GameHost.Host.Find(grid).transform.Cast<Transform>()
                .FirstOrDefault(t => t.Find("Desc").GetComponent<UILabel>().text.StartsWith(text));
        }

        static string Label(Transform t, string path) { return t.Find(path).GetComponent<UILabel>().text; }

        /// <summary>
        /// Notify sends OnClick straight to the object without advancing frames, so each caller
        /// follows a Click with a wait step before asserting.
        /// </summary>
        static void Click(Transform t, string path) { UICamera.Notify(t.Find(path).gameObject, "OnClick", null); }

        // The texts of the tips on screen.
        static List<string> Tips()
        {
            // Each tip on screen is its own scene root named TipsPanel(Clone), so callers check
            // the list with Contains rather than expecting a single tip.
            return Scene.Roots.Where(r => r.name == "TipsPanel(Clone)").Select(r => r.GetComponent<Tips>().tiptext.text).ToList();
        }

        // A request of the player, as the client sends it.
        static int Send(GameRun run, string json)
        {
            // The openid and openkey of the run's account go in the form so the server applies the
            // request to this player; only the Ret code comes back.
            var form = new Dictionary<string, string> { { "openid", run.Account.OpenId }, { "openkey", run.Account.OpenKey } };
            return run.Server.Handle(JsonMapper.ToObject(json), form).Ret;
        }

        static int Seconds(string hms)
        {
            // Parses "h:m:s" into seconds, e.g. "03:59:30" gives 3*3600 + 59*60 + 30 = 14370;
            // fewer than three parts throws IndexOutOfRangeException, and a non-number throws
            // FormatException.
            int[] p = hms.Split(':').Select(int.Parse).ToArray();
            return p[0] * 3600 + p[1] * 60 + p[2];
        }

        [Fact]
        public void TheTaskScreenListsEachTaskWithItsProgressRewardsAndButtonAndTheRoundCountsDown()
        {
            using (var run = new GameRun())
            {
                // Set before QuickStart creates the player, so the main-line row for chapter 1
                // stage 5 shows the claim label while stage 10 stays unfinished.
                run.Server.NewPlayer.ClearedPoints = 5;
                run.QuickStart();
                // Thirty kills on task 3 make the kill row read 30/30 and also the cumulative-kill
                // achievement read 30/100, so one progress call counts toward both lists.
                run.Account.AddTaskProgress(3, 30);
                run.Run(TaskBtn, "wait 0.2");
                // The daily tab is the one shown when the screen opens.
                Assert.True(GameRun.Active(A + "DailyPanel"));
                Assert.False(GameRun.Active(A + "MainLinePanel"));
                Transform kills = Row(Daily, "击杀30个僵尸");
                Assert.Equal("击杀30个僵尸(30/30)", Label(kills, "Desc"));
                Assert.Equal("领取", Label(kills, "GetButton/Label"));
                Assert.Equal("coins", kills.Find("rewards/1/SingleReward(Clone)/icon").GetComponent<UISprite>().spriteName);
                Assert.Equal("500", Label(kills, "rewards/1/SingleReward(Clone)/num"));
                Transform heads = Row(Daily, "爆头");
                Assert.Equal("爆头10次(0/10)", Label(heads, "Desc"));
                Assert.Equal("未完成", Label(heads, "GetButton/Label"));
                // An unfinished row's button is disabled, not hidden.
                Assert.False(heads.Find("GetButton").GetComponent<UIButton>().isEnabled);
                Assert.Equal("AK47碎片*2", Label(Row(Daily, "使用机枪通关"), "rewards/2/SingleReward(Clone)/num"));
                // While the round's tasks are not all claimed, the time line shows this message
                // instead of a countdown.
                Assert.Equal("每日任务未全部完成", GameRun.Text(A + "time/Word"));

                run.Run("click " + A + "left/Button_MainLine", "wait 0.1");
                Assert.True(GameRun.Active(A + "MainLinePanel"));
                // The selected tab takes the ZP_tab sprite.
                Assert.Equal("ZP_tab", GameHost.Host.Find(A + "left/Button_MainLine").GetComponent<UISprite>().spriteName);
                Assert.Equal("累计击杀100个僵尸(30/100)", Label(Row(Main, "累计击杀"), "Desc"));
                Assert.Equal("领取", Label(Row(Main, "通关第1章第5关"), "GetButton/Label"));
                Assert.Equal("未完成", Label(Row(Main, "通关第1章第10关"), "GetButton/Label"));

                // every daily task of round 1 claimed: round 2 opens 4 hours after the day's first round
                foreach (TaskInfo t in run.Account.DoneTaskInfo) { t.num = t.cfg_num; t.got = true; }
                // Each task at its target count with got set, and TaskRound at 2, is the account
                // state after the round's last claim; reopening the screen then shows round 2's
                // reward of 800 and a countdown.
                run.Account.TaskRound = 2;
                run.Run(Close, TaskBtn, "wait 0.2");
                Assert.Equal("下次任务刷新时间为：", GameRun.Text(A + "time/Word"));
                Assert.Equal("800", Label(Row(Daily, "击杀30个僵尸"), "rewards/1/SingleReward(Clone)/num"));
                int left = Seconds(GameRun.Text(A + "time/Time"));
                // The range allows up to a minute between the round's start and this read, e.g.
                // 14370 seconds passes.
                Assert.InRange(left, 4 * 3600 - 60, 4 * 3600);
                // The real sleep crosses at least one second boundary, so after one more frame the
                // label must read fewer seconds than before.
                System.Threading.Thread.Sleep(1100);
                run.Run("wait 0.1");
                Assert.True(Seconds(GameRun.Text(A + "time/Time")) < left);
            }
        }

        [Fact]
        public void ClaimingAFinishedTaskAddsItsRewardsAndMarksItClaimedAndAnUnfinishedOneIsRefused()
        {
            using (var run = new GameRun())
            {
                run.QuickStart();
                // Ten headshots complete task 2, the only finished daily task in this test.
                run.Account.AddTaskProgress(2, 10);
                run.Run(TaskBtn, "wait 0.2");
                // the button of an unfinished task takes no touch: nothing is asked
                Click(Row(Daily, "成功解救人质"), "GetButton");
                run.Run("wait 0.1");
                Assert.Equal(2000, run.Account.Coins);

                Click(Row(Daily, "爆头10次"), "GetButton");
                run.Run("wait 0.1");
                // 2000 + 500 = 2500, plus one of prop 101, all from task 2's rewards.
                Assert.Equal(2500, run.Account.Coins);
                Assert.Equal(1, Equipment.PropCount(run.Account, 101));
                Assert.True(run.Account.DoneTaskInfo.Find(t => t.id == 2).got);
                // The server account, the top bar and the client's InitData copy must all agree
                // after the claim.
                Assert.Equal("2500", GameRun.Text("Splash(Clone)/Top/coins"));
                Assert.Equal(1, InitData.instance.playerDatas.props.Find(p => p.id == 101).count);
                Transform row = Row(Daily, "爆头10次");
                Assert.Equal("已领取", Label(row, "GetButton/Label"));
                // After a claim the row keeps the claimed label, but its button is hidden.
                Assert.False(row.Find("GetButton").gameObject.activeSelf);
                Assert.Contains("金币+500", Tips());

                // the server refuses a claimed, an unfinished and an unknown task
                Assert.Equal(ErrorCodes.TaskClaimed, Send(run, "{\"cmd\":\"achieve\",\"method\":\"getReward\",\"type\":1,\"id\":2}"));
                // With type 2 the same id 2 is unfinished, so the type chooses which task list the
                // id is looked up in; id 99 is in neither list.
                Assert.Equal(ErrorCodes.TaskUnfinished, Send(run, "{\"cmd\":\"achieve\",\"method\":\"getReward\",\"type\":2,\"id\":2}"));
                Assert.Equal(ErrorCodes.NoSuchTask, Send(run, "{\"cmd\":\"achieve\",\"method\":\"getReward\",\"type\":2,\"id\":99}"));
                // None of the three refused requests changes the coins.
                Assert.Equal(2500, run.Account.Coins);
            }
        }

        [Fact]
        public void ClaimingTheRoundsLastDailyTaskStartsTheNextRoundFourHoursOnAndANewDayStartsAgain()
        {
            using (var run = new GameRun())
            {
                // One in the morning, so adding three or four hours stays on the same day;
                // replacing Clock lets the test move server time without waiting.
                DateTime morning = DateTime.Today.AddHours(1);
                run.Server.Clock = () => morning;
                run.QuickStart();
                run.Account.AddTaskProgress(3, 30);
                run.Account.AddTaskProgress(2, 10);
                run.Account.AddTaskProgress(1, 1);
                run.Account.AddTaskProgress(4, 1);
                run.Account.AddTaskProgress(6, 2);
                run.Account.AddTaskProgress(5, 1);
                run.Run(TaskBtn, "wait 0.2");
                for (int i = 0; i < 5; i++)
                {
                    // Always clicking the first child works only because the grid puts a claimable
                    // row first after each claim; after five clicks every daily task is claimed.
                    Click(GameHost.Host.Find(Daily).transform.GetChild(0), "GetButton");
                    run.Run("wait 0.1");
                }
                Assert.Equal(2, run.Account.TaskRound);
                Assert.All(run.Account.DoneTaskInfo, t => Assert.True(t.got));
                // Achievement 6 shows progress 1 once the round's daily tasks are all claimed.
                Assert.Equal(1, run.Account.DoneAchieveInfo.Find(t => t.id == 6).num);

                // three hours on the round is still closed, four hours on it opens with fresh tasks
                run.Server.Clock = () => morning.AddHours(3);
                run.Run(Close, TaskBtn, "wait 0.2");
                // Three hours on, the round is still closed, so the row's button stays hidden.
                Assert.False(Row(Daily, "击杀30个僵尸").Find("GetButton").gameObject.activeSelf);
                run.Server.Clock = () => morning.AddHours(4);
                run.Run(Close, TaskBtn, "wait 0.2");
                Assert.Equal("击杀30个僵尸(0/30)", Label(Row(Daily, "击杀30个僵尸"), "Desc"));
                // Progress is added, then the screen is reopened so the row is redrawn with an
                // active button before it is clicked; round 2 pays 800 instead of 500.
                run.Account.AddTaskProgress(3, 30);
                run.Run(Close, TaskBtn, "wait 0.2");
                int coins = run.Account.Coins;
                Click(Row(Daily, "击杀30个僵尸"), "GetButton");
                run.Run("wait 0.1");
                Assert.Equal(coins + 800, run.Account.Coins);

                // the next day: round 1 again, the achievements keep their progress
                run.Server.Clock = () => morning.AddDays(1);
                run.Run(Close, TaskBtn, "wait 0.2");
                Assert.Equal(1, run.Account.TaskRound);
                Assert.Equal("500", Label(Row(Daily, "击杀30个僵尸"), "rewards/1/SingleReward(Clone)/num"));
                Assert.Equal("累计击杀100个僵尸(60/100)", Label(Row(Main, "累计击杀"), "Desc"));
            }
        }

        // The button label of each login-reward day under the strip or the grid, in child order.
        static string[] Days(string parent)
        {
            // Every child must hold Single_Award/GetButton/Label, or Find returns null and the
            // lambda throws.
            return GameHost.Host.Find(parent).transform.Cast<Transform>().Select(t => Label(t, "Single_Award/GetButton/Label")).ToArray();
        }

        [Fact]
        public void TodaysLoginRewardIsClaimedOnceAndTheDayCountMovesByOne()
        {
            using (var run = new GameRun())
            {
                run.QuickStart();
                run.Run(Activity, "wait 0.2");
                // On a new account day 1 can be claimed and day 2 is not open, and the Daily_Have
                // marker on the main screen is shown.
                Assert.Equal(new[] { "领取", "未开放" }, Days(Grid).Take(2));
                Assert.True(GameHost.Host.Find("Splash(Clone)/GamePanel/MAIN/activity/Daily_Have").GetComponent<UISprite>().enabled);
                Transform strip = GameHost.Host.Find(Strip).transform;
                Click(strip.GetChild(0), "Single_Award/GetButton");
                run.Run("wait 0.1");
                // 2000 + 1000 = 3000 from day 1's reward.
                Assert.Equal(3000, run.Account.Coins);
                Assert.Equal(1, run.Account.DailyRewardDays);
                Assert.Equal("3000", GameRun.Text("Splash(Clone)/Top/coins"));
                Assert.Equal("已领取", Label(strip.GetChild(0), "Single_Award/GetButton/Label"));
                Assert.Contains("金币+1000", Tips());

                // the grid was drawn before the claim: its day 1 still asks, and the server says no
                Click(GameHost.Host.Find(Grid).transform.GetChild(0), "Single_Award/GetButton");
                run.Run("wait 0.1");
                // The refusal reaches the player as a tip, and the coins stay at 3000.
                Assert.Contains("您今天已经领取过了哦!", Tips());
                Assert.Equal(3000, run.Account.Coins);

                run.Run(Close, Activity, "wait 0.2");
                // Reopening redraws both views from the client data, whose nowadays is now 1, and
                // the Daily_Have marker goes off.
                Assert.Equal(1, InitData.instance.playerDatas.dailyreward.nowadays);
                Assert.Equal(new[] { "已领取", "未开放", "未开放" }, Days(Grid).Take(3));
                Assert.Equal(new[] { "已领取", "未开放" }, Days(Strip).Take(2));
                Assert.False(GameHost.Host.Find("Splash(Clone)/GamePanel/MAIN/activity/Daily_Have").GetComponent<UISprite>().enabled);
            }
        }

        [Fact]
        public void TheNextDayTheNextLoginRewardAndTheFreeEnergyComeBack()
        {
            using (var run = new GameRun())
            {
                run.QuickStart();
                run.Run(Activity, "wait 0.2");
                Click(GameHost.Host.Find(Grid).transform.GetChild(0), "Single_Award/GetButton");
                // Day 1 is claimed from the grid; the energy panel is then opened and its free
                // energy claimed in one script.
                run.Run("wait 0.1", "click " + R + "left/Energy_Button", "click " + R + "EnergyPanel/EgyBtn", "wait 0.1");
                Assert.Equal(1, run.Account.DailyRewardDays);
                Assert.Equal(0, run.Account.CanGetEgy);
                // Moving both claim times back 24 hours (in seconds) makes the server treat the
                // last claims as yesterday, without touching its clock.
                run.Account.DailyRewardTime -= 24 * 3600;
                run.Account.EgyGiftTime -= 24 * 3600;

                // A second client with the same server and data path logs in again through intro,
                // start, server pick and enter, so it loads state the server has already moved on.
                using (var again = new GameRun(run.Server, run.DataPath))
                {
                    again.Run(GameRun.Intro, "click MainMenu/StartGame", "wait 1", "click MainMenu/ServerPickPanel/main/Enter", "wait 1");
                    again.Run(Activity, "wait 0.2");
                    Assert.Equal(new[] { "已领取", "领取", "未开放" }, Days(Grid).Take(3));
                    Click(GameHost.Host.Find(Grid).transform.GetChild(1), "Single_Award/GetButton");
                    again.Run("wait 0.1");
                    // After day 2's claim, prop 101 stands at two, both on the server account and
                    // in the client data.
                    Assert.Equal(2, Equipment.PropCount(run.Account, 101));
                    Assert.Equal(2, InitData.instance.playerDatas.props.Find(p => p.id == 101).count);
                    Assert.Equal(new[] { "已领取", "已领取", "未开放" }, Days(Grid).Take(3));
                    // can_get_egy 1 in the client data is what turns the energy button back to the
                    // claim label.
                    Assert.Equal(1, InitData.instance.playerDatas.can_get_egy);
                    again.Run("click " + R + "left/Energy_Button");
                    Assert.Equal("领取", GameRun.Text(R + "EnergyPanel/EgyBtn/Get_btn_label"));
                }
            }
        }

        // The strip's day titles, left to right on screen.
        static string[] StripDays()
        {
            // Ordering by x position rather than child order gives the days as they sit on screen.
            return GameHost.Host.Find(Strip).transform.Cast<Transform>().OrderBy(t => t.localPosition.x)
                .Select(t => Label(t, "Single_Award/title")).ToArray();
        }

        [Fact]
        public void TheStripOpensOnTheLastDaysNearTheEndAndInDayOrderAfterADrag()
        {
            using (var run = new GameRun())
            {
                // QuickEnter creates the account first so DailyRewardDays can be set; EnterGame
                // then makes the client load the 29 claimed days.
                run.Run(GameRun.Intro, "send MainMenu QuickEnter", "wait 1");
                run.Account.DailyRewardDays = 29;
                run.Run("send MainMenu EnterGame", "wait 1", Activity, "wait 0.2");
                string[] last = { "第24天", "第25天", "第26天", "第27天", "第28天", "第29天", "第30天" };
                GameObject strip = GameHost.Host.Find(Strip);
                // With 29 days claimed the page opens with days 26 to 30 first on screen, not at
                // day 1.
                Assert.Equal(last.Skip(2), StripDays().Take(5));
                Assert.Equal("领取", Label(strip.transform.GetChild(4), "Single_Award/GetButton/Label"));

                // a finger drags the strip right by more than a day, then the page is shown again
                Input.mousePosition = new Vector3(100, 50, 0);
                UICamera.Notify(strip, "OnPress", true);
                run.Run("wait 0.1");
                Input.mousePosition = new Vector3(200, 50, 0);
                run.Run("wait 0.1");
                UICamera.Notify(strip, "OnPress", false);
                // After the drag the seven left-most entries are days 24 to 30 in order.
                Assert.Equal(last, StripDays().Take(7));
                // Reopening the screen puts the strip back to its opening position.
                run.Run(Close, Activity, "wait 0.2");
                Assert.Equal(last.Skip(2), StripDays().Take(5));
            }
        }

        [Fact]
        public void TheFreeEnergyIsClaimedOnceADayAndTheButtonGreys()
        {
            using (var run = new GameRun())
            {
                run.QuickStart();
                run.Run(Activity, "wait 0.2", "click " + R + "left/Energy_Button");
                // The energy button swaps the day panel out for the energy panel.
                Assert.True(GameRun.Active(R + "EnergyPanel"));
                Assert.False(GameRun.Active(R + "PanelBG"));
                Assert.Equal("领取", GameRun.Text(R + "EnergyPanel/EgyBtn/Get_btn_label"));
                run.Run("click " + R + "EnergyPanel/EgyBtn", "wait 0.1");
                // The starting energy of 60 plus DailyEnergy, on both the server account and the
                // top bar.
                Assert.Equal(60 + GameServer.Tasks.DailyEnergy, run.Account.Egy);
                Assert.Equal((60 + GameServer.Tasks.DailyEnergy).ToString(), GameRun.Text("Splash(Clone)/Top/energy"));
                Assert.Equal("已领取", GameRun.Text(R + "EnergyPanel/EgyBtn/Get_btn_label"));
                // A claimed energy button is tinted grey at half brightness with full alpha.
                Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1), GameHost.Host.Find(R + "EnergyPanel/EgyBtn/Background").GetComponent<UISprite>().color);
                Assert.Contains(MyText.egy + "+" + GameServer.Tasks.DailyEnergy, Tips());

                // the greyed button takes no touch, and the server refuses a second claim today
                run.Run("click " + R + "EnergyPanel/EgyBtn", "wait 0.1");
                // The second click sends nothing, and a direct request is refused with
                // DayRewardTaken; energy is unchanged.
                Assert.Equal(ErrorCodes.DayRewardTaken, Send(run, "{\"cmd\":\"dayreward\",\"method\":\"getEgy\"}"));
                Assert.Equal(60 + GameServer.Tasks.DailyEnergy, run.Account.Egy);
            }
        }
    }
}
