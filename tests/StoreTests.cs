// The store: coins, props and the discount gun, diamonds through the SDK builds' billing, energy, VIP,
// the first-charge gift, the daily favor offer and the client update check.
using System;
using Fentedor.GameNetwork;
using GameServer;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StoreTests
    {
        /// <summary>
        /// Prefix of the store page's object path; each test appends the tab, item and button below
        /// it.
        /// </summary>
        const string Store = "Splash(Clone)/GamePanel/STORE/";
        /// <summary>
        /// Script step that confirms whichever dialog is open, whether it asks to confirm a
        /// purchase or offers a top-up, so it is reused after every buy and after every shortage
        /// prompt.
        /// </summary>
        const string Sure = "click Splash(Clone)/Dialog/Dialog/Sure";

        // A phone with the store build's plug-in, and the SDK state of a fresh start of the app.
        sealed class Phone : IDisposable
        {
            /// <summary>
            /// Disposing before setting the plug-in clears any SDK state left over from an earlier
            /// test, so each test starts like a freshly launched app on that build.
            /// </summary>
            public Phone(string plugin)
            {
                Dispose();
                SdkDevice.Plugin = plugin;
            }

            public void Dispose()
            {
                // Restores the emulated device, sets the private HTTP_PFNO field back to 1000 by
                // reflection, lowers the init flags of both SDKs so the next build runs its init
                // again, and empties the cached product details.
                SdkDevice.Reset();
                typeof(HttpHelper).Assembly.GetType("Fentedor.GameNetwork.HttpParam").GetField("HTTP_PFNO").SetValue(null, 1000);
                AndroidSdk.hasInit = HuaweiSdk.hasInit = HuaweiSdk.InitSuccess = false;
                IAP.SdkSkuDetails.m_dic.Clear();
                IAP.SdkSkuDetails.m_dicDisplay.Clear();
            }

            // The platform's payment service: each payment is paid and reported to the server.
            public static void Pays(GameRun run, Account a)
            {
                // Installs a payer that records every purchased product as paid on the server for
                // this account and then reports success. Until this is called, the tests below
                // expect purchases to stay unpaid.
                SdkDevice.Payer = product => { Payment.Paid(run.Server, a, product); return true; };
            }
        }

        [Fact]
        public void CoinsAreBoughtWithCashAndTooLittleCashAsksForATopUp()
        {
            // Diamond cost is read off the confirmation text. Buying coin pack 1 for 10 diamonds
            // takes cash from 50 to 40 and raises coins by 10000, to 12000.
            using (var run = new GameRun())
            {
                run.QuickStart();
                run.Run("click Splash(Clone)/Top/coinsAdd", "wait 0.1", "click " + Store + "store/coin/item1/buy");
                Assert.Equal("您是否要花10钻购买金币？", GameRun.Text("Splash(Clone)/Dialog/Dialog/Info"));
                run.Run(Sure, "wait 0.5");
                Assert.Equal(12000, run.Account.Coins);
                Assert.Equal(40, run.Account.Cash);
                Assert.Equal("12000", GameRun.Text("Splash(Clone)/Top/coins"));
                Assert.Equal("40", GameRun.Text("Splash(Clone)/Top/cash"));

                // Coin pack 4 costs more than the remaining 40 diamonds. The client must show the
                // top-up prompt instead of charging, so coins and the cash label stay unchanged.
                run.Run("click " + Store + "store/coin/item4/buy", Sure, "wait 0.5");
                Assert.Equal("钻石不够,要去购买吗?", GameRun.Text("Splash(Clone)/Dialog/Dialog/Info"));
                Assert.Equal(12000, run.Account.Coins);
                Assert.Equal("40", GameRun.Text("Splash(Clone)/Top/cash"));
                // Confirming the top-up prompt switches the store to its diamonds tab.
                run.Run(Sure, "wait 0.1");
                Assert.True(GameRun.Active(Store + "store/diamonds"));
            }
        }

        [Fact]
        public void APropAndTheDiscountGunArePaidInTheirCurrencyAndAdded()
        {
            using (var run = new GameRun())
            {
                // Large balances let both purchases succeed whichever currency the promotion gun
                // is priced in.
                run.Server.NewPlayer.Coins = 10000;
                run.Server.NewPlayer.Cash = 1000;
                run.QuickStart();
                run.Run("click Splash(Clone)/GamePanel/MAIN/Bottom/StoreBtn", "wait 0.1", "click " + Store + "store/promotion/bg/proitem2/buy", Sure, "wait 0.5");
                // Promotion item 2 costs 16 diamonds and adds prop 103. The count is checked on
                // both the server account and the client's player data, so the two must agree.
                Assert.Equal(1000 - 16, run.Account.Cash);
                Assert.Equal(1, run.Account.Props.Find(p => p.id == 103).count);
                Assert.Equal(1, InitData.instance.playerDatas.props.Find(p => p.id == 103).count);

                // The gun on offer is read from the client's promotion rather than fixed here, so
                // the expected balances depend on its costitem and disprice.
                Shop.ItemInfo gun = ShowPromotion.instance.promotionGun;
                Assert.Equal(gun.name, GameRun.Text(Store + "store/promotion/gun/name"));
                run.Run("click " + Store + "store/promotion/gun", "wait 0.1");
                Assert.Equal(gun.disprice.ToString(), GameRun.Text(Store + "trygun/newprice/newprice"));
                run.Run("click " + Store + "trygun/buy", Sure, "wait 0.5");
                Assert.NotNull(run.Account.FindGun(gun.id));
                // Only the gun's own currency drops by disprice. The other balance keeps its
                // value, net of the 16 diamonds already spent on the prop.
                Assert.Equal(gun.costitem == "coins" ? 10000 - gun.disprice : 10000, run.Account.Coins);
                Assert.Equal(gun.costitem == "cash" ? 1000 - 16 - gun.disprice : 1000 - 16, run.Account.Cash);
                Assert.Equal(run.Account.Coins.ToString(), GameRun.Text("Splash(Clone)/Top/coins"));
                Assert.True(GameRun.Active(Store + "store"));
            }
        }

        [Fact]
        public void APropBeyondTheCashAsksForATopUpBeforeAnyRequest()
        {
            using (var run = new GameRun())
            {
                // Nine diamonds is below the price of pro item 0.
                run.Server.NewPlayer.Cash = 9;
                run.QuickStart();
                run.Run("click Splash(Clone)/GamePanel/MAIN/Bottom/StoreBtn", "wait 0.1", "click " + Store + "tabs/pro", "wait 0.1",
                        "click " + Store + "store/pro/bg/proitem0/buy", Sure, "wait 0.5");
                Assert.Equal("钻石不够,要去购买吗?", GameRun.Text("Splash(Clone)/Dialog/Dialog/Info"));
                // Cash and props on the server account are unchanged, so the shortage is caught on
                // the client before any purchase request is sent.
                Assert.Equal(9, run.Account.Cash);
                Assert.Empty(run.Account.Props);
            }
        }

        [Fact]
        public void AnAndroidBuildSignsInItsDeviceAccountAndPaysDiamondsOnlyWhenPaid()
        {
            using (new Phone(SdkDevice.Android4399))
            using (var run = new GameRun())
            {
                // The intro runs without QuickStart so the build's own sign-in path is used. The
                // server should hold exactly one account, whose OpenId matches the ssjj_openid the
                // device stored in PlayerPrefs.
                run.Run(GameRun.Intro, "wait 1");
                Account a = run.Account;
                Assert.Equal(PlayerPrefs.GetString("ssjj_openid"), a.OpenId);
                Assert.Equal(1, run.Server.Accounts.Count);
                Assert.True(GameRun.Active("MainMenu/ServerPickPanel"));
                run.Run("click MainMenu/ServerPickPanel/main/Enter", "wait 1");
                Assert.True(GameRun.Active("Splash(Clone)/GamePanel/MAIN"));

                run.Run("click Splash(Clone)/Top/cashAdd", "wait 0.1");
                Assert.Equal("¥10", GameRun.Text(Store + "store/diamonds/item1/cash"));
                // Without Phone.Pays the order is still created and the device's Pay call is made,
                // but nothing is credited, so cash stays at 50.
                run.Run("click " + Store + "store/diamonds/item1/buy", "wait 0.5");
                Assert.Single(a.Orders);
                Assert.Contains(AndroidDevice.Calls, c => c.method == "Pay");
                Assert.Equal(50, a.Cash);
                Assert.Equal("50", GameRun.Text("Splash(Clone)/Top/cash"));

                Phone.Pays(run, a);
                // Once the payment is reported as paid, the same ¥10 pack credits 100 diamonds: 50
                // becomes 150.
                run.Run("click " + Store + "store/diamonds/item1/buy", "wait 0.5");
                Assert.Equal(150, a.Cash);
                Assert.Equal("150", GameRun.Text("Splash(Clone)/Top/cash"));
            }
        }

        // The Huawei China build: its plug-in's init signs in and opens the menu; a pack paid through it stays unpaid.
        [Fact]
        public void TheChinaBuildOpensThroughItsPluginAndItsPaymentStaysUnpaid()
        {
            using (new Phone(SdkDevice.China))
            using (var run = new GameRun())
            {
                run.QuickStart();
                // Starting the game must have called the plug-in's initSdk.
                Assert.Contains(AndroidDevice.Calls, c => c.method == "initSdk");
                run.Run("click Splash(Clone)/Top/cashAdd", "wait 0.1", "click " + Store + "store/diamonds/item1/buy", "wait 0.5");
                // The failure toast names the pack, and the account and the top bar keep their 50
                // diamonds.
                Assert.Contains("100钻石支付失败", SdkDevice.Toasts);
                Assert.Equal(50, run.Account.Cash);
                Assert.Equal("50", GameRun.Text("Splash(Clone)/Top/cash"));
            }
        }

        [Fact]
        public void ThePanelBuysTheCountedEnergyForItsCost()
        {
            using (var run = new GameRun())
            {
                // Energy starts at 55, below the cap of 60 implied by the next test.
                run.Server.NewPlayer.Egy = 55;
                run.QuickStart();
                const string panel = "Splash(Clone)/EgyPanelPrefab(Clone)/bg/";
                // Two adds and one reduce leave a count of 2. At 20 diamonds a point, the cost
                // label reads 40.
                run.Run("click Splash(Clone)/Top/energyAdd", "wait 0.1", "click " + panel + "add", "click " + panel + "add", "click " + panel + "reduce");
                Assert.Equal("2", GameRun.Text(panel + "buynum"));
                Assert.Equal("40", GameRun.Text(panel + "cashcost"));
                // Buying takes energy from 55 to 57 and cash from 50 to 10, then closes the panel.
                run.Run("click " + panel + "buy", "wait 0.5");
                Assert.Equal(57, run.Account.Egy);
                Assert.Equal(10, run.Account.Cash);
                Assert.Equal("57", GameRun.Text("Splash(Clone)/Top/energy"));
                Assert.Equal("10", GameRun.Text("Splash(Clone)/Top/cash"));
                Assert.False(GameRun.Active("Splash(Clone)/EgyPanelPrefab(Clone)"));

                // With 10 diamonds the panel's buy fails at once: the panel closes, the top-up
                // prompt replaces it, and energy stays at 57.
                run.Run("click Splash(Clone)/Top/energyAdd", "wait 0.1", "click " + panel + "buy");
                Assert.Equal("钻石不够,要去购买吗?", GameRun.Text("Splash(Clone)/Dialog/Dialog/Info"));
                Assert.False(GameRun.Active("Splash(Clone)/EgyPanelPrefab(Clone)"));
                Assert.Equal(57, run.Account.Egy);
            }
        }

        [Fact]
        public void TheStoreSellsOnePointOfEnergyAndNoneAtTheTop()
        {
            using (var run = new GameRun())
            {
                // At 59 energy, the single point sold in the store reaches the cap exactly.
                run.Server.NewPlayer.Egy = 59;
                run.QuickStart();
                run.Run("click Splash(Clone)/GamePanel/MAIN/Bottom/StoreBtn", "wait 0.1", "click " + Store + "tabs/pro", "wait 0.1");
                Assert.Equal("20", GameRun.Text(Store + "store/pro/bg/proitem4/price"));
                // One point for 20 diamonds: energy goes from 59 to 60, cash from 50 to 30.
                run.Run("click " + Store + "store/pro/bg/proitem4/buy", Sure, "wait 0.5");
                Assert.Equal(60, run.Account.Egy);
                Assert.Equal("60", GameRun.Text("Splash(Clone)/Top/energy"));
                Assert.Equal(30, run.Account.Cash);

                // At the cap, both the store item and the top-bar energy button show a tip instead
                // of selling. Each step starts with a wait, so the earlier tip panel is not the
                // one read back.
                Assert.Contains("您的体能已满!", run.Run("wait 1.5", "click " + Store + "store/pro/bg/proitem4/buy", "show TipsPanel(Clone)"));
                Assert.Contains("体能已满", run.Run("wait 1.5", "click Splash(Clone)/Top/energyAdd", "show TipsPanel(Clone)"));
                // Neither refused attempt spent any diamonds.
                Assert.Equal(30, run.Account.Cash);
            }
        }

        [Fact]
        public void AVipCardIsBoughtOnlyWhenPaidAndGivesItsDiamondsOnceADay()
        {
            using (new Phone(SdkDevice.Huawei))
            using (var run = new GameRun())
            {
                run.QuickStart();
                run.Run("click Splash(Clone)/GamePanel/MAIN/vip", "wait 0.1");
                // Before purchase the card shows 0 of 0 days remaining.
                Assert.Equal("¥30超值", GameRun.Text("Splash(Clone)/GamePanel/VIP/price"));
                Assert.Equal("0/0", GameRun.Text("Splash(Clone)/GamePanel/VIP/days"));
                // With no payer installed the purchase is reported as unfinished and no diamonds
                // are added.
                Assert.Contains("未完成支付", run.Run("click Splash(Clone)/GamePanel/VIP/buy", "wait 2", "show TipsPanel(Clone)"));
                Assert.Equal(50, run.Account.Cash);

                Phone.Pays(run, run.Account);
                run.Run("wait 1.5", "click Splash(Clone)/GamePanel/VIP/buy", "wait 2");
                // A paid card sets 30 of 30 days, credits 300 diamonds (50 to 350) and hides the
                // buy button.
                Assert.Equal("30/30", GameRun.Text("Splash(Clone)/GamePanel/VIP/days"));
                Assert.Equal(350, run.Account.Cash);
                Assert.False(GameRun.Active("Splash(Clone)/GamePanel/VIP/buy"));

                // Reopening the page and claiming gives 100 diamonds (350 to 450) and uses one
                // day, leaving 29/30.
                run.Run("click Splash(Clone)/Top/Close", "click Splash(Clone)/GamePanel/MAIN/vip", "wait 0.1", "click Splash(Clone)/GamePanel/VIP/get", "wait 0.5");
                Assert.Equal(450, run.Account.Cash);
                Assert.Equal("450", GameRun.Text("Splash(Clone)/Top/cash"));
                Assert.Equal("29/30", GameRun.Text("Splash(Clone)/GamePanel/VIP/days"));
                // A second claim on the same day is refused: after reopening, the claim button is
                // disabled and cash stays at 450.
                run.Run("click Splash(Clone)/GamePanel/VIP/get", "wait 0.5", "click Splash(Clone)/Top/Close", "click Splash(Clone)/GamePanel/MAIN/vip", "wait 0.1");
                Assert.False(GameHost.Host.Find("Splash(Clone)/GamePanel/VIP/get").GetComponent<UIButton>().isEnabled);
                Assert.Equal(450, run.Account.Cash);
            }
        }

        [Fact]
        public void TheFirstChargeGiftIsClaimedOnceAfterACharge()
        {
            using (new Phone(SdkDevice.Huawei))
            using (var run = new GameRun())
            {
                run.QuickStart();
                const string page = "Splash(Clone)/GamePanel/FIRST_CHARGE/";
                run.Run("click Splash(Clone)/GamePanel/MAIN/firstcharge", "wait 0.1");
                // Before any charge, the page's button offers a top-up, and clicking it opens the
                // diamonds tab.
                Assert.Equal("充值", GameRun.Text(page + "charge/Label"));
                run.Run("click " + page + "charge", "wait 0.1");
                Assert.True(GameRun.Active(Store + "store/diamonds"));

                Phone.Pays(run, run.Account);
                // The first pack in the diamonds grid, once paid, raises cash from 50 to 150. That
                // is the charge the gift waits for.
                run.Run("click " + Store + "store/diamonds/list/grid/cash(Clone)/BuyBtn", "wait 0.5");
                Assert.Equal("150", GameRun.Text("Splash(Clone)/Top/cash"));
                run.Run("click Splash(Clone)/Top/Close", "click Splash(Clone)/GamePanel/MAIN/firstcharge", "wait 0.1");
                // After the charge, the button's label changes from top-up to claim. Claiming sets
                // FirstCharge to 2 and adds the gift gun on both the server and the client.
                Assert.Equal("领取", GameRun.Text(page + "charge/Label"));
                run.Run("click " + page + "charge", "wait 0.5");
                Assert.Equal("已领取", GameRun.Text(page + "charge/Label"));
                Assert.Equal(2, run.Account.FirstCharge);
                Assert.NotNull(run.Account.FindGun(FirstCharge.GetFirstChargeId()));
                Assert.Contains(InitData.instance.playerDatas.guns, g => g.id == FirstCharge.GetFirstChargeId());

                // A repeated claim is refused by a disabled button, and the server account still
                // holds two guns, so the gift is not added twice.
                run.Run("click " + page + "charge", "wait 0.5");
                Assert.False(GameHost.Host.Find(page + "charge").GetComponent<UIButton>().isEnabled);
                Assert.Equal(2, run.Account.Guns.Count);
            }
        }

        // The server's setting GAME_LATEST_VERSION names a newer release than the game's 1.1.
        [Fact]
        public void TheUpdateCheckOffersANewerClientAndInsistsOnAMustUpdate()
        {
            // Set before GameRun starts, so the server sees this release. The finally block clears
            // it so later tests get no update dialog.
            Environment.SetEnvironmentVariable("GAME_LATEST_VERSION", "1.2");
            try
            {
                using (var run = new GameRun())
                {
                    run.QuickStart();
                    // Because 1.2 is newer than the client, the update dialog appears at start-up.
                    Assert.Equal("发现新版本1.2，是否更新？", GameRun.Text("Splash(Clone)/Dialog/Dialog/Info"));
                    // Confirming logs the server's download link for the latest client.
                    Assert.Contains("[url] " + run.Server.BaseUrl + "client/latest.apk", run.Run("click Splash(Clone)/Dialog/Dialog/Sure"));
                    // While the update is optional, Cancel dismisses the dialog.
                    run.Run("click Splash(Clone)/Dialog/Dialog/Cancel");
                    Assert.False(GameRun.Active("Splash(Clone)/Dialog/Dialog"));

                    // Raising the oldest allowed release above the client's 1.1 turns the update
                    // into a must. After the next check, Cancel no longer closes the dialog.
                    run.Server.Release.Oldest = "1.2";
                    run.Run("key A", "wait 0.2", "click Splash(Clone)/Dialog/Dialog/Cancel");
                    Assert.True(GameRun.Active("Splash(Clone)/Dialog/Dialog"));
                }
            }
            finally { Environment.SetEnvironmentVariable("GAME_LATEST_VERSION", null); }
        }

        // The daily offer opens after a challenge; short of coins it gives way to the top-up dialog and
        // comes back when the store closes.
        [Fact]
        public void TheDailyFavorOpensAfterAChallengeAndSellsTodaysGunAtItsDiscount()
        {
            using (var run = new GameRun())
            {
                // Three cleared points, 500 coins and a gun list without gun 6 are the conditions
                // under which the test expects the favor page after a challenge.
                run.Server.NewPlayer.ClearedPoints = 3;
                run.Server.NewPlayer.Coins = 500;
                run.Server.NewPlayer.Guns = new System.Collections.Generic.List<int> { 1, 21, 7, 8, 9 };
                run.QuickStart();
                const string Gold = "Splash(Clone)/GamePanel/CHALLENGE_GOLD/", Finish = "UI Root/HUD/GameFinsh";
                // The challenge is started, paused and abandoned, its result confirmed, and the
                // game returned to the stage screen. The favor page must then be showing.
                run.Run("click Splash(Clone)/GamePanel/MAIN/battlemode/challangemode", "click Splash(Clone)/GamePanel/CHALLENGE/gold", "wait 0.2",
                        "click " + Gold + "infoContainer/StartFight", "wait 5", "click UI Root/HUD/operation/pause", "click UI Root/HUD/PausePanel/return", "wait 3",
                        "click " + Finish + "/challenge/sure", "wait 2", "click Splash(Clone)/Top/Close", "click Splash(Clone)/Top/Close",
                        "click Splash(Clone)/GamePanel/MAIN/battlemode/stage", "wait 0.2");
                Assert.True(GameRun.Active("Splash(Clone)/Favor"));
                // Today's offer is gun 6 at 800 coins, more than the 500 the player holds.
                Assert.Equal("gun6", GameHost.Host.Find("Splash(Clone)/Favor/gun").GetComponent<UISprite>().spriteName);
                Assert.Equal("仅售\n800金币", GameRun.Text("Splash(Clone)/Favor/price"));

                // The favor page hides itself and gives way to the coin top-up prompt.
                run.Run("click Splash(Clone)/Favor/buy");
                Assert.False(GameRun.Active("Splash(Clone)/Favor"));
                Assert.Equal("金币不够,要去购买吗?", GameRun.Text("Splash(Clone)/Dialog/Dialog/Info"));
                // Confirming opens the coin tab. Pack 1 adds 10000 coins (500 to 10500), and
                // closing the store must bring the favor page back.
                run.Run(Sure, "wait 0.1", "click " + Store + "store/coin/item1/buy", Sure, "wait 0.5", "click Splash(Clone)/Top/Close");
                Assert.True(GameRun.Active("Splash(Clone)/Favor"));
                run.Run("click Splash(Clone)/Favor/buy", "wait 0.5");
                Assert.NotNull(run.Account.FindGun(6));
                // The gun is bought at its 800-coin price, 10500 - 800 = 9700, after which the buy
                // button is disabled.
                Assert.Equal(10500 - 800, run.Account.Coins);
                Assert.False(GameHost.Host.Find("Splash(Clone)/Favor/buy").GetComponent<UIButton>().isEnabled);
            }
        }
    }
}
