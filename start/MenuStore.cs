// The store side of the menu scene: STORE (ShowStore's five tabs with StoreButtonClick's buttons: the
// promotion tab's discount props, discount gun (ShowPromotion, AwardGun) and its try panel
// (PromotionGun); the props and energy (ShowPro, PropManager, BuyEgy); the diamond and coin packs
// (ShowDiamonds, ShowCoin, BuyCoinsOrCash) with ShowValue's lists), VIP (VIPPanel), FIRST_CHARGE
// (FirstCharge), the daily favor popup (Favor), the client update check (UpdateVersions), the SDK
// callback objects, and the buy part of the energy panel (BuyEnergy). A store build's SDK plug-in
// (SdkDevice.Plugin) sets Init's matching flag, as that build's scene would.
using System;
using System.Reflection;
using UnityEngine;

namespace GameHost
{
    public static partial class Scenes
    {
        static partial void StorePrefabs()
        {
            SdkDevice.Install();
            Func<GameObject> panel = Resources.PrefabMakers["prefabs/Common/EgyPanelPrefab"];
            Resources.PrefabMakers["prefabs/Common/EgyPanelPrefab"] = () =>
            {
                GameObject p = panel();
                var b = p.AddComponent<BuyEnergy>();
                b.buynum = Add<UILabel>(p, "bg/buynum");
                b.cashcost = Add<UILabel>(p, "bg/cashcost");
                Button(p, "bg/add", b, "Add");
                Button(p, "bg/reduce", b, "Reduce");
                Button(p, "bg/buy", b, "BuyEgy");
                return p;
            };
        }

        static partial void StorePages(GameObject splash, PageController pc)
        {
            SdkBuild();
            if (splash.GetComponentInChildren<EffectManager>(true) == null) Add<EffectManager>(splash, "Effect");
            StorePage(pc.pages[PageController.STORE]);

            GameObject vip = pc.pages[PageController.VIP];
            var v = vip.AddComponent<VIPPanel>();
            v.leftnum = Add<UILabel>(vip, "days");
            v.priceLabel = Add<UILabel>(vip, "price");
            v.btnget = Button(vip, "get", v, "GetVipReward").GetComponent<UIButton>();
            v.btnbuy = Button(vip, "buy", v, "BuyVip").GetComponent<UIButton>();

            GameObject first = pc.pages[PageController.FIRST_CHARGE];
            var f = first.AddComponent<FirstCharge>();
            f.chargeLable = Add<UILabel>(first, "charge/Label");
            Button(first, "charge", f, "OnFirstChargeClick");
            f.firstChargeObject = Child(first, "model");

            // The daily favor popup (PageController.ShowDailyFavor/CloseDailyFavor).
            GameObject favor = Child(splash, "Favor");
            var fv = favor.AddComponent<Favor>();
            fv.gunPhoto = Add<UISprite>(favor, "gun");
            fv.waiting = Child(favor, "waiting");
            fv.price = Add<UILabel>(favor, "price");
            fv.buybtn = Button(favor, "buy", fv, "Buy").GetComponent<UIButton>();
            Button(favor, "close", pc, "CloseDailyFavor");
            favor.SetActive(false);

            Add<UpdateVersions>(splash, "UpdateVersions");
        }

        // The SDK callback objects the SDK classes find by name, and Init's flag of the device's plug-in.
        static void SdkBuild()
        {
            foreach (GameObject root in Scene.Roots)
            {
                var init = root.GetComponent<Init>();
                if (init == null) continue;
                init.isAndroidSdk = SdkDevice.Plugin == SdkDevice.Android4399;
                init.isHuaweiSdk = SdkDevice.Plugin == SdkDevice.Huawei;
                typeof(Init).GetField("isHWChinaSDK", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(init, SdkDevice.Plugin == SdkDevice.China);
            }
            if (GameObject.Find("androidsdk_callback") == null) new GameObject("androidsdk_callback").AddComponent<AndroidSdk>();
            if (GameObject.Find("huaweisdk_callback") == null) new GameObject("huaweisdk_callback").AddComponent<HuaweiSdk>();
            if (GameObject.Find("IapPurchase") == null) new GameObject("IapPurchase").AddComponent<IAP.IapPurchase>();
        }

        // STORE: the tabs, the store panel with one object per tab, and the try panel of the discount gun.
        static void StorePage(GameObject page)
        {
            var s = page.AddComponent<ShowStore>();
            var b = page.AddComponent<StoreButtonClick>();
            GameObject store = Child(page, "store");
            string[] tabs = { "promotion", "weapon", "pro", "diamonds", "coin" };
            string[] clicks = { "OnHotSaleClick", "OnWeaponClick", "OnProClick", "OnDiamondsClick", "OnCoinClick" };
            s.Tabs = new UISprite[tabs.Length];
            for (int i = 0; i < tabs.Length; i++)
            {
                s.Tabs[i] = Add<UISprite>(page, "tabs/" + tabs[i]);
                Button(page, "tabs/" + tabs[i], s, clicks[i]);
            }
            s.promotion = Child(store, "promotion");
            s.weapon = Child(store, "weapon");
            s.pro = Child(store, "pro");
            s.diamonds = Child(store, "diamonds");
            s.coin = Child(store, "coin");
            b.storePanel = store;
            b.tryGunPanel = TryGunPanel(page, b);

            Props(s.promotion, b, "OnBuyPromotionProp");
            Props(s.pro, b, "OnBuyProp");
            Add<UILabel>(s.pro, "bg/proitem4/price");
            Button(s.pro, "bg/proitem4/buy", b, "OnBuyEgyClick");
            s.pro.AddComponent<PropManager>();
            s.pro.AddComponent<BuyEgy>();

            GameObject gun = Child(s.promotion, "gun");
            var sp = gun.AddComponent<ShowPromotion>();
            Button(s.promotion, "gun", b, "PromotionGunClick");
            sp.gunname = Add<UILabel>(gun, "name");
            sp.price = Child(gun, "price");
            sp.oldPrice = Add<UILabel>(gun, "price/oldprice/oldprice");
            sp.newPrice = Add<UILabel>(gun, "price/newprice/newprice");
            GameObject award = Child(s.promotion, "award");
            var ag = award.AddComponent<AwardGun>();
            ag.gunname = Add<UILabel>(award, "name");
            ag.oldPirce = Add<UILabel>(award, "oldprice");
            ag.newPrice = Add<UILabel>(award, "newprice");
            ag.gunSprite = Add<UISprite>(award, "gun");
            Add<UISprite>(award, "Buy Button/Original_Diamond_Sprite");
            Add<UISprite>(award, "Buy Button/New_Diamond_Sprite");
            Button(award, "Buy Button", b, "OnBuyPromotionGunClick");

            var sd = s.diamonds.AddComponent<ShowDiamonds>();
            sd.diamondsItemAmount = new UILabel[6];
            sd.diamondsItemCash = new UILabel[6];
            Packs(s.diamonds, b, "OnBuyDiamonds", sd.diamondsItemAmount, sd.diamondsItemCash);
            var sc = s.coin.AddComponent<ShowCoin>();
            sc.coinItemAmount = new UILabel[4];
            sc.coinItemCash = new UILabel[4];
            Packs(s.coin, b, "OnBuyCoin", sc.coinItemAmount, sc.coinItemCash);
            s.coin.AddComponent<BuyCoinsOrCash>();

            // ShowValue's pack lists under the fixed packs: coins through the server, diamonds through Huawei pay.
            var sv = store.AddComponent<ShowValue>();
            sv.goldPanel = Child(s.coin, "list");
            sv.diamondPanel = Child(s.diamonds, "list");
            sv.goldContainer = Add<UIGrid>(s.coin, "list/grid");
            sv.cashContainer = Add<UIGrid>(s.diamonds, "list/grid");
            sv.goldbtn = s.Tabs[4];
            sv.diamondbtn = s.Tabs[3];
            sv.gold_Single = PackRow("gold", "GoldPic");
            sv.cash_Single = PackRow("cash", "cashpic");
        }

        // Four props (shop typelist.prop) of a tab: name, icon, price and the buy button.
        static void Props(GameObject tab, StoreButtonClick b, string click)
        {
            var p = tab.AddComponent<ShowPro>();
            p.proitemname = new UILabel[4];
            p.proitemicon = new UISprite[4];
            p.proitemprice = new UILabel[4];
            for (int i = 0; i < 4; i++)
            {
                string item = "bg/proitem" + i + "/";
                p.proitemname[i] = Add<UILabel>(tab, item + "name");
                p.proitemicon[i] = Add<UISprite>(tab, item + "icon");
                p.proitemprice[i] = Add<UILabel>(tab, item + "price");
                Button(tab, item + "buy", b, click + (i + 1) + "Click");
            }
        }

        // The fixed pack cards item1..n: amount, cash price, the name "Label" and the buy button.
        static void Packs(GameObject tab, StoreButtonClick b, string click, UILabel[] amount, UILabel[] cash)
        {
            for (int i = 0; i < amount.Length; i++)
            {
                string item = "item" + (i + 1) + "/";
                amount[i] = Add<UILabel>(tab, item + "amount");
                cash[i] = Add<UILabel>(tab, item + "cash");
                Add<UILabel>(tab, item + "Label");
                Button(tab, item + "buy", b, click + (i + 1) + "Click");
            }
        }

        // A row of ShowValue's lists.
        static GameObject PackRow(string name, string pic)
        {
            GameObject row = Placeholders.Prefab(name);
            Add<UILabel>(row, "Label");
            Add<UILabel>(row, "price");
            Add<UISprite>(row, pic);
            Add<UIButton>(row, "BuyBtn");
            return row;
        }

        // The discount gun's try panel: its stats, prices and the buy and back buttons.
        static GameObject TryGunPanel(GameObject page, StoreButtonClick b)
        {
            GameObject panel = Child(page, "trygun");
            var g = panel.AddComponent<PromotionGun>();
            g._title = Add<UILabel>(panel, "title");
            g._features = Array.ConvertAll(new[] { "fire", "atk", "spd", "clip", "load" }, f => Add<UILabel>(panel, "props/" + f));
            Add<UILabel>(panel, "level");
            g.newprice = Child(panel, "newprice").transform;
            g.oldprice = Child(panel, "oldprice").transform;
            Add<UILabel>(panel, "newprice/newprice");
            Add<UILabel>(panel, "oldprice/oldprice");
            Button(panel, "buy", b, "OnBuyPromotionGunClick");
            Button(panel, "back", b, "back");
            panel.SetActive(false);
            return panel;
        }
    }
}
