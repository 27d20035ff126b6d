// The "MainMenu3D" scene: Init (no SDK flag set), the login/start menu with InitData, and mainUI,
// whose ShowUI instantiates the "Splash" prefab: the menu UI with TestClick, MainSplash, the dialog,
// the new-user guide and PageController with one object per page constant.
using System;
using UnityEngine;

namespace GameHost
{
    public static partial class Scenes
    {
        // The page objects' names, in PageController's page-constant order.
        public static readonly string[] PageNames =
        {
            "MAIN", "WEAPON", "ROUND", "CHAACTER", "PVP", "GUILD", "CHAT", "STORE", "ACHIEVE", "RANK", "VIP",
            "SETTINGS", "REWARD", "SNIPER_STAGE", "LOTTERY", "SUB_WEAPON", "FIRST_CHARGE", "CHALLENGE",
            "CHALLENGE_GOLD", "CHALLENGE_SURVIVAL", "CHALLENGE_BOSS"
        };

        /// <summary>
        /// Builds the menu scene in three roots: Lights, the Init object, and MainMenu, whose
        /// components reference each other through fields set here rather than through lookups.
        /// </summary>
        static void MainMenu3D()
        {
            GameObject lights = Root("Lights");
            Child(lights, "uilight").AddComponent<Light>();
            Child(lights, "wealight").AddComponent<Light>();
            // The tag lets Unity's Camera.main return this camera.
            Child(lights, "MainCamera").AddComponent<Camera>().tag = "MainCamera";

            GameObject initRoot = Root("Init");
            var init = initRoot.AddComponent<Init>();
            init.language = Language.ZHCN;
            // The loader objects are created under Init so the Init script holds references to
            // both the container and its nested "loadanim" transform.
            init.loadthings = Child(initRoot, "loadthings");
            init.loadanim = Child(initRoot, "loadthings/loadanim").transform;

            GameObject menu = Root("MainMenu");
            // Init keeps the menu root in this field, so the menu can stay inactive here and be
            // shown later.
            init.MainMenu = menu;
            var data = menu.AddComponent<InitData>();
            data.loading = Child(menu, "loading");
            data.UnRegisteredPack = Child(menu, "UnRegisteredPack");
            // Each Button call binds the named method on the given script to that object's click;
            // these three act on data, the InitData component.
            Button(menu, "UnRegisteredPack/QuickEnter", data, "QuickEnter");
            Button(menu, "UnRegisteredPack/Load", data, "EnterLoad");
            Button(menu, "UnRegisteredPack/Register", data, "EnterRegister");
            // The start, retry and change-account buttons are kept in fields, unlike the three
            // pack buttons, so they can be switched on and off one by one.
            data.startGameBtn = Button(menu, "StartGame", data, "PickServer");
            data.retryBtn = Button(menu, "Retry", data, "Retry");
            data.changeAccountBtn = Button(menu, "ChangeAccount", data, "ChangeAccount");
            // The pack and the three buttons are wired first and then hidden; the array only lets
            // one loop switch off all four.
            foreach (GameObject b in new[] { data.UnRegisteredPack, data.startGameBtn, data.retryBtn, data.changeAccountBtn }) b.SetActive(false);
            // The server picker is built and hidden inside ServerPickPanel and handed back to
            // InitData.
            data.ServerPickPanel = ServerPickPanel(menu, data);
            data.createNamePanel = Child(menu, "CreateName");
            data.createName = Add<UIInput>(menu, "CreateName/Input");
            Button(menu, "CreateName/Random", data, "SetRandomName");
            Button(menu, "CreateName/Enter", data, "EnterGameFromCreateName");
            // The input, Random and Enter are wired under CreateName before the panel is hidden,
            // so they are ready when it opens.
            data.createNamePanel.SetActive(false);
            data.pm = Add<PlayMovie>(menu, "Movie");
            // The Continue button is bound to EnterRealGame before its parent "jimi" is stored as
            // a Transform and hidden.
            Button(menu, "jimi/Continue", data, "EnterRealGame");
            data.jimi = Child(menu, "jimi").transform;
            data.jimi.gameObject.SetActive(false);
            // RorL is a prefab object, not a child of the menu; InitData gets the template.
            data.RorL = LoginPrefab();
            // mainUI starts inactive, and its ShowUI gets the Splash prefab as the UI it enters.
            GameObject mainUI = Child(menu, "mainUI");
            mainUI.SetActive(false);
            mainUI.AddComponent<ShowUI>().enterUI = SplashPrefab();
            data.mainUI = mainUI;
            menu.SetActive(false);  // Init.EnableMenu shows it

            // Lights and Init are switched on last, after every field above has been set and the
            // menu has been hidden.
            lights.SetActive(true);
            initRoot.SetActive(true);
        }

        // The server picker that InitAllData opens: the recommended server, "change" lists the servers.
        static GameObject ServerPickPanel(GameObject menu, InitData data)
        {
            GameObject panel = Child(menu, "ServerPickPanel");
            var pick = panel.AddComponent<PickServer>();
            pick.serverType = Add<UILabel>(panel, "main/type");
            pick.ServerName = Add<UILabel>(panel, "main/name");
            pick.mainPanel = Child(panel, "main");
            // Enter calls EnterGame on InitData, while Change, Retry and Close go to the
            // PickServer script on the panel itself.
            Button(panel, "main/Enter", data, "EnterGame");
            Button(panel, "main/Change", pick, "ChangeServer");
            pick.retryBtn = Button(panel, "Retry", pick, "GetUserServerInfo");
            pick.serverlistPanel = Child(panel, "list");
            pick.myserverGrid = Add<UIGrid>(panel, "list/mine").gameObject;
            pick.allserverGrid = Add<UIGrid>(panel, "list/all").gameObject;
            Button(panel, "list/Close", pick, "Close");
            // The list starts hidden, so an opened panel shows the main part with the recommended
            // server first.
            pick.serverlistPanel.SetActive(false);
            // The template row for each server entry carries its icon, area and name labels, plus
            // a UIButton so entries can be clicked.
            GameObject row = Placeholders.Prefab("server");
            var prop = row.AddComponent<GetServerProperty>();
            prop.icon = Add<UILabel>(row, "icon");
            prop.area = Add<UILabel>(row, "area");
            prop.name = Add<UILabel>(row, "name");
            row.AddComponent<UIButton>();
            pick.single_server = row;
            panel.SetActive(false);
            return panel;
        }

        // The account login/register panel InitData instantiates (RorL).
        static GameObject LoginPrefab()
        {
            GameObject rorl = Placeholders.Prefab("RorL");
            var m = rorl.AddComponent<RorLManager>();
            m.loadPanel = Child(rorl, "Load");
            m.loadAccount = Add<UIInput>(rorl, "Load/Account");
            m.loadPassword = Add<UIInput>(rorl, "Load/Password");
            Button(rorl, "Load/Enter", m, "Load");
            Button(rorl, "Load/GotoRegister", m, "GotoRegister");
            Button(rorl, "Load/QuickEnter", m, "QuickEnter");
            m.registerPanel = Child(rorl, "Register");
            m.registerAccount = Add<UIInput>(rorl, "Register/Account");
            m.registerPassword = Add<UIInput>(rorl, "Register/Password");
            m.confirmPassword = Add<UIInput>(rorl, "Register/Confirm");
            // The register Enter button calls RandLoad; its UIButton, not its GameObject, is kept
            // in registerbtn.
            m.registerbtn = Button(rorl, "Register/Enter", m, "RandLoad").GetComponent<UIButton>();
            Button(rorl, "Register/Back", m, "BacktoLoad");
            // Both panels start hidden.
            m.loadPanel.SetActive(false);
            m.registerPanel.SetActive(false);
            return rorl;
        }

        // The menu UI: top bar, dialog, new-user guide and the pages.
        static GameObject SplashPrefab()
        {
            GameObject splash = Placeholders.Prefab("Splash");
            splash.AddComponent<AudioSource>();
            var click = splash.AddComponent<TestClick>();
            GameObject game = Child(splash, "GamePanel");
            var pc = game.AddComponent<PageController>();
            // The array is sized from PageNames, and the loop fills slot i with the object named
            // PageNames[i]. For example, slot 11 is "SETTINGS", so
            // pc.pages[PageController.SETTINGS] finds the right page only if that constant is 11.
            pc.pages = new GameObject[PageNames.Length];
            for (int i = 0; i < PageNames.Length; i++) pc.pages[i] = Child(game, PageNames[i]);
            // The page container starts hidden, and TestClick keeps it in gamePanel.
            game.SetActive(false);
            click.gamePanel = game;

            GameObject top = Child(splash, "Top");
            var values = top.AddComponent<MainSplash>();
            values.goldValue = Add<UILabel>(top, "coins");
            values.diamondValue = Add<UILabel>(top, "cash");
            values.energyLabel = Add<UILabel>(top, "energy");
            // The currency and energy buttons go to TestClick, while Settings, Close and Rank
            // below go to PageController.
            Button(top, "coinsAdd", click, "OnGoldAddPressed");
            Button(top, "cashAdd", click, "OnDiamondAddPressed");
            Button(top, "energyAdd", click, "OnBuyEgy");
            Button(top, "energy", click, "OnEgyTipsPressed");
            // The energy tip carries EgyLabel and starts hidden; pressing "energy" calls
            // OnEgyTipsPressed.
            click.egytips = Child(top, "egytips");
            click.egytips.AddComponent<EgyLabel>();
            click.egytips.SetActive(false);
            click.settingsBtn = Button(top, "Settings", pc, "OnSettingsPressed");
            click.CloseBtn = Button(top, "Close", pc, "ClosePage");
            click.RankBtn = Button(top, "Rank", pc, "OnRankPressed");

            GameObject dialog = Child(splash, "Dialog");
            var dm = dialog.AddComponent<DialogManager>();
            // The manager sits on the outer Dialog object with the mask; dm.dialog is the inner
            // "Dialog" child that holds Sure and Cancel.
            dm.dialog = Child(dialog, "Dialog");
            dm.mask = Child(dialog, "mask");
            Button(dialog, "Dialog/Sure", dm, "OKClicked");
            Button(dialog, "Dialog/Cancel", dm, "CancelClicked");

            // The new-user guide starts hidden, and TestClick keeps it in newUserUI.
            GameObject guide = Child(splash, "NewUser");
            guide.AddComponent<NewUserManager>();
            guide.SetActive(false);
            click.newUserUI = guide;

            // The lobby, settings and challenge-entry pages are built here first. Each area filler
            // after them then gets both the splash and pc, so it can reach its pages and add
            // objects to the splash.
            MainPage(pc, pc.pages[PageController.MAIN]);
            SettingsPage(pc.pages[PageController.SETTINGS]);
            ChallengePage(pc, pc.pages[PageController.CHALLENGE]);
            StorePages(splash, pc);
            WeaponPages(splash, pc);
            EquipmentPages(splash, pc);
            RewardPages(splash, pc);
            SocialPages(splash, pc);
            BattlePages(splash, pc);
            PvpPages(splash, pc);
            GuidePages(splash, pc);
            // ChatLogic is added only when no filler above has already put one on the chat page,
            // so this step never adds a second one.
            if (pc.pages[PageController.CHAT].GetComponent<ChatLogic>() == null) pc.pages[PageController.CHAT].AddComponent<ChatLogic>();
            return splash;
        }

        // Each area's pages and their scripts, in a file of its own.
        static partial void StorePages(GameObject splash, PageController pc);
        static partial void WeaponPages(GameObject splash, PageController pc);
        static partial void EquipmentPages(GameObject splash, PageController pc);
        static partial void RewardPages(GameObject splash, PageController pc);
        static partial void SocialPages(GameObject splash, PageController pc);
        static partial void BattlePages(GameObject splash, PageController pc);
        static partial void PvpPages(GameObject splash, PageController pc);
        static partial void GuidePages(GameObject splash, PageController pc);

        // The lobby: player info, the reward markers and the buttons to the other pages.
        static void MainPage(PageController pc, GameObject page)
        {
            var bg = page.AddComponent<BaseGameBg>();
            // The order matters to BaseGameBg: index 0 is the name label and index 1 the firepower
            // label.
            bg.PlayerInfos = new[] { Add<UILabel>(page, "info/name"), Add<UILabel>(page, "info/fire") };
            Button(page, "Bottom/WeaponBtn", pc, "OnWeaponPressed");
            Button(page, "Bottom/CharacterBtn", pc, "OnCharacterPressed");
            Button(page, "Bottom/GuildBtn", pc, "OnGuildPressed");
            Button(page, "Bottom/Taskbtn", pc, "OnAchievePressed");
            Button(page, "Bottom/StoreBtn", pc, "OnStorePressed");
            // The "tanbao" button leads to the lottery page through GoToLottery.
            Button(page, "Bottom/tanbao", pc, "GoToLottery");
            Button(page, "activity", pc, "OnDailyRewardPressed");
            Button(page, "vip", pc, "OnVIPPressed");
            Button(page, "firstcharge", pc, "EnterFirstCharge");
            // the mode buttons, named as functionopen_config names them
            Button(page, "battlemode/stage", pc, "OnStageSelectPressed");
            Button(page, "battlemode/snipmode", pc, "OnSnipPressed");
            // The object is named "challangemode" as spelled here; its click enters the CHALLENGE
            // page built by ChallengePage.
            Button(page, "battlemode/challangemode", pc, "EnterChallenge");
            Button(page, "battlemode/pvp", pc, "OnPVPPressed");
        }

        static void SettingsPage(GameObject page)
        {
            var s = page.AddComponent<SettingsHandler>();
            s.music = Add<UIToggle>(page, "music");
            // Each switch script sits on the same object as the toggle that SettingsHandler reads,
            // music here and effect below.
            Child(page, "music").AddComponent<MusicSwitch>();
            s.musicEffect = Add<UIToggle>(page, "effect");
            Child(page, "effect").AddComponent<EffectSwitch>();
            s.rate = Add<UISlider>(page, "rate");
            s.userid = Add<UILabel>(page, "userid");
            // The label reads "ID:?" in the built scene until something sets its text.
            s.userid.text = "ID:?";
            s.nameInput = Add<UIInput>(page, "name");
            // changeName holds the label's GameObject, and the next line binds that same object's
            // click to SubmitNewName, so the label is also the button.
            s.changeName = Add<UILabel>(page, "changeName").gameObject;
            Button(page, "changeName", s, "SubmitNewName");
            Button(page, "save", s, "SaveConfig");
            Button(page, "relogin", s, "Reload");
            page.AddComponent<LocalUtils>();
        }

        // The challenge modes' entry page: boss and survival locked until their chapter is cleared.
        static void ChallengePage(PageController pc, GameObject page)
        {
            var c = page.AddComponent<InitChallengeMode>();
            // Only the boss and survival buttons are kept, as UIButton, together with their hint
            // labels, because those two are the modes that can be locked; gold is wired but not
            // stored.
            c.BossModeButton = Button(page, "boss", pc, "OnChallengeBossPressed").GetComponent<UIButton>();
            c.SurviveModeButton = Button(page, "survive", pc, "OnChallengeSurvivalPressed").GetComponent<UIButton>();
            Button(page, "gold", pc, "OnChallengeGoldPressed");
            c.BossHint = Add<UILabel>(page, "boss/hint");
            c.SurviveHint = Add<UILabel>(page, "survive/hint");
        }
    }
}
