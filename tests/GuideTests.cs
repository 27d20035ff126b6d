// The tutorial guides: the first stage's gift-gun guide after a new account's first battle, the task
// guide of stage 2-2 handing on to the equipment guide, the sniper guide of stage 2-5, the challenge
// guide once the last stage is won, the PvP guide once stage 4-5 is won; each step shows its text over
// the highlighted button (Splash/NewUser) and a finger on the highlight moves it on; the server's
// record keeps each guide's step and end, read at login so that a guide shows only once.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GuideTests
    {
        const string Guide = "Splash(Clone)/NewUser/";
        const string Round = "Splash(Clone)/GamePanel/ROUND/";

        // Each text in turn is the shown step's; a finger on the highlight (the click area forwards
        // the highlighted button's action) does what the step asks and the guide moves on.
        static void Follow(GameRun run, params string[] steps)
        {
            foreach (string text in steps)
            {
                Assert.True(GameRun.Active(Guide + "Sprite_GuildCutOutBg"));
                Assert.Equal(text, GameRun.Text(Guide + "text"));
                run.Run("click " + Guide + "Sprite_GuildCutOutBg", "wait 0.5");
            }
        }

        // The record's "step/end" of a guide.
        static string Saved(GameRun run, string guide)
        {
            LitJson.JsonData g = run.Account.Guide[guide];
            return (int)g["step"] + "/" + (int)g["end"];
        }

        // The chapters before the given one won, that one cleared up to the given point, with the guns
        // (by default the machine gun and the sniper rifle).
        static GameRun InChapter(int chapter, int cleared, params int[] guns)
        {
            var run = new GameRun();
            run.Server.NewPlayer.ClearedPoints = (chapter - 1) * 10 + cleared;
            run.Server.NewPlayer.Guns = new List<int>(guns.Length > 0 ? guns : new[] { 9, 21 });
            run.QuickStart();
            return run;
        }

        // Wins the next story stage and goes back to the stage select.
        static void WinNext(GameRun run)
        {
            run.Run("click Splash(Clone)/GamePanel/MAIN/battlemode/stage", "wait 0.2", "click " + Round + "infoContainer/StartFight", "wait 0.2",
                "click " + Round + "BattleField/firenotenough/buttons/StillStart", "wait 1");
            Win(run);
        }

        // Fights the battle until it is won and goes back.
        static void Win(GameRun run)
        {
            const string finish = "UI Root/HUD/GameFinsh";
            for (int i = 0; i < 200 && !GameRun.Active(finish); i++)
            {
                if (GameRun.Active("UI Root/CautionTips/Panel")) run.Run("key Mouse0");
                Vector3 eye = Camera.main.transform.position;
                if (UnityEngine.Object.FindObjectsOfType<EnemyDameHander>().Any(z => z.m_CurrentHealth > 0 && Vector3.Distance(z.transform.position, eye) < 9))
                    run.Run("aim Zombie(Clone)", "send JoyStick AttackStart", "wait 1.5", "send JoyStick AttackStop");
                else run.Run("wait 0.5");
            }
            Assert.True(GameRun.Active(finish + "/successTitle"));
            run.Run("wait 3", "click " + finish + "/success/back", "wait 1");
        }

        [Fact]
        public void ANewAccountsGiftGunGuideLeadsFromTheGiftToTheFight()
        {
            using (var run = new GameRun(firstBattle: true))
            {
                run.QuickStart();
                Win(run);
                run.Run("click MainMenu/jimi/Continue", "wait 0.5");
                Assert.Equal("AK47", GameRun.Text(Round + "GiftGun(Clone)/controls/title"));
                Assert.NotNull(run.Account.FindGun(6));
                Assert.Equal("0/0", Saved(run, "StageGuiderF1_1"));

                run.Run("click " + Round + "GiftGun(Clone)/controls/Background/BtnTry", "wait 0.1");
                Follow(run, "选择要更换的枪械", "点击装备按钮", "点击返回按钮");
                Assert.Equal(6, run.Account.BattleGuns[0]);
                Assert.Equal("开始战斗", GameRun.Text(Guide + "text"));
                Assert.Contains("[scene] M_Map_1", run.Run("click " + Guide + "Sprite_GuildCutOutBg", "wait 1"));
                Assert.Equal("3/1", Saved(run, "StageGuiderF1_1"));
            }
        }

        // Stage 2-2 also gives the lottery tickets (its reward), which spin the prize wheel.
        [Fact]
        public void AfterStageTwoTwoTheTaskGuideHandsOnToTheEquipmentGuideAndTheTicketsSpinTheWheel()
        {
            using (GameRun run = InChapter(2, 1))
            {
                WinNext(run);
                Assert.Equal(1, GameServer.Equipment.PropCount(run.Account, 363));
                Assert.Equal("0/0", Saved(run, "StageGuiderF2_2"));
                Follow(run, "返回主菜单", "恭喜完成任务！进入任务奖励界面", "领取成就奖励，获得装备", "返回主菜单");
                Assert.Equal("3/1", Saved(run, "StageGuiderF2_2"));
                Assert.Equal("1/0", Saved(run, "EquipGuiderF2_2"));
                Follow(run, "进入装备页面穿戴装备", "点击穿戴装备", "点击穿戴装备", "返回装备页面", "强化一次");
                Assert.False(GameRun.Active("Splash(Clone)/NewUser"));
                Assert.Equal("5/1", Saved(run, "EquipGuiderF2_2"));
                Assert.Equal(411, run.Account.Equip[0, 0].id);
                Assert.Equal(1, run.Account.Equip[0, 0].sl);

                run.Run("click Splash(Clone)/Top/Close", "click Splash(Clone)/GamePanel/MAIN/Bottom/tanbao", "wait 1",
                    "click Splash(Clone)/GamePanel/LOTTERY/LotteryInfo/center/onebutton", "wait 5");
                Assert.Equal(0, GameServer.Equipment.PropCount(run.Account, 363));
                Assert.True(GameRun.Active("Splash(Clone)/GamePanel/LOTTERY/awardone"));
            }
        }

        // Stage 2-5 opens the sniper mode, whose guide has the account buy its first sniper rifle.
        [Fact]
        public void TheSniperGuideOpensTheModeAndBuysTheFirstRifle()
        {
            using (GameRun run = InChapter(2, 4, 9))
            {
                WinNext(run);
                Follow(run, "返回主界面", "进入狙击模式", "购买一把狙击枪", "点击购买", "点击返回按钮");
                Assert.NotNull(run.Account.FindGun(21));
                Assert.Equal("开始战斗", GameRun.Text(Guide + "text"));
                Assert.Contains("[scene] S_Map_", run.Run("click " + Guide + "Sprite_GuildCutOutBg", "wait 1"));
                Assert.Equal("4/1", Saved(run, "SnipGuiderF2_5"));
            }
        }

        [Fact]
        public void TheChallengeGuideShowsTheModeOnceTheLastStageIsWon()
        {
            using (GameRun run = InChapter(2, 9))
            {
                WinNext(run);
                Assert.Equal("0/0", Saved(run, "ChalGuiderF2_10"));
                Follow(run, "返回主界面", "挑战模式开启！更多挑战等着你");
                Assert.True(GameRun.Active("Splash(Clone)/GamePanel/CHALLENGE"));
                Assert.False(GameRun.Active("Splash(Clone)/NewUser"));
                Assert.Equal("1/1", Saved(run, "ChalGuiderF2_10"));
            }
        }

        [Fact]
        public void ThePvPGuideShowsTheModeOnceStageFourFiveIsWon()
        {
            using (GameRun run = InChapter(4, 4))
            {
                WinNext(run);
                Assert.Equal("0/0", Saved(run, "PvPGuiderF4_5"));
                Follow(run, "返回主界面", "对战模式开启！与人竞技乐无穷");
                Assert.True(GameRun.Active("Splash(Clone)/GamePanel/PVP"));
                Assert.Equal("点击挑战", GameRun.Text(Guide + "text"));
                Assert.Equal("1/1", Saved(run, "PvPGuiderF4_5"));
            }
        }

        // The record is read at login: a guide once begun (here left at its first step) is not shown
        // again when its stage is opened after a restart.
        [Fact]
        public void AGuideOnceBegunIsNotShownAgainAfterARestart()
        {
            using (var run = new GameRun())
            {
                run.QuickStart();
                run.Run("click Splash(Clone)/GamePanel/MAIN/battlemode/stage", "wait 0.2");
                Assert.NotNull(UnityEngine.Object.FindObjectOfType<GiftShowPanel>());
                using (var again = new GameRun(run.Server, run.DataPath))
                {
                    again.Run(GameRun.Intro, "click MainMenu/StartGame", "wait 1", "click MainMenu/ServerPickPanel/main/Enter", "wait 1",
                        "click Splash(Clone)/GamePanel/MAIN/battlemode/stage", "wait 0.5");
                    Assert.True(GameRun.Active(Round + "BattleField"));
                    Assert.Null(UnityEngine.Object.FindObjectOfType<GiftShowPanel>());
                    Assert.False(GameRun.Active("Splash(Clone)/NewUser"));
                    Assert.Equal("0/0", Saved(again, "StageGuiderF1_1"));
                }
            }
        }
    }
}
