// The weapon pages: buy, upgrade and its wait, evolve, equip to a slot, the weapon and prop bags, and
// the trial gun's wear step.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// UI-level tests drive the weapon page through a GameRun session, clicking NGUI paths and
    /// waiting, then check both the server-side account (run.Account) and the client record
    /// (InitData.instance.playerDatas). Every test starts from Start(), which opens the weapon page
    /// on a fresh quick-started account. Several steps edit both sides together, so client and
    /// server begin from the same numbers before the server is asked to accept or refuse an action.
    /// Prices are read from the coin and cash deltas: the account starts with 2000 coins and 50
    /// cash, and a coin upgrade from level 2 to 3 costs 400.
    /// </summary>
    public class WeaponTests
    {
        /// <summary>
        /// Root path of the weapon page; the path constants below and every click path build on it.
        /// </summary>
        const string Page = "Splash(Clone)/GamePanel/WEAPON/";
        const string Up = Page + "upgrade/";

        static GameRun Start()
        {
            var run = new GameRun();
            // Set on the new-player template before QuickStart, so the account QuickStart creates
            // already has one cleared point.
            run.Server.NewPlayer.ClearedPoints = 1;
            run.QuickStart();
            // The short wait lets the page build its lists before the caller clicks into them.
            run.Run("click Splash(Clone)/GamePanel/MAIN/Bottom/WeaponBtn", "wait 0.1");
            return run;
        }

        // Fragments of a gun (its shop chip_id) on both sides, as a lottery win would leave them.
        static void GiveFragments(GameRun run, int chip, int n)
        {
            // Both sides must hold the fragments: the client lets the button act, and the server
            // checks its own count when the request arrives.
            run.Account.Props.Add(new GameServer.Prop { id = chip, count = n });
            InitData.instance.playerDatas.props.Add(new PlayerData.Prop { id = chip, count = n });
        }

        /// <summary>
        /// Sends OnClick straight to the grid's i-th child, which has no stable name path because
        /// rows are cloned.
        /// </summary>
        static void ClickRow(string grid, int i)
        {
            UICamera.Notify(GameHost.Host.Find(grid).transform.GetChild(i).gameObject, "OnClick", null);
        }

        static int Fragments(GameRun run, int chip)
        {
            // Single throws if the chip is missing or listed twice, so the count must already have
            // been given once by GiveFragments.
            return run.Account.Props.Single(p => p.id == chip).count;
        }

        [Fact]
        public void BuyAGunWithCoinsOrFragmentsAndTooLittleMoneyShowsTheGamesPrompt()
        {
            using (GameRun run = Start())
            {
                // Buying gun 6 costs 1000 of the starting 2000 coins, leaving the 1000 that the
                // top bar must also show.
                run.Run("click " + Page + "shop/machine", "click " + Page + "category/buy", "wait 0.1");
                Assert.NotNull(run.Account.FindGun(6));
                Assert.Equal(1000, run.Account.Coins);
                Assert.Equal("1000", GameRun.Text("Splash(Clone)/Top/coins"));
                Assert.Equal("激活成功", GameRun.Text("Splash(Clone)/EvolUp/title"));

                run.Run("click Splash(Clone)/EvolUp/close", "click " + Page + "shop/shotgun");
                Assert.Equal("霰弹枪", GameRun.Text(Page + "category/weaponName"));
                run.Run("click " + Page + "category/buy", "wait 0.1");
                Assert.Equal("金币不够,要去购买吗?", GameRun.Text("Splash(Clone)/Dialog/Dialog/Info"));
                Assert.Null(run.Account.FindGun(17));

                // Ten fragments of chip 202 buy gun 2 from row 1 of the list, and the fragment
                // count drops to exactly 0 on both sides.
                GiveFragments(run, 202, 10);
                ClickRow(Page + "bottom/Background/Scroll View/Grid", 1);
                run.Run("click " + Page + "TopRight/UpContainer/buychip", "wait 0.1");
                Assert.NotNull(run.Account.FindGun(2));
                Assert.Equal(0, Fragments(run, 202));
                Assert.Equal(0, WeaponUtils.GetSuiPain(2));
            }
        }

        [Fact]
        public void UpgradeRaisesLevelForCoinsAndTheWaitIsShownClearedForCashOrReportedWhenItRunsOut()
        {
            using (GameRun run = Start())
            {
                // Level 1 to 2 costs 200 (2000 to 1800); the next price shown becomes 400.
                run.Run("click " + Page + "TopRight/UpContainer/upgrade", "wait 0.1");
                Assert.Equal(2, run.Account.FindGun(1).lv);
                Assert.Equal(1800, run.Account.Coins);
                Assert.Equal("LV:2", GameRun.Text(Page + "model/level"));
                Assert.Equal("400", GameRun.Text(Page + "TopRight/UpContainer/upgradePrice"));

                // The upgrade screen: a coin upgrade starts the chosen part's wait (cdc 1 minute a
                // level), shown while that part is chosen.
                run.Run("click " + Up + "mine/gun(Clone)", "click " + Up + "parts/muzzle", "click " + Up + "gold", "wait 0.1");
                Assert.Equal(3, run.Account.FindGun(1).lv);
                Assert.Equal("1400", GameRun.Text("Splash(Clone)/Top/coins"));
                Assert.Equal("26", GameRun.Text(Up + "info/atk"));
                Assert.StartsWith("0", GameRun.Text(Up + "buy/WaitingTimer"));
                Assert.True(GameRun.Active(Up + "nowait"));
                // The skip button belongs to the part under wait, so it hides when another part is
                // chosen.
                run.Run("click " + Up + "parts/stock", "wait 0.1");
                Assert.False(GameRun.Active(Up + "nowait"));
                // A second upgrade while the muzzle waits is refused, and the level stays 3.
                Assert.Contains("升级等待中", run.Run("click " + Up + "parts/muzzle", "click " + Up + "gold", "wait 0.1", "show"));
                Assert.Equal(3, run.Account.FindGun(1).lv);

                // Skipping the wait costs 3 cash at this point, leaving 47 of 50.
                Assert.Contains("您的枪升级完成了", run.Run("click " + Up + "nowait", "wait 0.1", "show"));
                Assert.Equal(50 - 3, run.Account.Cash);
                Assert.Equal("47", GameRun.Text("Splash(Clone)/Top/cash"));
                Assert.False(GameRun.Active(Up + "nowait"));

                // A wait that runs out (here its end set back on both sides) is reported to the server.
                run.Run("click " + Up + "gold", "wait 0.1");
                Assert.Equal(4, run.Account.FindGun(1).lv);
                // The right-hand decrement runs first on the client task, then the same value is
                // stored on the server task, so both ends move back by 1000 together and the next
                // poll finds the wait over.
                run.Account.WaitingTasks.Single().timer = InitData.instance.playerDatas.waitingTasks.Single().timer -= 1000;
                Assert.Contains("M1911升级完成了", run.Run("wait 0.1", "show"));
                Assert.Empty(run.Account.WaitingTasks);
            }
        }

        // Cash pays by the server's count (read back with getAttr); the chosen parts go with the
        // requests; what the game shows agrees with the record after a restart.
        [Fact]
        public void ACashAndACoinUpgradeOfTheChosenPartsAgreeWithTheServerAfterARestart()
        {
            using (GameRun run = Start())
            {
                // The cash upgrade (level 1 to 2, 1 cash) is followed by a coin upgrade (2 to 3,
                // 400 coins), giving 1600 coins and 49 cash. The longer wait after the cash click
                // lets its reply arrive before the second request.
                run.Run("click " + Up + "mine/gun(Clone)", "click " + Up + "parts/stock", "click " + Up + "cash", "wait 0.2",
                        "click " + Up + "parts/scope", "click " + Up + "gold", "wait 0.1");
                Assert.Equal(3, run.Account.FindGun(1).lv);
                // Part 4 is the scope, the part chosen for the coin upgrade that started the wait.
                Assert.Equal(4, run.Account.WaitingTasks.Single().part);
                Assert.Equal("LV:3", GameRun.Text(Up + "parts/stock/level"));
                Assert.Equal(run.Account.Coins + "/" + run.Account.Cash, GameRun.Text("Splash(Clone)/Top/coins") + "/" + GameRun.Text("Splash(Clone)/Top/cash"));
                Assert.Equal("1600/49", run.Account.Coins + "/" + run.Account.Cash);
                // A second GameRun on the same server and data path replays the login and checks
                // that the reloaded state matches the saved record.
                using (var again = new GameRun(run.Server, run.DataPath))
                {
                    again.Run(GameRun.Intro, "click MainMenu/StartGame", "wait 1", "click MainMenu/ServerPickPanel/main/Enter", "wait 1",
                        "click Splash(Clone)/GamePanel/MAIN/Bottom/WeaponBtn", "wait 0.1", "click " + Up + "mine/gun(Clone)", "click " + Up + "parts/scope", "wait 0.1");
                    Assert.Equal("LV:3", GameRun.Text(Up + "parts/scope/level"));
                    Assert.Equal("1600", GameRun.Text("Splash(Clone)/Top/coins"));
                    Assert.Equal("49", GameRun.Text("Splash(Clone)/Top/cash"));
                    // The scope's wait survives the restart, so its skip button shows again.
                    Assert.True(GameRun.Active(Up + "nowait"));
                }
            }
        }

        [Fact]
        public void AGunBoughtInTheSessionIsUpgradedOnTheUpgradeScreen()
        {
            using (GameRun run = Start())
            {
                // The bought gun appears as a further row in the upgrade list, and that row is
                // clicked before the body part is chosen.
                run.Run("click " + Page + "shop/machine", "click " + Page + "category/buy", "wait 0.1", "click Splash(Clone)/EvolUp/close",
                        "click " + Up + "mine/gun(Clone)[2]", "click " + Up + "parts/body", "click " + Up + "gold", "wait 0.1");
                Assert.Equal("AK47", GameRun.Text(Up + "gunName"));
                Assert.Equal(2, run.Account.FindGun(6).lv);
                // Part 3 is the body, and the wait task records it.
                Assert.Equal(3, run.Account.WaitingTasks.Single().part);
            }
        }

        [Fact]
        public void EvolveTakesFragmentsAndShowsOldAndNewStats()
        {
            using (GameRun run = Start())
            {
                // With no fragments the evolve button starts disabled.
                Assert.False(GameHost.Host.Find(Page + "TopRight/UpContainer/evolve").GetComponent<UIButton>().isEnabled);
                // Twelve fragments minus the ten that evolve takes leave 2, shown against the 20
                // needed for the next step.
                GiveFragments(run, 201, 12);
                run.Run("click " + Page + "tabs/hand", "click " + Page + "TopRight/UpContainer/evolve", "wait 0.1");
                Assert.Equal(1, run.Account.FindGun(1).jie);
                Assert.Equal(2, Fragments(run, 201));
                Assert.Equal("进阶成功", GameRun.Text("Splash(Clone)/EvolUp/title"));
                Assert.Equal("20", GameRun.Text("Splash(Clone)/EvolUp/left/atk"));
                Assert.Equal("30", GameRun.Text("Splash(Clone)/EvolUp/right/atk"));
                Assert.Equal("2/20", GameRun.Text(Page + "TopRight/UpContainer/evolPrice"));
            }
        }

        [Fact]
        public void EquipPutsTheGunIntoTheChosenSlot()
        {
            using (GameRun run = Start())
            {
                // Slot1 is the first entry of the battle list, so gun 6 takes index 0 and gun 1
                // moves to index 1.
                run.Run("click " + Page + "tabs/machine", "click " + Page + "shop/machine", "click " + Page + "category/buy", "wait 0.1",
                        "click " + Page + "category/equip", "click " + Page + "category/wear/slot1", "wait 0.1");
                Assert.Equal(new[] { 6, 1 }, run.Account.BattleGuns);
                Assert.Equal(new[] { 6, 1 }, InitData.instance.playerDatas.battleGuns);
                Assert.Equal("gun6", GameHost.Host.Find(Page + "category/wear/slot1/gun").GetComponent<UISprite>().spriteName);
                Assert.Equal("gun1", GameHost.Host.Find(Page + "category/wear/slot2/gun").GetComponent<UISprite>().spriteName);
                // The Equip_Gun event marks the row of the weapon page.
                Assert.True(GameHost.Host.Find(Page + "bottom/Background/Scroll View/Grid").transform.GetChild(0).Find("e").gameObject.activeSelf);
            }
        }

        // The gun list's own equip button puts the gun into slot 1; the replaced gun moves into the
        // empty slot 2 on both sides.
        [Fact]
        public void EquipFromTheGunListMovesTheReplacedGunIntoTheEmptySlot()
        {
            using (GameRun run = Start())
            {
                // the rebuilt list is one radio group: choosing a row puts out the first row's light
                string grid = Page + "bottom/Background/Scroll View/Grid";
                run.Run("click " + Page + "tabs/machine", "wait 0.1");
                ClickRow(grid, 1);
                // Only row 1 stays lit after the click, which shows that the rows share one radio
                // group.
                Assert.Equal(new[] { false, true }, new[] { 0, 1 }.Select(i => GameHost.Host.Find(grid).transform.GetChild(i).Find("light").gameObject.activeSelf));
                run.Run("click " + Page + "shop/machine", "click " + Page + "category/buy", "wait 0.1",
                        "click Splash(Clone)/EvolUp/close", "click " + grid + "/weapon(Clone)/EquipBtn", "wait 0.1");
                Assert.Equal(new[] { 6, 1 }, run.Account.BattleGuns);
                Assert.Equal(new[] { 6, 1 }, InitData.instance.playerDatas.battleGuns);
            }
        }

        [Fact]
        public void TheBagsListBuyAndWearForTheChosenSlot()
        {
            using (GameRun run = Start())
            {
                GameObject parent = GameHost.Host.Find("Splash(Clone)/GamePanel");
                // The bag panel is added by hand, and selectPos and StageType are set before
                // OnStart, because OnStart builds the list for that slot and battle type.
                GameObject bag = NGUITools.AddChild(parent, GameHost.Scenes.WeaponBagPrefab());
                var panel = bag.GetComponent<WeaponBagPanel>();
                panel.selectPos = 1;
                panel.StageType = Guider.BattleType.MAIN;
                panel.OnStart();
                Transform grid = bag.transform.Find("View/Grid");
                Assert.Equal(new[] { "M1911", "AK47", "M4A1" }, grid.Cast<Transform>().Select(t => t.Find("name").GetComponent<UILabel>().text));
                Assert.Equal("800", grid.GetChild(1).Find("price").GetComponent<UILabel>().text);
                // With selectPos 1 the bought gun goes to index 1, giving {1, 6}, while the page's
                // slot1 fills index 0. It costs 800 of 2000 coins.
                UICamera.Notify(grid.GetChild(1).Find("EquipButtons/ButtonBuy").gameObject, "OnClick", null);
                run.Run("wait 0.1");
                Assert.Equal(2000 - 800, run.Account.Coins);
                Assert.Equal(new[] { 1, 6 }, run.Account.BattleGuns);
                Assert.Equal("已装备", bag.transform.Find("View/Grid").GetChild(1).Find("EquipButtons/ButtonPutOn/Label").GetComponent<UILabel>().text);

                GameObject props = NGUITools.AddChild(parent, GameHost.Scenes.ExtraEqBagPrefab());
                bool worn = false;
                // The buy and wear callbacks are replaced with stubs. The wear stub records that
                // the panel called it.
                props.GetComponent<ExtraEqBagPanel>().HandleBuyAction = () => { };
                props.GetComponent<ExtraEqBagPanel>().HandleWearAction = () => worn = true;
                props.GetComponent<ExtraEqBagPanel>().selectPos = 1;
                // Row 2 of the prop bag costs 20 cash and, worn at selectPos 1, gives BattleProps
                // {-1, 103}.
                UICamera.Notify(props.transform.Find("View/Grid").GetChild(2).Find("EquipButtons/ButtonBuy").gameObject, "OnClick", null);
                run.Run("wait 0.1");
                Assert.Equal(50 - 20, run.Account.Cash);
                Assert.Equal("30", GameRun.Text("Splash(Clone)/Top/cash"));
                UICamera.Notify(props.transform.Find("View/Grid").GetChild(2).Find("EquipButtons/ButtonWear").gameObject, "OnClick", null);
                run.Run("wait 0.1");
                Assert.Equal(new[] { -1, 103 }, run.Account.BattleProps);
                Assert.True(worn);
            }
        }

        // After a battle the trial gun is bought (weapon/buyGun at its discount) and worn as
        // GunTrialManager.DoWearEquip does: a sniper rifle goes into the sniper loadout on both sides.
        [Fact]
        public void TheTrialGunIsWornIntoItsLoadout()
        {
            using (GameRun run = Start())
            {
                // The chained assignment gives both sides the same 500 cash before the discounted
                // buy.
                run.Account.Cash = InitData.instance.playerDatas.cash = 500;
                // BuyWeapon returns true when it sends the request, and the callback wears gun 22
                // at position 0. Because it is a sniper rifle, it lands in BattleSnipeGun, not
                // BattleGuns.
                Assert.True(WeaponUtils.BuyWeapon(WeaponUtils.getItemInfo(22), true, () => new WeaponWearCommand().execute(0, 22)));
                run.Run("wait 0.2");
                // The discounted price of gun 22 is 240, so 500 cash drops to 260.
                Assert.Equal(500 - 240, run.Account.Cash);
                Assert.Equal(new[] { 22, -1 }, run.Account.BattleSnipeGun);
                Assert.Equal(new[] { 22, -1 }, InitData.instance.playerDatas.battleSnipeGun);
            }
        }

        // What the record can't satisfy is refused with the ret the game shows.
        [Fact]
        public void TheServerRefusesWhatTheRecordCannotPayOrAllow()
        {
            using (GameRun run = Start())
            {
                // Only the server's coins are lowered, so the client still sends the 1000-coin buy
                // and the server's refusal is what the test sees.
                run.Account.Coins = 100;
                Assert.Contains("金币不足", run.Run("click " + Page + "shop/machine", "click " + Page + "category/buy", "wait 0.1", "show"));
                Assert.Null(run.Account.FindGun(6));
                // The refusal must leave the client without the gun as well.
                Assert.False(WeaponUtils.hasTheGun(6));

                // Level 10 is set on both sides so the next coin upgrade is refused as past the
                // top level and costs nothing.
                run.Account.FindGun(1).lv = InitData.instance.playerDatas.guns[0].lv = 10;
                Assert.Contains("您已升级到最高等级", run.Run("click " + Page + "upgrade/mine/gun(Clone)", "click " + Page + "upgrade/gold", "wait 0.1", "show"));
                Assert.Equal(100, run.Account.Coins);

                ExtraEqBagPanel props = NGUITools.AddChild(GameHost.Host.Find("Splash(Clone)/GamePanel"), GameHost.Scenes.ExtraEqBagPrefab()).GetComponent<ExtraEqBagPanel>();
                // Prop 101 is added only on the client, so the list offers it but the server's
                // record does not hold it.
                InitData.instance.playerDatas.props.Add(new PlayerData.Prop { id = 101, count = 1 });
                // Turning the panel off and on again makes it refresh after the prop was added, so
                // a row for prop 101 exists to click.
                props.gameObject.SetActive(false);
                props.gameObject.SetActive(true);
                run.Run("wait 0.1");
                Assert.Contains("没有这个道具", run.Run("click Splash(Clone)/GamePanel/ExtraEqBagPanel(Clone)/View/Grid/ExtraEqItem(Clone)/EquipButtons/ButtonWear", "wait 0.1", "show"));
                // The refused wear leaves both prop slots empty at -1.
                Assert.Equal(new[] { -1, -1 }, run.Account.BattleProps);
            }
        }
    }
}
