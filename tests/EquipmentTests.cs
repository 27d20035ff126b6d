// The hero's equipment and the lotteries: the bag, wearing, upgrading and selling on the hero page,
// the PureMVC lottery panels and the prize wheel on the lottery page, against the server's record.
using System;
using System.Linq;
using Fentedor.LotteryMoudle;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test builds its own GameRun through Start and disposes it with using, so the server,
    /// data folder and scene are fresh each time. The asserts read both the server's record
    /// (run.Account) and the client's copies (InitData, YYCharacterModel and the UI labels).
    /// </summary>
    public class EquipmentTests
    {
        /// <summary>
        /// The hero page's worn side and its bag side share the CHAACTER/Equip parent. The two
        /// lottery panels below are clones made under LOTTERY/LotteryPanel.
        /// </summary>
        const string Hero = "Splash(Clone)/GamePanel/CHAACTER/Equip/characterPanel/";
        const string Bag = "Splash(Clone)/GamePanel/CHAACTER/Equip/packagePanel/";
        const string Lottery = "Splash(Clone)/GamePanel/LOTTERY/";
        const string Draw = Lottery + "LotteryPanel/LotteryPanel(Clone)/";
        const string Result = Lottery + "LotteryPanel/LotteryResultPanel(Clone)/";

        // Quick registration, then setup on the new record before the profile is read, then the menu.
        static GameRun Start(Action<GameServer.Account> setup, int coins = 2000, int cash = 50)
        {
            // These values are set on the server before QuickEnter registers the account, so the
            // new record starts with them. GameRun's own server also marks the first battle won,
            // so the quick start reaches the menu.
            var run = new GameRun();
            run.Server.NewPlayer.Coins = coins;
            run.Server.NewPlayer.Cash = cash;
            run.Run(GameRun.Intro, "send MainMenu QuickEnter", "wait 1");
            // At this point the account exists (run.Account looks it up by the OpenId saved in
            // PlayerPrefs), but EnterGame has not yet loaded the profile. Gear added here is
            // therefore what the game reads; gear added after EnterGame would not show.
            setup(run.Account);
            run.Run("send MainMenu EnterGame", "wait 1");
            return run;
        }

        /// <summary>
        /// star is the tier counted from 1 and pos is the slot counted from 0. The piece is added
        /// to the bag and then moved out, so it ends up only in the worn grid, at level sl. An
        /// empty slot reads as id 0.
        /// </summary>
        static void Wear(GameServer.Account a, int star, int pos, int id, int sl = 0)
        {
            GameServer.EquipCell e = a.AddEquip(id);
            e.sl = sl;
            a.EquipBag.Remove(e);
            a.Equip[star - 1, pos] = e;
        }

        /// <summary>
        /// This is the client's hero hp, as the game computed it from the worn gear. With 411 worn
        /// at level 0 it reads 1060, while the page shows 60 for that piece's hp.
        /// </summary>
        static int HeroHp { get { return YYCharacterModel.GetInstance().getCurCharacter().m_curCharacterInfo.m_hp; } }

        static GameObject[] BagItems()
        {
            // These are the bag list's rows in child order. The list holds only the tier and tab
            // currently selected.
            Transform grid = GameHost.Host.Find(Bag + "equipmentList/Grid").transform;
            return Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).gameObject).ToArray();
        }

        [Fact]
        public void TheHeroPageShowsWornAndOwnedGearPerTierWithStatsCompared()
        {
            // One tier-1 piece is worn, and one tier-1 and one tier-2 piece wait in the bag.
            using (var run = Start(a => { Wear(a, 1, 0, 411); a.AddEquip(412); a.AddEquip(421); }))
            {
                run.Run("click Splash(Clone)/GamePanel/MAIN/Bottom/CharacterBtn", "wait 1");
                Assert.Equal("equip411", Sprite(Hero + "equipmentList/Grid/item1/icon"));
                Assert.Equal("add", Sprite(Hero + "equipmentList/Grid/item2"));
                // One of the tier's six slots is filled.
                Assert.Equal("1/6", GameRun.Text(Hero + "selectPackage/package1/lbCount"));
                // level 0 reads upgrade row 1 (+0.5 x 2 atk), the next level row 2, the top row 10
                Assert.Equal("6", GameRun.Text(Hero + "rightPanel/property/atk/value"));
                Assert.Equal("1", GameRun.Text(Hero + "rightPanel/property/atk/lbNextValue"));
                Assert.Equal("up", Sprite(Hero + "rightPanel/property/atk/iconUp"));
                Assert.Equal("15", GameRun.Text(Hero + "rightPanel/property/atk/lbMaxValue"));
                Assert.Equal("60", GameRun.Text(Hero + "rightPanel/property/hp/value"));
                Assert.Equal(1060, HeroHp);
                // The upgrade cost at level 0 is 300; after one upgrade it reads 600.
                Assert.Equal("300", GameRun.Text(Hero + "rightPanel/costMetrial/lbValue"));

                run.Run("click " + Hero + "rightPanel/change", "wait 0.5");
                // The bag opened by change lists only the selected tier. 421 is tier 2, so only
                // 412 shows until package2 is picked.
                Assert.Equal(new[] { "equip412" }, BagItems().Select(i => Sprite(i, "avatar/icon")));
                run.Run("click " + Hero + "selectPackage/package2", "wait 0.5");
                Assert.Equal(new[] { "equip421" }, BagItems().Select(i => Sprite(i, "avatar/icon")));
                Assert.Equal("star_btn_bg_gold", Sprite(Hero + "selectPackage/package2"));
                // With only the first battle cleared, the tier-2 tab shows the chapter-2
                // requirement.
                Assert.Equal("2星装备通关第2章后可穿戴", GameRun.Text(Hero + "equipmentInfo/lbDesc"));
            }
        }

        [Fact]
        public void WearingTakingOffAndOneKeyWearMoveGearAndTheStatsFollow()
        {
            // Three tier-1 pieces and one tier-2 piece, with none worn.
            using (var run = Start(a => { a.AddEquip(411); a.AddEquip(412); a.AddEquip(413); a.AddEquip(421); }))
            {
                run.Run("click Splash(Clone)/GamePanel/MAIN/Bottom/CharacterBtn", "wait 1",
                        "click " + Hero + "equipmentList/Grid/item1", "wait 0.5");
                // Clicking the empty first slot opens the bag with a wear button for that slot.
                Assert.True(GameRun.Active(Bag + "wear"));
                run.Run("click " + Bag + "wear", "wait 1", "click " + Bag + "buttonBack", "wait 0.5");
                Assert.Equal("equip411", Sprite(Hero + "equipmentList/Grid/item1/icon"));
                Assert.Equal(411, run.Account.Equip[0, 0].id);
                // Hp traced: 1060 with 411 worn, 1180 once 412 and 413 join (60 each), and back to
                // 1120 when 412 is taken off.
                Assert.Equal(1060, HeroHp);

                run.Run("click " + Hero + "changeOneKey", "wait 1");
                // One-key wear puts 412 and 413 into slots 1 and 2. Slots 3 to 5 keep id 0, since
                // no tier-1 piece is left. The tier-2 piece 421 stays in the bag.
                Assert.Equal(new[] { 411, 412, 413, 0, 0, 0 }, Enumerable.Range(0, 6).Select(i => run.Account.Equip[0, i].id));
                Assert.Equal("equip413", Sprite(Hero + "equipmentList/Grid/item3/icon"));
                Assert.Equal(1180, HeroHp);
                Assert.Equal(421, run.Account.EquipBag.Single().id);

                run.Run("click " + Hero + "equipmentList/Grid/item2", "wait 0.5");
                Assert.Equal("白色护甲", GameRun.Text("Splash(Clone)/GamePanel/CHAACTER/Equip/itemPanel/name"));
                run.Run("click Splash(Clone)/GamePanel/CHAACTER/Equip/itemPanel/unload", "wait 1");
                Assert.Equal("add", Sprite(Hero + "equipmentList/Grid/item2"));
                // The piece taken off goes to the end of the bag, after 421.
                Assert.Equal(new[] { 421, 412 }, run.Account.EquipBag.Select(e => e.id));
                Assert.Equal(1120, HeroHp);

                // 2-star gear needs chapter 2 cleared: the tip shows and nothing is asked
                run.Run("click " + Hero + "selectPackage/package2", "click " + Hero + "equipmentList/Grid/item1", "wait 0.5");
                Assert.Contains("2星装备通关第2章后可穿戴", run.Run("click " + Bag + "wear", "wait 1", "show TipsPanel(Clone)"));
                // Equip[1, 0] is tier 2's first slot; id 0 means it is still empty.
                Assert.Equal(0, run.Account.Equip[1, 0].id);
            }
        }

        // Seven candidates for six slots: the upgraded piece (atk 7) stays, one of the level 0 pieces (atk 6) is left.
        [Fact]
        public void OneKeyWearKeepsTheStrongestSix()
        {
            using (var run = Start(a => { Wear(a, 1, 0, 411, 1); foreach (int id in new[] { 411, 412, 413, 414, 415, 416 }) a.AddEquip(id); }))
            {
                run.Run("click Splash(Clone)/GamePanel/MAIN/Bottom/CharacterBtn", "wait 1", "click " + Hero + "changeOneKey", "wait 1");
                Assert.Equal(1, run.Account.Equip[0, 0].sl);
                Assert.Equal("+1", GameRun.Text(Hero + "equipmentList/Grid/item1/level"));
                Assert.All(Enumerable.Range(0, 6), i => Assert.NotEqual(0, run.Account.Equip[0, i].id));
                // The leftover piece is one at level 0. Which of the equal level-0 pieces stays
                // out is not checked.
                Assert.Equal(0, run.Account.EquipBag.Single().sl);
            }
        }

        [Fact]
        public void UpgradingPaysCoinsAndRaisesTheLevel()
        {
            using (var run = Start(a => Wear(a, 1, 0, 411)))
            {
                run.Run("click Splash(Clone)/GamePanel/MAIN/Bottom/CharacterBtn", "wait 1", "click " + Hero + "rightPanel/upgrade", "wait 1");
                Assert.Equal(1, run.Account.Equip[0, 0].sl);
                // 2000 starting coins minus the 300 level-0 cost leaves 1700, both on the server
                // and in the top bar.
                Assert.Equal(1700, run.Account.Coins);
                Assert.Equal("1700", GameRun.Text("Splash(Clone)/Top/coins"));
                Assert.Equal("Lv.1", GameRun.Text(Hero + "rightPanel/selectEquipment/lbLv"));
                Assert.Equal("+1", GameRun.Text(Hero + "equipmentList/Grid/item1/level"));
                // One level adds 10 hp: 60 to 70 on the page, and 1060 to 1070 for the hero.
                Assert.Equal("70", GameRun.Text(Hero + "rightPanel/property/hp/value"));
                Assert.Equal("600", GameRun.Text(Hero + "rightPanel/costMetrial/lbValue"));
                Assert.Equal(1070, HeroHp);
            }
        }

        [Fact]
        public void UpgradeNeedsTheCostInCoinsAndStopsAtTheTopLevel()
        {
            // 300 coins pays for exactly one level-0 upgrade. The second worn piece is already at
            // level 10, the top.
            using (var run = Start(a => { Wear(a, 1, 0, 411); Wear(a, 1, 1, 412, 10); }, coins: 300))
            {
                run.Run("click Splash(Clone)/GamePanel/MAIN/Bottom/CharacterBtn", "wait 1", "click " + Hero + "rightPanel/upgrade", "wait 1");
                Assert.Equal(1, run.Account.Equip[0, 0].sl);
                // A cost equal to the coins is enough: 300 - 300 leaves 0.
                Assert.Equal(0, run.Account.Coins);

                run.Run("click " + Hero + "rightPanel/upgrade", "wait 1");
                // At 0 coins, the next 300 upgrade asks whether to go and buy coins instead, and
                // it changes nothing. Sure then opens the store.
                Assert.Equal("金币不够,要去购买吗?", GameRun.Text("Splash(Clone)/Dialog/Dialog/Info"));
                Assert.Equal(1, run.Account.Equip[0, 0].sl);
                run.Run("click Splash(Clone)/Dialog/Dialog/Sure", "wait 0.2");
                Assert.True(GameRun.Active("Splash(Clone)/GamePanel/STORE"));

                // Closing the store returns to the hero page, where item2 selects the level-10
                // piece.
                run.Run("click Splash(Clone)/Top/Close", "click " + Hero + "equipmentList/Grid/item2", "wait 0.2");
                Assert.Equal("最高级", GameRun.Text(Hero + "rightPanel/costCondition/Label"));
                Assert.Contains("已经达到强化上限!", run.Run("click " + Hero + "rightPanel/upgrade", "show TipsPanel(Clone)"));
                Assert.Equal(10, run.Account.Equip[0, 1].sl);
            }
        }

        [Fact]
        public void TheSaleTabSellsTickedGearTogetherAndOnePieceByItsButton()
        {
            // Three level-0 tier-1 pieces sit in the bag.
            using (var run = Start(a => { a.AddEquip(411); a.AddEquip(412); a.AddEquip(413); }))
            {
                run.Run("click Splash(Clone)/GamePanel/MAIN/Bottom/CharacterBtn", "wait 1", "click " + Hero + "rightPanel/change", "wait 0.5",
                        "click " + Bag + "equipmentTabs/tabrecyle", "wait 0.5");
                Assert.Equal(3, BagItems().Length);
                // a tick is dropped with the tier: the rebuilt rows come unticked
                run.Run("click " + Bag + "equipmentList/Grid/itemSale(Clone)[1]", "click " + Hero + "selectPackage/package2", "wait 0.5",
                        "click " + Hero + "selectPackage/package1", "wait 0.5");
                Assert.Equal("0", GameRun.Text(Bag + "saleReward/lbvalue"));
                // With two rows ticked the total is 200, or 100 for each level-0 piece. This
                // matches the 2300 reached after the last piece sells alone.
                run.Run("click " + Bag + "equipmentList/Grid/itemSale(Clone)[1]", "click " + Bag + "equipmentList/Grid/itemSale(Clone)[2]");
                Assert.Equal("200", GameRun.Text(Bag + "saleReward/lbvalue"));
                Assert.Contains("TipsPanel(Clone)/tip: 金币+200", run.Run("click " + Bag + "sale", "wait 0.5", "show TipsPanel(Clone)"));
                Assert.Equal(413, run.Account.EquipBag.Single().id);
                Assert.Equal(2200, run.Account.Coins);
                Assert.Equal("2200", GameRun.Text("Splash(Clone)/Top/coins"));

                // The last piece is sold by sending OnClick straight to its own button child, not
                // by a typed click. The wait that follows lets the sale reach the server.
                UICamera.Notify(BagItems().Single().transform.Find("button").gameObject, "OnClick", null);
                run.Run("wait 1");
                Assert.Empty(run.Account.EquipBag);
                Assert.Empty(BagItems());
                // This is the client's copy of the coins: 2200 plus 100 for the one piece.
                Assert.Equal(2300, InitData.instance.playerDatas.coins);
            }
        }

        [Fact]
        public void TheLotteryPanelsDrawForCoinsShowThePricesAndTheLocalDrawInTheResultPanel()
        {
            // Three of prop 363, which the coin draws are shown not to use.
            using (var run = Start(a => GameServer.Equipment.AddProp(a, 363, 3)))
            {
                run.Run("click Splash(Clone)/GamePanel/MAIN/Bottom/tanbao", "wait 1");
                // The client's equipment count before any draw, used as the base for the +11
                // below.
                int bag = YYCharacterModel.GetInstance().GetEquipments().Count;
                Assert.Equal("1000", GameRun.Text(Draw + "Image_BoxUseCoins/Text_CoinsNumber1Times"));
                run.Run("click " + Draw + "G_TroggleGroup/Toggle_Select2Start", "wait 0.2");
                // The coin price follows the star toggle: 1000 for one draw at one star, 2000 at
                // two. The ten-draw diamond price reads 900.
                Assert.Equal("2000", GameRun.Text(Draw + "Image_BoxUseCoins/Text_CoinsNumber1Times"));
                Assert.Equal("900", GameRun.Text(Draw + "Image_BoxUseDiamond/Text_Diamond10Times"));

                run.Run("click " + Draw + "G_TroggleGroup/Toggle_Select1Start", "wait 0.2",
                        "click " + Draw + "Image_BoxUseCoins/Button_Lottery1TimesUseCoins", "wait 5");
                GameServer.EquipCell won = run.Account.EquipBag.Single();
                // 2000 minus the 1000 draw leaves 1000. The cash and the 363 props stay as they
                // were.
                Assert.Equal(1000, run.Account.Coins);
                Assert.Equal(1000, InitData.instance.playerDatas.coins);
                Assert.Equal(50, InitData.instance.playerDatas.cash);
                Assert.Equal(3, InitData.instance.playerDatas.props.Single(p => p.id == 363).count);
                // The client's newest piece carries the server's number, so both sides hold the
                // same won piece.
                Assert.Equal(won.no, YYCharacterModel.GetInstance().GetEquipments().Last().m_No);
                Assert.Equal("equip" + won.id, Sprite(Lottery + "awardone/card/pro"));

                run.Run("click " + Lottery + "awardone/ok", "click " + Draw + "Image_BoxUseCoins/Button_Lottery10TimesUseCoins", "wait 0.2");
                // With 1000 coins left, the ten-draw for coins opens the store instead, and the
                // coins stay at 1000.
                Assert.True(GameRun.Active("Splash(Clone)/GamePanel/STORE"));
                Assert.Equal(1000, run.Account.Coins);

                run.Run("click Splash(Clone)/Top/Close", "wait 0.2");
                // The draw is sent straight to the lottery facade as a notification, not through a
                // button. The result panel then lists what it drew.
                LotteryFacade.Instance.SendNotification(EventsEnum.LOTTERY_SERVICE, new LotteryConfigData(ELotteryType.UseCoins, 10, 12, 900, 0, 15));
                run.Run("wait 5");
                // That is 11 more than at the start: the earlier single draw plus these ten. The
                // client's coins fall from 1000 to 100.
                Assert.Equal(bag + 11, YYCharacterModel.GetInstance().GetEquipments().Count);
                Assert.Equal(100, InitData.instance.playerDatas.coins);
                Assert.Equal(10, Enumerable.Range(1, 10).Count(i => GameRun.Active(Result + "10ResultItem/item" + i + "/name")));
                run.Run("click " + Result + "Button_Sure", "wait 0.2");
                // After Sure, the result panel is left at scale zero, so it is checked by its
                // scale. The draw panel stays open until its own close button is pressed.
                Assert.Equal(Vector3.zero, GameHost.Host.Find(Result).transform.localScale);
                Assert.True(GameRun.Active(Draw));
                run.Run("click " + Draw + "CloseButton");
                Assert.False(GameRun.Active(Draw));
            }
        }

        [Fact]
        public void TheWheelSpinsForTicketsThenForDiamondsAfterAskingAndRefusesShortDiamonds()
        {
            // One prop 363 for the wheel and 520 diamonds.
            using (var run = Start(a => GameServer.Equipment.AddProp(a, 363, 1), cash: 520))
            {
                run.Run("click Splash(Clone)/GamePanel/MAIN/Bottom/tanbao", "wait 1");
                // While a 363 is held, the centre price shows a cost of one of them.
                Assert.Equal("X1", GameRun.Text(Lottery + "LotteryInfo/center/price"));
                Assert.Equal("quan_1", Sprite(Lottery + "LotteryInfo/center/Sprite"));
                run.Run("click " + Lottery + "LotteryInfo/center/onebutton", "wait 5");
                // The spin takes the 363 away both on the server and in the client's copy.
                Assert.Equal(0, GameServer.Equipment.PropCount(run.Account, 363));
                Assert.Equal(0, InitData.instance.playerDatas.props.Single(p => p.id == 363).count);
                Assert.True(GameRun.Active(Lottery + "awardone"));
                Assert.NotEqual("null", GameRun.Text(Lottery + "awardone/card/name"));

                run.Run("click " + Lottery + "awardone/ok");
                int bag = run.Account.EquipBag.Count;
                // With none left, one spin costs 50 diamonds, and a confirm dialog asks before
                // charging.
                Assert.Equal("50", GameRun.Text(Lottery + "LotteryInfo/center/price"));
                run.Run("click " + Lottery + "LotteryInfo/center/onebutton");
                Assert.Equal("您是否要花50钻抽奖一次？", GameRun.Text("Splash(Clone)/Dialog/Dialog/Info"));
                run.Run("click Splash(Clone)/Dialog/Dialog/Sure", "wait 5");
                // 520 - 50 = 470.
                Assert.Equal(470, run.Account.Cash);
                Assert.Equal("equip" + run.Account.EquipBag.Last().id, Sprite(Lottery + "awardone/card/pro"));

                run.Run("click " + Lottery + "awardone/ok", "click " + Lottery + "LotteryInfo/center/tentimesbutton");
                Assert.Equal("您是否要花450钻抽奖十次？", GameRun.Text("Splash(Clone)/Dialog/Dialog/Info"));
                run.Run("click Splash(Clone)/Dialog/Dialog/Sure", "wait 5");
                // Ten spins cost 450: 470 - 450 leaves 20, on the server and in the client.
                Assert.Equal(20, run.Account.Cash);
                Assert.Equal(20, InitData.instance.playerDatas.cash);
                Assert.Equal(10, GameHost.Host.Find(Lottery + "awardten/grid").transform.childCount);
                // 11 pieces since bag was counted: the 50-diamond spin plus the ten.
                Assert.Equal(bag + 11, run.Account.EquipBag.Count);

                run.Run("click " + Lottery + "awardten/ok", "wait 0.1");
                // 20 diamonds are short of the 50 needed, so a tip points to the shop and nothing
                // is charged.
                Assert.Contains("您的钻石不够哦，前往商城吧!", run.Run("click " + Lottery + "LotteryInfo/center/onebutton", "show TipsPanel(Clone)"));
                Assert.Equal(20, run.Account.Cash);
            }
        }

        /// <summary>
        /// Reads the sprite name at an absolute scene path. The overload below reads it at a path
        /// under a given object, such as a bag row.
        /// </summary>
        static string Sprite(string path) { return GameHost.Host.Find(path).GetComponent<UISprite>().spriteName; }
        static string Sprite(GameObject go, string path) { return go.transform.Find(path).GetComponent<UISprite>().spriteName; }
    }
}
