// The battle scenes LevelManager loads through DPLoadScreen: "LoadScreen" (an empty loading scene),
// the story maps M_Map_<n> and sniper maps S_Map_<n>, and the challenge maps Challenge_Map (gold) and
// Challenge_Survive (survival and boss). Each holds the map's tagged markers ("Point/PSP", ...), the
// battle UI under "UI Root" (UIControl with its buttons, the crosshair, the HUD labels, pause menu,
// result panel GameFinsh, the trial panel, caution tips and the tutorial tips), the aiming stick
// "JoyStick" (JoyStickController with its fire/reload/switch/zoom buttons) and, last, "LevelControl"
// with SmallLevelControl, whose Awake starts the battle. The prefabs it spawns: the UFPS hero (camera with
// the guns 1-21 under it, 21 the grenade), the sniper hero (GunHanddle with the sniper guns 21-23),
// the enemies (one prefab per model id, its AI with the animator clips whose events deal the
// damage, body and head colliders tagged Zombie and ZombieHead) and the hostage.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameHost
{
    public static partial class Scenes
    {
        static partial void LoadScreen()
        {
            Root("LoadScreen").SetActive(true);
        }

        static partial void BattleScene(string level)
        {
            GameObject points = Root("Points");
            if (level.StartsWith("M_Map_") || level.StartsWith("S_Map_")) LevelMarkers(points, level[0] == 'S', int.Parse(level.Substring(6)));
            else
            {
                Marker(points, "PSP", "Point/PSP", new Vector3(0, 0, 0));
                Marker(points, "PLAP", "Point/PLAP", new Vector3(0, 0, 20));
                Marker(points, "CZSP1", "Point/CZSP1", new Vector3(-3, 0, 22));
                Marker(points, "CZSP2", "Point/CZSP2", new Vector3(3, 0, 22));
                Marker(points, "CZTP", "Point/CZTP", new Vector3(0, 0, 0));
            }
            points.SetActive(true);
            BattleUI().SetActive(true);

            GameObject control = Root("LevelControl");
            var c = control.AddComponent<SmallLevelControl>();
            c.playerGameObject = new[] { HeroPrefab(), SniperPrefab() };
            c.enemyPrefabs = new GameObject[17];
            for (int i = 0; i < c.enemyPrefabs.Length; i++) c.enemyPrefabs[i] = EnemyPrefab(i + 1);
            c.hostagePrefags = new[] { HostagePrefab() };
            control.SetActive(true);
        }

        static void Marker(GameObject parent, string name, string tag, Vector3 at)
        {
            GameObject m = Child(parent, name);
            m.tag = tag;
            m.transform.position = at;
        }

        // The markers of every level on this map, named as GameDataGetTool matches them (letter, level
        // number, "_", index), in one layout: the start, its shooting points (a second one faces right),
        // two enemy spawns ahead, the hostage near the last point (ahead of it) and the helper's spot.
        static void LevelMarkers(GameObject parent, bool sniper, int map)
        {
            foreach (ChapterPlayConfig chapter in InitData.chapterPlayConfigDic.Values)
                foreach (PlayTypeCofig cfg in (sniper ? chapter.sniperPlayConfigDic : chapter.mainPlayConfigDic).Values)
                {
                    if (cfg.mapId != map) continue;
                    int l = cfg.levelNumber;
                    Marker(parent, "P" + l + "_1", "Point/PSP", new Vector3(0, 0, 0));
                    Marker(parent, "S" + l + "_1", "Point/SP", new Vector3(0, 0, 4));
                    Marker(parent, "L" + l + "_1", "Point/PLAP", new Vector3(0, 0, 30));
                    if (cfg.zombieSpawnDic.Count > 1)
                    {
                        Marker(parent, "S" + l + "_2", "Point/SP", new Vector3(0, 0, 8));
                        Marker(parent, "L" + l + "_2", "Point/PLAP", new Vector3(20, 0, 8));
                    }
                    Marker(parent, "Z" + l + "_1", "Point/ZSP", new Vector3(2, 0, 28));
                    Marker(parent, "Z" + l + "_2", "Point/ZSP", new Vector3(-2, 0, 30));
                    Marker(parent, "H" + l + "_1", "Point/HSP", new Vector3(2, 0, 10));
                    Marker(parent, "A" + l + "_1", "Point/ASP", new Vector3(4, 0, 6));
                }
        }

        // "UI Root": its camera, the HUD with UIControl and the panels.
        static GameObject BattleUI()
        {
            GameObject root = Root("UI Root");
            Child(root, "Camera").AddComponent<Camera>();
            GameObject hud = Child(root, "HUD");
            hud.AddComponent<AudioSource>();
            var ui = hud.AddComponent<UIControl>();
            ui.operationPanel = Child(hud, "operation");
            ui.grenadeButton = Button(hud, "operation/grenade", ui, "ThrowGrenadeButtonOnClick").GetComponent<UIButton>();
            ui.grenadeNumber = Add<UILabel>(hud, "operation/grenade/num");
            ui.addBloodButton = Button(hud, "operation/blood", ui, "AddBloodButtonClick").GetComponent<UIButton>();
            ui.bloodNumber = Add<UILabel>(hud, "operation/blood/num");
            ui.addAmmoButton = Button(hud, "operation/ammo", ui, "AddAmmoButtonClick").GetComponent<UIButton>();
            ui.addAmmoNumber = Add<UILabel>(hud, "operation/ammo/num");
            ui.slowTimeButton = Button(hud, "operation/slow", ui, "TimeSlowButtonClick").GetComponent<UIButton>();
            ui.slowTimeNumber = Add<UILabel>(hud, "operation/slow/num");
            foreach (UIButton b in new[] { ui.grenadeButton, ui.addBloodButton, ui.addAmmoButton, ui.slowTimeButton }) b.gameObject.SetActive(false);
            Button(hud, "operation/pause", ui, "PauseButtonOnClick");
            ui.m_fastTurnBtn = Button(hud, "operation/fastturn", ui, "FastTurn");
            ui.m_fastTurnBtn.SetActive(false);
            GameObject stick = Joystick(root, hud);
            ui.uiTipsPanel = Child(hud, "tips");
            ui.bloodSlider = Add<UISlider>(hud, "tips/blood");
            ui.bloodSlider.value = 1f;
            ui.gunIcon = Add<UISprite>(hud, "tips/gun");
            ui.currentWeaponAmmoNumber = Add<UILabel>(hud, "tips/ammo");
            ui.currentWeaponRemainAmmoNumber = Add<UILabel>(hud, "tips/reserve");
            ui.roundLabel = Add<UILabel>(hud, "round");
            Button(hud, "Anchor_TopLeft/ButtonTest/win", ui, "TestWinGame");
            Button(hud, "Anchor_TopLeft/ButtonTest/lose", ui, "TestLoseGame");
            ui.uiPausePanel = PausePanel(hud, ui);
            ui.onReturning = Child(hud, "returning");
            ui.onReturning.SetActive(false);
            ui.m_ZoomCrosshair = Child(hud, "zoomCrosshair");
            ui.m_ZoomCrosshair.SetActive(false);
            ui.m_MonsterIndicator = Child(hud, "MonsterIndicator");
            ui.m_MonsterIndicator.tag = "MonsterIndicator";
            for (int i = 1; i <= 6; i++) Add<UISprite>(ui.m_MonsterIndicator, "arrow" + i).gameObject.SetActive(false);
            GameObject headshot = Placeholders.Prefab("HeadShotTip");
            headshot.AddComponent<UILabel>().text = "爆头!";
            headshot.AddComponent<AutoDestroy>();
            ui.uiTips = headshot;
            ui.gameFinshPanel = ResultPanel(hud);
            LevelHud(root);
            Caution(root, stick);
            TeachTips(root);
            TrialPanel(root);
            Child(root, "SnipeHint").AddComponent<AutoHide>();
            stick.SetActive(true);
            return root;
        }

        // The aiming stick and its buttons, a root of its own ("JoyStick"): fire (held), reload,
        // switch gun, zoom (tagged ZoomButton); the crosshair is in the HUD.
        static GameObject Joystick(GameObject root, GameObject hud)
        {
            GameObject stick = Root("JoyStick");
            var j = stick.AddComponent<JoyStickController>();
            GameObject cross = Child(hud, "crosshair");
            var x = cross.AddComponent<UICrosshair>();
            foreach (string s in new[] { "left", "right", "up", "down" }) Add<UISprite>(cross, s);
            x.leftSprite = Child(cross, "left").GetComponent<UISprite>();
            x.rightSprite = Child(cross, "right").GetComponent<UISprite>();
            x.upSprite = Child(cross, "up").GetComponent<UISprite>();
            x.downSprite = Child(cross, "down").GetComponent<UISprite>();
            x.reloadIcon = Add<UISprite>(cross, "reload");
            x.progressLabel = Add<UILabel>(cross, "reload/time");
            x.reloadIcon.gameObject.SetActive(false);
            j.crosshar = x;
            string[][] buttons = { new[] { "Fire", "AttackStart", "AttackStop" }, new[] { "Reload", "Reload", "" }, new[] { "Switch", "SwitchGun", "" }, new[] { "Zoom", "Zoom", "" } };
            foreach (string[] b in buttons)
            {
                var button = Add<JoyStickButton>(stick, b[0]);
                button.down_Method_Name = b[1];
                button.up_Method_Name = b[2];
            }
            Child(stick, "Zoom").tag = "ZoomButton";
            return stick;
        }

        static GameObject PausePanel(GameObject hud, UIControl ui)
        {
            GameObject pause = Child(hud, "PausePanel");
            pause.AddComponent<TweenScale>();
            pause.AddComponent<PauseMenu>();
            Button(pause, "continue", ui, "Pause_OnButtonContinue");
            Button(pause, "return", ui, "Pause_OnButtonReturn");
            var sense = Child(pause, "sense").AddComponent<SensitiveManager>();
            Add<UISlider>(pause, "sense").onChange.Add(new EventDelegate(sense, "SetValue"));
            Add<UIToggle>(pause, "music").gameObject.AddComponent<MusicSwitch>();
            Add<UIToggle>(pause, "effect").gameObject.AddComponent<EffectSwitch>();
            pause.SetActive(false);
            return pause;
        }

        // GameFinsh: the title, "chapter-level", up to three rewards and the buttons of each outcome.
        static GameObject ResultPanel(GameObject hud)
        {
            GameObject p = Child(hud, "GameFinsh");
            var g = p.AddComponent<GameFinsh>();
            g.panelTween = p.AddComponent<TweenScale>();
            g.successTitle = Add<UILabel>(p, "successTitle").gameObject;
            g.successTitle.GetComponent<UILabel>().text = "任务成功";
            g.failTitle = Add<UILabel>(p, "failTitle").gameObject;
            g.failTitle.GetComponent<UILabel>().text = "任务失败";
            g.failTip = Child(p, "failTip");
            g.successAward = Child(p, "successAward");
            g.rewards = new UILabel[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject slot = Child(g.successAward, "reward" + i);
                g.rewards[i] = Add<UILabel>(slot, "text");
                foreach (string icon in new[] { "coinsicon", "gunicon", "equipicon" }) Add<UISprite>(slot, icon).gameObject.SetActive(false);
            }
            g.levelLable = Add<UILabel>(p, "level/label");
            Add<UILabel>(p, "level/lable").text = "关卡";
            Child(p, "level/lable").SetActive(false);
            g.mainOrSniperSuccessBtn = Child(p, "success");
            Button(p, "success/next", g, "OnButtonNext");
            Button(p, "success/back", g, "OnButtonBack");
            Button(p, "success/weapon", g, "toWuqi");
            Button(p, "success/equip", g, "toZhuangbei");
            g.mainOrSniperFailBtn = Child(p, "fail");
            Button(p, "fail/again", g, "OnButtonAgain");
            Button(p, "fail/back", g, "OnButtonBack");
            g.challengeBtn = Child(p, "challenge");
            Button(p, "challenge/sure", g, "OnButtonSure");
            g.backSuc = Child(p, "success/back");
            g.backFail = Child(p, "fail/back");
            g.newUserUI = Child(p, "NewUser");
            var guide = g.newUserUI.AddComponent<NewUserManager>();
            guide.click_button = Add<ClickDelegate>(g.newUserUI, "click");
            guide.show_text = Add<UILabel>(g.newUserUI, "text");
            foreach (GameObject o in new[] { g.newUserUI, g.mainOrSniperSuccessBtn, g.mainOrSniperFailBtn, g.challengeBtn }) o.SetActive(false);
            p.SetActive(false);
            return p;
        }

        // YY_LevelHUD: the wave tip, the challenge timer and the off-screen monster note.
        static void LevelHud(GameObject root)
        {
            GameObject h = Child(root, "LevelHUD");
            var l = h.AddComponent<YY_LevelHUD>();
            l.remainLabel = Add<UILabel>(h, "remain");
            l.ShootPointLabel = Add<UILabel>(h, "point");
            l.turnLable = Add<UILabel>(h, "turn");
            l.Tips = Add<UILabel>(h, "tips");
            l.Times = Add<UILabel>(h, "time");
            l.Times.gameObject.SetActive(false);
            l.ClipsNumber = Add<UILabel>(h, "clips");
            l.AmmoNuber = Add<UILabel>(h, "ammo");
            l.MonsterIndicatorInfo = Add<UILabel>(h, "monster");
            l.MonsterIndicatorInfo.text = "身后有僵尸";
        }

        static void Caution(GameObject root, GameObject joystick)
        {
            GameObject c = Child(root, "CautionTips");
            foreach (string l in new[] { "Panel/top/name", "Panel/center/Label" }) Add<UILabel>(c, l);
            Add<UISprite>(c, "Panel/center/icon/Sprite");
            Child(c, "mask");
            c.AddComponent<CautionTips>().JoystickObj = joystick;
        }

        // The battle tutorial's tips (aim, fire, reload, switch gun; the sniper's zoom).
        static void TeachTips(GameObject root)
        {
            GameObject t = Child(root, "Teach");
            string[] tips = { "拖动屏幕瞄准", "按住开火键射击", "点击换弹", "点击切换武器", "点击开镜，瞄准后射击" };
            var teach = t.AddComponent<Teach>();
            teach.TipsObj = new GameObject[tips.Length];
            for (int i = 0; i < tips.Length; i++)
            {
                UILabel label = Add<UILabel>(t, "tip" + (i + 1));
                label.text = tips[i];
                teach.TipsObj[i] = label.gameObject;
                label.gameObject.SetActive(false);
            }
        }

        // The in-battle trial (GunTrialManager with UI off): after the level's try time the trial gun
        // or prop is shown for five seconds, then handed over.
        static void TrialPanel(GameObject root)
        {
            GameObject t = Child(root, "GunTrial");
            var m = t.AddComponent<GunTrialManager>();
            TrialParts(t, m);
        }

        // What GunTrialManager and GiftShowPanel show: the gun part (name, grade, five stats, the
        // model's spot) or the prop part (icon, description).
        internal static void TrialParts(GameObject t, MonoBehaviour m)
        {
            var f = new Dictionary<string, object>();
            GameObject main = Child(t, "controls");
            f["_mainPart"] = main;
            f["_title"] = Add<UILabel>(main, "title");
            f["_gunPart"] = Child(main, "gun");
            f["level"] = Add<UILabel>(main, "gun/level");
            f["_features"] = Array.ConvertAll(new[] { "fire", "atk", "spd", "clip", "load" }, n => Add<UILabel>(main, "gun/" + n));
            f["uipos"] = Child(main, "gun/pos").transform;
            GameObject prop = Child(main, "prop");
            f["_tryPropPart"] = prop;
            f["_propPic"] = Add<UISprite>(prop, "icon");
            f["_propDesc"] = Add<UILabel>(prop, "desc");
            Add<UILabel>(prop, "Label");
            Child(main, "Mask");
            Child(main, "Background/BtnTry");
            foreach (var kv in f) m.GetType().GetField(kv.Key).SetValue(m, kv.Value);
            prop.SetActive(false);
            main.SetActive(false);
        }

        // The UFPS hero: event handler, weapon handler, inventory, damage handler, the walk to the
        // shooting points; the first-person camera (the main camera) with the weapon camera and the
        // guns under it, gun id = place from 1 (21 is the grenade).
        static GameObject HeroPrefab()
        {
            GameObject hero = Placeholders.Prefab("Player");
            hero.tag = "Player";
            hero.AddComponent<AudioSource>();
            hero.AddComponent<vp_FPPlayerEventHandler>();
            hero.AddComponent<vp_FPWeaponHandler>();
            hero.AddComponent<vp_SimpleInventory>();
            hero.AddComponent<vp_PlayerDamageHandler>();
            hero.AddComponent<NavMeshAgent>();
            var manager = hero.AddComponent<NormalPlayerManager>();
            GameObject camera = Child(hero, "FPSCamera");
            camera.tag = "MainCamera";
            camera.transform.localPosition = new Vector3(0, 1.6f, 0);
            manager.mainCamera = camera.AddComponent<Camera>();
            manager.playerCamera = camera.AddComponent<vp_FPCamera>();
            Add<Camera>(camera, "WeaponCamera");
            for (int id = 1; id <= 21; id++)
            {
                GameObject gun = Child(camera, id == 21 ? "Grenade" : "Gun" + id);
                gun.AddComponent<vp_FPWeapon>();
                gun.AddComponent<vp_FPWeaponShooter>();
                gun.AddComponent<vp_FPWeaponReloader>();
                gun.SetActive(false);
            }
            var walk = hero.AddComponent<PlayerNavigation>();
            walk.playerCameraTransform = camera.transform;
            return hero;
        }

        // The sniper hero: the gun handle with the three sniper rifles (each firing its bullet).
        static GameObject SniperPrefab()
        {
            GameObject hero = Placeholders.Prefab("SniperPlayer");
            hero.tag = "Player";
            hero.AddComponent<AudioSource>();
            var handle = hero.AddComponent<GunHanddle>();
            var fps = hero.AddComponent<FPSController>();
            hero.AddComponent<FPSInputControllerMobile>();
            hero.AddComponent<NavMeshAgent>();
            var manager = hero.AddComponent<SniperPlayerManager>();
            manager.fpsInputControll = fps;
            GameObject camera = Child(hero, "Camera");
            camera.tag = "MainCamera";
            camera.transform.localPosition = new Vector3(0, 1.6f, 0);
            manager.mainCamera = camera.AddComponent<Camera>();
            int[] ids = { 21, 22, 23 };
            handle.Guns = new GameObject[ids.Length];
            for (int i = 0; i < ids.Length; i++)
            {
                GameObject g = Child(camera, "Gun" + ids[i]);
                var gun = g.AddComponent<Gun>();
                gun.GunID = ids[i];
                gun.Bullets = Child(g, "Bullet");
                gun.Bullets.AddComponent<AS_Bullet>().ParticleHit = Child(g, "Bullet/Hit");
                handle.Guns[i] = g;
            }
            var walk = hero.AddComponent<PlayerNavigation>();
            walk.playerCameraTransform = camera.transform;
            return hero;
        }

        // An enemy of a model id: its AI (the runner a dog that speeds up when hit, the fat one a
        // zombie that changes form, the bosses reviving once), the walk, the damage handler (back to
        // the pool 4-5 s after death), the animator whose attack clip deals the damage (SendDamage),
        // whose death clip lays the hit zones down out of the line of fire, whose hit clip ends the
        // flinch and whose revive clip ends the change, the off-screen arrow, and the hit zones the
        // shots find.
        static GameObject EnemyPrefab(int model)
        {
            GameObject e = Placeholders.Prefab("Zombie");
            e.AddComponent<AudioSource>();
            e.AddComponent<NavMeshAgent>();
            var damage = e.AddComponent<EnemyDameHander>();
            damage.MinDeathDelay = 4f;
            damage.MaxDeathDelay = 5f;
            damage.render = Add<SkinnedMeshRenderer>(e, "mesh");
            Type ai = model == 2 ? typeof(DogAI) : model == 4 ? typeof(YakuAI) : model >= 16 ? typeof(TotalHorrorAI) : typeof(ZombieAI);
            e.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController()
                .AddState("IsDeath", 2f).Pose("body", Quaternion.Euler(-90f, 0f, 0f)).Pose("head", Quaternion.Euler(-90f, 0f, 0f))
                .AddState("IsRevive", 1.5f, (1.4f, ai == typeof(YakuAI) ? "Callback_Drawsort" : "Revive_End"))
                .AddState("IsHit", 0.4f, (0.35f, "Hit_End"))
                .AddState("IsAttack", 1f, (0.5f, "SendDamage"), (0.95f, "Attack_End"));
            e.AddComponent(ai);
            e.AddComponent<ZomIndicator>();
            HitZone(e, "body", "Zombie", new Vector3(0, 0.75f, 0), new Vector3(0.6f, 1.5f, 0.5f));
            HitZone(e, "head", "ZombieHead", new Vector3(0, 1.65f, 0), new Vector3(0.3f, 0.3f, 0.3f));
            return e;
        }

        static void HitZone(GameObject e, string name, string tag, Vector3 center, Vector3 size)
        {
            GameObject zone = Child(e, name);
            zone.tag = tag;
            var box = zone.AddComponent<BoxCollider>();
            box.center = center;
            box.size = size;
            zone.AddComponent<ZombieHitBody>().RootObject = e;
        }

        // The hostage: its health, the hit and death animations and the health bar over its head.
        static GameObject HostagePrefab()
        {
            GameObject h = Placeholders.Prefab("Hostage");
            h.tag = "Hostage";
            h.AddComponent<vp_DamageHandler>();
            h.AddComponent<Animator>();
            h.AddComponent<HostageAnimation>();
            Child(h, "Hud").transform.localPosition = new Vector3(0, 2.2f, 0);
            GameObject bar = Placeholders.Prefab("HostageHP");
            Add<UISlider>(bar, "container/hp");
            Add<Camera>(bar, "camera");
            h.AddComponent<HostageHUD>().HpHUD = bar;
            return h;
        }
    }
}
