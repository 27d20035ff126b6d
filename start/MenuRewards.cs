// The reward pages of the menu scene: ACHIEVE (Achieve: the main-line and daily tabs, a grid each of
// task rows with RewardShow, the round's countdown) and REWARD (AwardLogic: the daily-gift and
// free-energy panels; in the daily-gift panel the AwardDaily grid of login rewards, where the new-user
// guide looks for "PanelBG/UIPanel/UIGrid", and the dragged Award strip in its clip "PanelContainer"),
// and the lobby's reward markers.
using System;
using UnityEngine;

namespace GameHost
{
    public static partial class Scenes
    {
        static partial void RewardPages(GameObject splash, PageController pc)
        {
            if (splash.GetComponentInChildren<EffectManager>(true) == null) Add<EffectManager>(splash, "Effect");
            GameObject lobby = pc.pages[PageController.MAIN];
            Add<UISprite>(lobby, "activity/Daily_Have").spriteName = "redpoint";
            Add<UISprite>(lobby, "Bottom/Taskbtn/Achieve_Have").spriteName = "redpoint";
            AchievePage(pc.pages[PageController.ACHIEVE]);
            RewardPage(pc.pages[PageController.REWARD]);
        }

        static void AchievePage(GameObject page)
        {
            var a = page.AddComponent<Achieve>();
            a.MainLine = Button(page, "left/Button_MainLine", a, "PressMainLine").AddComponent<UISprite>();
            a.Daily = Button(page, "left/Button_Daily", a, "PressDaily").AddComponent<UISprite>();
            Add<UISprite>(page, "left/Button_MainLine/haveAward_mainline").spriteName = "haveAward";
            Add<UISprite>(page, "left/Button_Daily/haveAward_daily").spriteName = "haveAward";
            a.MainLinePanel = Child(page, "MainLinePanel");
            a.Grid = Add<UIGrid>(page, "MainLinePanel/Scroll View/Grid").gameObject;
            a.DailyPanel = Child(page, "DailyPanel");
            a.Grid2 = Add<UIGrid>(page, "DailyPanel/Scroll View/Grid").gameObject;
            a.Time = Add<UILabel>(page, "time/Time");
            a.Time_Word = Add<UILabel>(page, "time/Word");

            // A task row: its description (tagged "details"), three reward points and the claim button.
            GameObject row = Placeholders.Prefab("AchieveItem");
            row.AddComponent<UIWidget>();
            var show = row.AddComponent<RewardShow>();
            Add<UILabel>(row, "Desc").gameObject.tag = "details";
            show.rewardPoints = Array.ConvertAll(new[] { "1", "2", "3" }, s => Child(row, "rewards/" + s).transform);
            Button(row, "GetButton", show, "Onclicked");
            show.currentBtn = Add<UILabel>(row, "GetButton/Label");
            a.item = row;

            GameObject reward = Placeholders.Prefab("SingleReward");
            var sr = reward.AddComponent<SingleReward>();
            sr.icon = Add<UISprite>(reward, "icon");
            sr.label = Add<UILabel>(reward, "num");
            a.single_reward = reward;
        }

        static void RewardPage(GameObject page)
        {
            var logic = page.AddComponent<AwardLogic>();
            logic.leftContainer = Child(page, "left").transform;
            Button(page, "left/Gift_Button", logic, "OnDailyPressed").AddComponent<UISprite>();
            Button(page, "left/Energy_Button", logic, "OnEnergyPressed").AddComponent<UISprite>();
            GameObject daily = Child(page, "PanelBG");
            GameObject energy = Child(page, "EnergyPanel");
            logic.Panels = new[] { daily, energy };
            logic.EgyBtn = Button(energy, "EgyBtn", logic, "GetEnergy2Net");
            Add<UILabel>(energy, "EgyBtn/Get_btn_label");
            Add<UISprite>(energy, "EgyBtn/Background");
            energy.SetActive(false);

            GameObject day = DayRewardPrefab();
            var grid = daily.AddComponent<AwardDaily>();
            grid.Gird = Add<UIGrid>(daily, "UIPanel/UIGrid").gameObject;
            grid.singleAwardPrefab = day;

            UIPanel clip = Add<UIPanel>(daily, "PanelContainer");
            clip.baseClipRegion = new Vector4(0f, 0f, 500f, 120f);
            GameObject stripObject = Child(daily, "PanelContainer/Strip");
            stripObject.AddComponent<UISprite>();
            var strip = stripObject.AddComponent<Award>();
            strip.awards_GO = new System.Collections.Generic.List<GameObject>();
            strip.singleAward = day;
            strip.refObj = clip.transform;
        }

        // One day of the login rewards (Item): its title, the reward's icon and count, and the claim
        // button under "Single_Award", where the guide points ("GetButton", beside "GdPoint").
        static GameObject DayRewardPrefab()
        {
            GameObject day = Placeholders.Prefab("SingleAward");
            day.AddComponent<UIWidget>().width = 100;
            var item = day.AddComponent<Item>();
            item.title = Add<UILabel>(day, "Single_Award/title");
            item.icon = Add<UISprite>(day, "Single_Award/icon");
            item.num = Add<UILabel>(day, "Single_Award/num");
            item.button = Add<UIButton>(day, "Single_Award/GetButton");
            item.buttonText = Add<UILabel>(day, "Single_Award/GetButton/Label");
            Child(day, "Single_Award/GdPoint");
            return day;
        }
    }
}
