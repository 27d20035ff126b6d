// The battle area of the menu scene. ROUND holds BattleField with StageChoose (the story chapters, ten
// stage points), SNIPER_STAGE holds BattleField with SnipChoose (three points a chapter); both pages
// share one layout: the points, the stage info and rewards, the firepower labels, the two gun slots
// and two prop slots (opening the weapon and prop bags), the start button, the page arrows and the
// low-firepower popup. CHALLENGE_GOLD holds ChallengeGold, CHALLENGE_SURVIVAL ChallengeSurvival and
// CHALLENGE_BOSS ChallengeBoss, at the child paths they look up (right/..., middle/...,
// infoContainer/...). The splash holds the gun trial's after-battle offer (GunTrialManager with UI
// set): the buy button runs TryGunFinish, the mask closes it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameHost
{
    public static partial class Scenes
    {
        static partial void BattlePages(GameObject splash, PageController pc)
        {
            if (!Array.Exists(splash.GetComponentsInChildren<Camera>(true), c => c.name == "CharacterCamera")) Add<Camera>(splash, "CharacterCamera");
            StagePage(pc.pages[PageController.ROUND], typeof(StageChoose), 10);
            StagePage(pc.pages[PageController.SNIPER_STAGE], typeof(SnipChoose), 3);
            GoldPage(pc.pages[PageController.CHALLENGE_GOLD]);
            SurvivalPage(pc.pages[PageController.CHALLENGE_SURVIVAL].AddComponent<ChallengeSurvival>());
            ChallengeBoss boss = pc.pages[PageController.CHALLENGE_BOSS].AddComponent<ChallengeBoss>();
            SurvivalPage(boss);
            boss.Enemy_Models = new GameObject[17];
            for (int i = 0; i < boss.Enemy_Models.Length; i++) boss.Enemy_Models[i] = Placeholders.Prefab("Enemy" + (i + 1));
            boss.SpinWithMouse = Add<SpinWithMouse>(boss.gameObject, "middle/spin");
            boss.model2DPoint = Child(boss.gameObject, "middle/point").transform;
            TrialOffer(splash);
        }

        // StageChoose and SnipChoose have the same inspector fields; they are set by name.
        static void StagePage(GameObject page, Type script, int points)
        {
            GameObject field = Child(page, "BattleField");
            field.AddComponent<AudioSource>();
            var s = (MonoBehaviour)field.AddComponent(script);
            var f = new Dictionary<string, object>();
            GameObject box = Child(field, "points");
            for (int i = 0; i < points; i++)
            {
                GameObject p = Child(box, "point" + (i + 1));
                p.AddComponent<UISprite>();
                var t = p.AddComponent<ToggleStagePoint>();
                t.index = i;
                t.initStateSprite = Add<UISprite>(p, "init");
                t.toggleStateSprite = Add<UISprite>(p, "choose");
                t.tweenRotateGameObject = Add<TweenRotation>(p, "ring").gameObject;
                Child(p, "init").AddComponent<TweenRotation>();
                var click = new EventDelegate(s, "UpdateSelectHandler");
                click.parameters[0].obj = t;
                p.GetComponent<UIButton>().onClick.Add(click);
            }
            f["battleContainer"] = box;
            f["mainContainer"] = field;
            field.AddComponent<UISprite>();
            f["lockContainer"] = Child(field, "lock");
            GameObject[] popups = Popups(field);
            f["viewFireNotEnough"] = popups[0];
            f["viewMissionFailed"] = popups[1];
            f["btnStartFight"] = Button(page, "infoContainer/StartFight", s, "OnStartFightingPressed").GetComponent<UIButton>();
            f["btnPrevButton"] = Button(page, "prev", s, "OnButtonPrevHandler");
            f["btnNextButton"] = Button(page, "next", s, "OnButtonNextHandler");
            f["effectMove"] = Add<LightMove>(page, "light");
            f["lbCurrentFire"] = Add<UILabel>(page, "infoContainer/InfoBg/bgFireInfo/LbCurrent");
            f["lbRecommendFire"] = Add<UILabel>(page, "infoContainer/InfoBg/bgFireInfo/LbNeed");
            f["lbTargetDesc"] = Add<UILabel>(page, "infoContainer/InfoBg/bgTarget/LbTargetDesc");
            f["stageInfo"] = Child(page, "stageInfo");
            f["lbStageDesc"] = Add<UILabel>(page, "stageInfo/title");
            f["lbPointDesc"] = Add<UILabel>(page, "stageInfo/point");
            var bonus = new GameObject[3];
            for (int i = 0; i < bonus.Length; i++)
            {
                bonus[i] = Child(page, "infoContainer/InfoBg/bgRewards/award" + i);
                foreach (string l in new[] { "name", "count", "random" }) Add<UILabel>(bonus[i], l);
                Add<UISprite>(bonus[i], "icon");
            }
            f["stageBonus"] = bonus;
            string[] wear = { "ChangeMyWeapon1", "ChangeMyWeapon2" }, props = { "ChangeMyExtraEq1", "ChangeMyExtraEq2" };
            GameObject[] guns = GunSlots(page, s, wear), extras = PropSlots(page, s, props, out UISprite[] photos, out UILabel[] values);
            f["guns"] = guns;
            f["extraProps"] = extras;
            f["propPhotoes"] = photos;
            f["propValues"] = values;
            f["weaponBagPrefab"] = WeaponBagPrefab();
            f["extraEqBagPrefab"] = ExtraEqBagPrefab();
            if (script == typeof(StageChoose))
            {
                f["giftGunPrefab"] = GiftPrefab("GiftGun");
                f["giftTicketsPrefab"] = GiftPrefab("GiftTickets");
            }
            foreach (var kv in f) script.GetField(kv.Key).SetValue(s, kv.Value);
        }

        // The low-firepower and mission-failed popups, hidden, at the names the scripts look them up by
        // when their inspector fields are unset.
        static GameObject[] Popups(GameObject parent)
        {
            GameObject[] popups = { Child(parent, "firenotenough"), Child(parent, "MissionFailed") };
            foreach (GameObject popup in popups) popup.SetActive(false);
            return popups;
        }

        // The two gun slots: the gun's name, icon and title, or the empty background.
        static GameObject[] GunSlots(GameObject page, MonoBehaviour s, string[] methods)
        {
            var guns = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                string path = "infoContainer/InfoBg/bgEquips/bgEq" + i;
                guns[i] = methods != null ? Button(page, path, s, methods[i]) : Child(page, path);
                guns[i].AddComponent<UIToggle>();
                Add<UILabel>(guns[i], "LbEqInfo");
                Add<UISprite>(guns[i], "bgEqIcon");
                Add<UISprite>(guns[i], "bgTitle/Sprite");
                Child(guns[i], "bgChange");
                Child(guns[i], "noEquipBg");
            }
            return guns;
        }

        // The two prop slots: the prop's icon and count, or the "add" mark.
        static GameObject[] PropSlots(GameObject page, MonoBehaviour s, string[] methods, out UISprite[] photos, out UILabel[] values)
        {
            var slots = new GameObject[2];
            photos = new UISprite[2];
            values = new UILabel[2];
            for (int i = 0; i < 2; i++)
            {
                string path = "infoContainer/InfoBg/bgExtraEquips/bgExtraEq" + i;
                slots[i] = methods != null ? Button(page, path, s, methods[i]) : Child(page, path);
                slots[i].AddComponent<UISprite>();
                slots[i].AddComponent<UIToggle>();
                Child(slots[i], "bgAdd");
                photos[i] = Add<UISprite>(slots[i], "icon");
                values[i] = Add<UILabel>(slots[i], "num");
            }
            return slots;
        }

        // A gift preview (GiftShowPanel): the gift gun turning with its stats, or the gift prop.
        static GameObject GiftPrefab(string name)
        {
            GameObject gift = Placeholders.Prefab(name);
            TrialParts(gift, gift.AddComponent<GiftShowPanel>());
            return gift;
        }

        // The daily gold challenge: the day's random gun on show, the target and today's tries.
        static void GoldPage(GameObject page)
        {
            page.AddComponent<AudioSource>();
            var g = page.AddComponent<ChallengeGold>();
            g.modelLabels = Array.ConvertAll(new[] { "quality", "name", "fire" }, n => Add<UILabel>(page, "middle/" + n));
            foreach (string l in new[] { "infoContainer/InfoBg/bgTarget/LbTargetDesc", "middle/GunInfo/lbName", "right/desc/Label", "right/times/Label" }) Add<UILabel>(page, l);
            Add<UIButton>(page, "infoContainer/StartFight");
            GunSlots(page, g, null);
            g.point = Child(page, "middle/point").transform;
            g.purple = new Color(0.6f, 0.2f, 0.9f);
            g.blue = new Color(0.2f, 0.5f, 1f);
        }

        // The survival (and boss) challenge: one tab per stage with its tries left, the stage's
        // target and unlock tip, the loadout slots and the start button.
        static void SurvivalPage(ChallengeSurvival c)
        {
            GameObject page = c.gameObject;
            page.AddComponent<AudioSource>();
            foreach (string l in new[] { "right/desc/Label", "right/times/Label", "right/stageTip/Label", "infoContainer/InfoBg/bgFireInfo/LbCurrent", "infoContainer/InfoBg/bgFireInfo/LbNeed" }) Add<UILabel>(page, l);
            Add<UIButton>(page, "infoContainer/StartFight");
            Child(page, "right/tabs/Grid").AddComponent<UIGrid>();
            Child(page, "middle");
            GameObject[] popups = Popups(page);
            c.viewFireNotEnough = popups[0];
            c.viewMissionFailed = popups[1];
            GameObject tab = Placeholders.Prefab("tab");
            tab.AddComponent<UISprite>();
            foreach (string l in new[] { "lbName", "lbCnt", "lbCntStr" }) Add<UILabel>(tab, l);
            Add<UISprite>(tab, "monsterIcon");
            Child(tab, "lock");
            c.prefabTab = tab;
            c.guns = GunSlots(page, c, null);
            c.extraProps = PropSlots(page, c, null, out c.propPhotoes, out c.propValues);
            c.weaponBagPrefab = WeaponBagPrefab();
            c.extraEqBagPrefab = ExtraEqBagPrefab();
            c.colorNormal = Color.white;
            c.colorDark = Color.gray;
        }

        // After a battle with a trial, the offer to buy the trial gun (or prop) at its discount.
        static void TrialOffer(GameObject splash)
        {
            GameObject offer = Child(splash, "GunTrial");
            var m = offer.AddComponent<GunTrialManager>();
            m.UI = true;
            m._mainPart = Child(offer, "controls");
            m._title = Add<UILabel>(offer, "controls/title");
            m.level = Add<UILabel>(offer, "controls/gun/level");
            m._features = Array.ConvertAll(new[] { "fire", "atk", "spd", "clip", "load" }, n => Add<UILabel>(offer, "controls/gun/" + n));
            m._gunPart = Child(offer, "controls/gun");
            m._tryPropPart = Child(offer, "controls/prop");
            m._propPic = Add<UISprite>(offer, "controls/prop/icon");
            m._propDesc = Add<UILabel>(offer, "controls/prop/desc");
            m.uipos = Child(offer, "controls/gun/pos").transform;
            foreach (string p in new[] { "old", "new" }) Add<UILabel>(offer, "controls/Price/" + p + "/priceLabel");
            Child(offer, "controls/Mask");
            Button(offer, "controls/Buy", m, "TryGunFinish");
            m._tryPropPart.SetActive(false);
            m._mainPart.SetActive(false);
        }
    }
}
