// The weapon pages of the menu scene: WEAPON (WeaponUnion, the guns by type with upgrade, evolve,
// fragment buy and equip; under it the shop landing WeaponContainer, the category detail
// WeaponCategory with its ButtonContainer strip and slot panel WeaponPos, and the upgrade screen
// UpgradeContainer), SUB_WEAPON (SubWeapon, a gun's fragments), the evolve/activate popup EvolUpUI
// (PageController.up_Active_Page), and the pre-battle weapon and prop bags that the stage pages
// instantiate from their weaponBagPrefab/extraEqBagPrefab fields.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Tests")]

namespace GameHost
{
    public static partial class Scenes
    {
        static partial void WeaponPages(GameObject splash, PageController pc)
        {
            // The UI camera, the camera of the gun models and the buy effect, if no other page made them.
            if (splash.GetComponentInChildren<UICamera>(true) == null) Add<UICamera>(splash, "UICamera").gameObject.AddComponent<Camera>();
            // The camera is looked up by name and not by type, because the UI camera object made
            // just above also carries a Camera, so a type check would already find one there.
            if (!Array.Exists(splash.GetComponentsInChildren<Camera>(true), c => c.name == "WeaponCamera")) Add<Camera>(splash, "WeaponCamera");
            if (splash.GetComponentInChildren<EffectManager>(true) == null) Add<EffectManager>(splash, "Effect");

            GameObject evol = Child(splash, "EvolUp");
            var e = evol.AddComponent<EvolUpUI>();
            // EvolUpUI's three arrays are all built from this one list, so index i names the same
            // stat in prevLabels, nowLabels and up_sprite; for example, index 1 is "atk" in each.
            string[] stats = { "fire", "atk", "spd", "clip", "load" };
            e.prevLabels = Array.ConvertAll(stats, s => Add<UILabel>(evol, "left/" + s));
            e.nowLabels = Array.ConvertAll(stats, s => Add<UILabel>(evol, "right/" + s));
            e.up_sprite = Array.ConvertAll(stats, s => Child(evol, "right/" + s + "/up"));
            e.left = Child(evol, "left").transform;
            e.right = Child(evol, "right");
            Button(evol, "close", e, "Close");
            // The popup is built hidden and is only handed to PageController.up_Active_Page, so
            // nothing shows it until that reference is activated.
            evol.SetActive(false);
            pc.up_Active_Page = evol;

            // WEAPON needs many widgets and gets a method of its own; SUB_WEAPON needs only three
            // and is wired inline.
            WeaponPage(pc.pages[PageController.WEAPON]);
            GameObject sub = pc.pages[PageController.SUB_WEAPON];
            var s2 = sub.AddComponent<SubWeapon>();
            s2.nameLabel = Add<UILabel>(sub, "name");
            s2.numLabel = Add<UILabel>(sub, "num");
            s2.numLabel.text = "碎片:?";
            s2.gunSprite = Add<UISprite>(sub, "gun");
        }

        // WEAPON: the tabs, the grid of guns (one row per gun of the tab), the shown gun's model
        // labels and stat bars, and the buttons of the shown gun.
        static void WeaponPage(GameObject page)
        {
            var u = page.AddComponent<WeaponUnion>();
            u.weaponPrefab = WeaponRowPrefab();
            GameObject prop = Placeholders.Prefab("prop");
            prop.AddComponent<Prop>();
            u.propPrefab = prop;
            u.upgradePrice = Add<UILabel>(page, "TopRight/UpContainer/upgradePrice");
            u.evolPrice = Add<UILabel>(page, "TopRight/UpContainer/evolPrice");
            u.costIcon = Add<UISprite>(page, "TopRight/UpContainer/costIcon");
            // Each button's handler is named by a string that must match a method on the target,
            // so renaming a WeaponUnion method means changing its string here too. Within each
            // pair, index 0 raises the gun (upgrade, evolve) and index 1 buys it (buy, buychip).
            u.upLevelButtons = new[] { Button(page, "TopRight/UpContainer/upgrade", u, "UpGunLevel"), Button(page, "TopRight/UpContainer/buy", u, "BuyGunUseOther") };
            u.upEvolButtons = new[] { Button(page, "TopRight/UpContainer/evolve", u, "UpGunEvol"), Button(page, "TopRight/UpContainer/buychip", u, "BuyGunUseSuiPian") };
            Button(page, "TopRight/UpContainer/fragments", u, "GoToSubWeaponPage");
            // The order is fixed: index 0 is quality and index 4 is desc.
            u.modelLabels = Array.ConvertAll(new[] { "quality", "name", "fire", "level", "desc" }, s => Add<UILabel>(page, "model/" + s));
            Button(page, "tabs/hand", u, "ShowHandGun");
            Button(page, "tabs/machine", u, "ShowMachineGun");
            Button(page, "tabs/sniper", u, "ShowSnipGun");
            Button(page, "tabs/special", u, "ShowSpecialGun");
            // No field keeps this scroll view; it is only added to its child.
            Add<UIScrollView>(page, "bottom/Background/Scroll View");

            GameObject shop = Child(page, "shop");
            var c = shop.AddComponent<WeaponContainer>();
            // Only the buy and detail buttons are kept as fields. The four type buttons below are
            // only wired to handlers, whose names are used as they stand.
            c.buyFather = Button(shop, "buy", c, "BuyRecommendGun");
            c.seeDetail = Button(shop, "detail", c, "SeeDetail");
            Button(shop, "hand", c, "OnHandGunPressed");
            Button(shop, "machine", c, "OnTummyGunPressed");
            Button(shop, "shotgun", c, "OnShotGunPressed");
            Button(shop, "sniper", c, "OnSnipingRiflePressed");

            GameObject cat = Child(page, "category");
            var w = cat.AddComponent<WeaponCategory>();
            // Bars gives six sliders, and the labels below take the same six names first, then
            // fire and price. So w.progress[2] and w.labels[2] are both "sta".
            w.progress = Bars(cat);
            EquipParts(cat, w);
            w.labels = Array.ConvertAll(new[] { "atk", "spd", "sta", "aim", "clip", "load", "fire", "price" }, s => Add<UILabel>(cat, "info/" + s));
            w.buybtn = Button(cat, "buy", w, "Buy");
            w.upgradeBtn = Button(cat, "upgrade", w, "GoToUpgrade");
            GameObject strip = Child(cat, "ButtonContainer");
            var move = strip.AddComponent<ButtonContainerMove>();
            strip.AddComponent<UIWidget>();
            // The strip points back to its category screen. Its indicator sits on the category
            // object, not on the strip.
            move.category = w;
            move.indicator = Add<UISprite>(cat, "indicator").gameObject;
            GameObject name = Placeholders.Prefab("name");
            name.AddComponent<UILabel>();
            // A detached prefab holding a single UILabel is what the strip receives as its one
            // button.
            move.singleButton = name;
            w.photoGun = Child(cat, "photoGun");
            // The photo starts hidden.
            w.photoGun.SetActive(false);

            GameObject up = Child(page, "upgrade");
            var g = up.AddComponent<UpgradeContainer>();
            g.progress = Bars(up);
            EquipParts(up, g);
            // These are the category's stat labels without price, so index i here matches index i
            // of the sliders from Bars for the first six.
            g.labels = Array.ConvertAll(new[] { "atk", "spd", "sta", "aim", "clip", "load", "fire" }, s => Add<UILabel>(up, "info/" + s));
            string[] parts = { "muzzle", "stock", "body", "scope", "clip", "bullet" };
            // bottoms and levels both come from this part list, so index 3 is the scope in each.
            g.bottoms = Array.ConvertAll(parts, s => Add<UISprite>(up, "parts/" + s));
            g.levels = Array.ConvertAll(parts, s => Add<UILabel>(up, "parts/" + s + "/level"));
            // Each capitalised name gives both the path and the handler. For example, "Scope"
            // becomes the path "parts/scope" and the method "OnScopePressed", both on this
            // container.
            foreach (string part in new[] { "Muzzle", "Stock", "Body", "Scope", "Clip", "Bullet" }) Button(up, "parts/" + part.ToLower(), g, "On" + part + "Pressed");
            g.mycontainer = Add<UIGrid>(up, "mine").gameObject;
            GameObject row = Placeholders.Prefab("gun");
            var click = row.AddComponent<WeaponClick>();
            // The gun row prefab's WeaponClick gets its name label and its "e" child here. The row
            // is stored as single_weapon, and the "mine" grid is kept as mycontainer.
            click.name = Add<UILabel>(row, "name");
            click.e = Child(row, "e");
            g.single_weapon = row;
            Button(up, "gold", g, "UpByGoldToNet");
            Button(up, "cash", g, "UpByCashToNet");
            var buy = Add<BuyContainer>(up, "buy");
            g.buyContainer = buy.gameObject;
            // The nowait button is stored on the BuyContainer, but its click goes to the
            // UpgradeContainer's BuyAndNoWait, not to the BuyContainer.
            buy.waintingBtn = Button(up, "nowait", g, "BuyAndNoWait");
            g.gunPhoto = Child(up, "gunPhoto");
            g.gunPhoto.SetActive(false);
            // These two children are looked up and discarded; no field holds them.
            Child(page, "startpos");
            Child(page, "endpos");
        }

        static UISlider[] Bars(GameObject screen)
        {
            // The slider order atk, spd, sta, aim, clip, load is shared by the category screen and
            // the upgrade screen.
            return Array.ConvertAll(new[] { "atk", "spd", "sta", "aim", "clip", "load" }, s => Add<UISlider>(screen, "bars/" + s));
        }

        // What BaseEquip's two screens share: the spinning model, the equip button, the equipped
        // mark and the slot panel (WeaponPos) with its two slots.
        static void EquipParts(GameObject screen, BaseEquip b)
        {
            b.swm = Add<SpinWithMouse>(screen, "spin");
            // The equip button calls Wear on the screen's own script, whichever of the two screens
            // it is.
            b.equipBtn = Button(screen, "equip", b, "Wear");
            b.hasIcon = Child(screen, "equipped");
            GameObject wear = Child(screen, "wear");
            var pos = wear.AddComponent<WeaponPos>();
            // ws and wsPhotos are paired by index: 0 is slot1 and 1 is slot2.
            pos.ws = new[] { Child(wear, "slot1/empty"), Child(wear, "slot2/empty") };
            pos.wsPhotos = new[] { Add<UISprite>(wear, "slot1/gun"), Add<UISprite>(wear, "slot2/gun") };
            // The slot buttons call Wear1 and Wear2 on the screen script, not on the WeaponPos.
            // The panel is hidden until something opens it.
            Button(wear, "slot1", b, "Wear1");
            Button(wear, "slot2", b, "Wear2");
            Button(wear, "close", b, "CloseWear");
            wear.SetActive(false);
            b.wearPanel = wear;
        }

        // One gun row of WeaponUnion's grid: quality frame, icon, name, fire, the fragments of an
        // unowned gun with the button to the fragments page, the equipped mark and the equip button.
        static GameObject WeaponRowPrefab()
        {
            GameObject row = Placeholders.Prefab("weapon");
            row.AddComponent<UISprite>();
            // The row's root sprite and its EasyClick sit on the prefab itself, in click group 1.
            row.AddComponent<EasyClick>().groupId = 1;
            // None of the row's child widgets are stored in fields, so their paths are the only
            // link to them.
            foreach (string s in new[] { "top", "pic" }) Add<UISprite>(row, s);
            foreach (string s in new[] { "name", "power", "NoHavePacks/ChipInfo" }) Add<UILabel>(row, s);
            Add<ClickDelegate>(row, "NoHavePacks/addbutton");
            Add<ClickDelegate>(row, "EquipBtn");
            return row;
        }

        // The weapon bag: the usable guns for the chosen slot and up to two to buy.
        internal static GameObject WeaponBagPrefab()
        {
            GameObject bag = Placeholders.Prefab("WeaponBagPanel");
            var panel = bag.AddComponent<WeaponBagPanel>();
            panel.Grid = Add<UIGrid>(bag, "View/Grid").gameObject;
            panel.ButtonBack = Add<UIButton>(bag, "buttonBack");
            // Both item prefabs come from one builder and differ only in their third button. The
            // owned-gun item uses ButtonLvUp and the to-buy item uses ButtonBuy, yet in both that
            // button lands in btnLvUp and lbWeaponLvUp.
            panel.WeaponItem = WeaponBagItemPrefab("WeaponItem", "ButtonPutOn", "ButtonLvUp");
            panel.WeaponBuyItem = WeaponBagItemPrefab("WeaponBuyItem", "ButtonPutOn", "ButtonBuy");
            return bag;
        }

        static GameObject WeaponBagItemPrefab(string name, string wear, string other)
        {
            GameObject item = Placeholders.Prefab(name);
            var i = item.AddComponent<WeaponBagItem>();
            i.lbWeaponName = Add<UILabel>(item, "name");
            i.lbWeaponAtkVal = Add<UILabel>(item, "fire");
            i.lbWeaponPrice = Add<UILabel>(item, "price");
            i.spWeaponPrice = Add<UISprite>(item, "price/icon");
            i.spWeaponIcon = Add<UISprite>(item, "icon");
            i.spWeaponQuality = Add<UISprite>(item, "quality");
            // Each button and its text share one path prefix. For example, wear "ButtonPutOn"
            // gives "EquipButtons/ButtonPutOn" for the button and "EquipButtons/ButtonPutOn/Label"
            // for its label.
            i.btnEqOn = Add<UIButton>(item, "EquipButtons/" + wear);
            i.lbWeaponEqOn = Add<UILabel>(item, "EquipButtons/" + wear + "/Label");
            i.btnLvUp = Add<UIButton>(item, "EquipButtons/" + other);
            i.lbWeaponLvUp = Add<UILabel>(item, "EquipButtons/" + other + "/Label");
            return item;
        }

        // The prop bag: every shop prop with its price, buy and wear buttons.
        internal static GameObject ExtraEqBagPrefab()
        {
            GameObject bag = Placeholders.Prefab("ExtraEqBagPanel");
            var panel = bag.AddComponent<ExtraEqBagPanel>();
            panel.Grid = Add<UIGrid>(bag, "View/Grid").gameObject;
            panel.ButtonBack = Add<UIButton>(bag, "buttonBack");
            // Unlike the weapon bag, the prop bag has a single item prefab, built inline.
            GameObject item = Placeholders.Prefab("ExtraEqItem");
            var i = item.AddComponent<ExtraEqBagItem>();
            i.lbWeaponName = Add<UILabel>(item, "name");
            i.lbWeaponPrice = Add<UILabel>(item, "price");
            i.iconMoney = Add<UISprite>(item, "price/icon");
            i.lbEqDesc = Add<UILabel>(item, "desc");
            i.iconEq = Add<UISprite>(item, "icon");
            // The wear and buy buttons are taken as the parent object of each Label. Only that
            // Label child gets a component here; the button objects themselves are stored as plain
            // GameObjects.
            i.btnEqOn = Add<UILabel>(item, "EquipButtons/ButtonWear/Label").transform.parent.gameObject;
            i.btnBuy = Add<UILabel>(item, "EquipButtons/ButtonBuy/Label").transform.parent.gameObject;
            // The worn mark is kept as the "weared" label's GameObject, not as the label itself.
            i.wearedflag = Add<UILabel>(item, "weared").gameObject;
            panel.ExtraEqItem = item;
            return bag;
        }
    }
}
