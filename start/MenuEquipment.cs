// The equipment area of the menu scene. The hero page (CHAACTER) holds Equip with EquipmentSys, which
// shows Equip/characterPanel (CharacterPanel: tiers, slots, stats, upgrade, one-key wear), beside it
// Equip/packagePanel (PackagePanel: the bag, wear tab and sale tab) and Equip/itemPanel (ItemPanel:
// the worn piece's card with "unload"), as EquipGuider finds them. The lottery page (LOTTERY) holds
// the prize wheel (ShowLottery, getLotteryConfig; LotteryInfo/center/onebutton as StageGuider2_10
// finds it) and "LotteryPanel", where LoadLottery starts the PureMVC lottery module and UIManager
// puts the panels it pushes. The Resources prefabs: the bag's items, the wheel's reward card and the
// two panels of UIPanelTypePrefabPathNGUI, with their scripts added by UIManager.
using System;
using UnityEngine;
using Fentedor.Define;
using Fentedor.LotteryMoudle;

namespace GameHost
{
    public static partial class Scenes
    {
        static partial void EquipmentPages(GameObject splash, PageController pc)
        {
            CharacterPage(pc.pages[PageController.CHAACTER]);
            LotteryPage(pc.pages[PageController.LOTTERY]);
        }

        static void CharacterPage(GameObject page)
        {
            GameObject panelObject = Child(page, "Equip/characterPanel");
            var panel = panelObject.AddComponent<CharacterPanel>();
            panel.colorRed = new Color(1f, 0.3f, 0.2f);
            GameObject bag = Child(page, "Equip/packagePanel");
            panel._packagePanel = bag.AddComponent<PackagePanel>();
            Add<UIGrid>(bag, "equipmentList/Grid");
            Add<UIButton>(bag, "sale");
            foreach (string tab in new[] { "equipmentTabs/tabpack", "equipmentTabs/tabrecyle" }) Add<UIToggle>(bag, tab).group = 31;
            panel._itemPanel = Add<ItemPanel>(page, "Equip/itemPanel");
            Child(panelObject, "equipmentList").AddComponent<TurnPage>().distance = 20f;
            panelObject.SetActive(false);
            Add<EquipmentSys>(page, "Equip").CharacterPanel = panelObject;
        }

        static void LotteryPage(GameObject page)
        {
            page.AddComponent<getLotteryConfig>();
            var wheel = page.AddComponent<ShowLottery>();
            string[] tabs = { "OnFirstClick", "OnSecondClick", "OnThirdClick", "OnForthClick", "OnfifthClick" };
            wheel.Tabs = new UISprite[tabs.Length];
            for (int i = 0; i < tabs.Length; i++) wheel.Tabs[i] = Button(page, "LotteryInfo/tabs/tab" + (i + 1), wheel, tabs[i]).GetComponent<UISprite>();
            wheel.itemIcon = new UISprite[12];
            wheel.proIcon = new UISprite[12];
            wheel.itemname = new UILabel[12];
            for (int i = 0; i < 12; i++)
            {
                string slot = "LotteryInfo/wheel/slot" + (i + 1);
                wheel.itemIcon[i] = Add<UISprite>(page, slot);
                wheel.proIcon[i] = Add<UISprite>(page, slot + "/pro");
                wheel.itemname[i] = Add<UILabel>(page, slot + "/name");
            }
            wheel.starOncePrice = Add<UILabel>(page, "LotteryInfo/center/price");
            wheel.starTenTimesPrice = Add<UILabel>(page, "LotteryInfo/center/tenprice");
            wheel.starDes = Add<UILabel>(page, "LotteryInfo/center/desc");
            Button(page, "LotteryInfo/center/onebutton", wheel, "OnOnceClick").AddComponent<BoxCollider>();
            Button(page, "LotteryInfo/center/tentimesbutton", wheel, "OnTenTimesClick").AddComponent<BoxCollider>();
            Child(page, "LotteryInfo/center/glow").SetActive(false);

            wheel.awardone = Child(page, "awardone");
            wheel.getAwardName = Add<UILabel>(page, "awardone/card/name");
            wheel.weapon = Child(page, "awardone/card/weapon");
            wheel.pro = Child(page, "awardone/card/pro");
            wheel.suipianIcon = Child(page, "awardone/card/suipianIcon");
            Button(page, "awardone/ok", wheel, "getAwardone");
            wheel.awardone.SetActive(false);
            wheel.awardten = Child(page, "awardten");
            wheel.container = Add<UIGrid>(page, "awardten/grid");
            Button(page, "awardten/ok", wheel, "getAwardten");
            wheel.awardten.SetActive(false);
            wheel.sonItem = WheelCardPrefab();

            Child(page, "LotteryPanel").AddComponent<LoadLottery>();
        }

        // One reward card of the wheel's ten-spin result.
        static GameObject WheelCardPrefab()
        {
            GameObject card = Placeholders.Prefab("LotteryItem");
            var info = card.AddComponent<LotteryItemInfo>();
            info.name = Add<UILabel>(card, "name");
            Add<UISprite>(card, "card/Sprite");
            info.weapon = Add<UISprite>(card, "card/weapon").gameObject;
            info.pro = Add<UISprite>(card, "card/pro").gameObject;
            info.suipian = Child(card, "card/suipian");
            return card;
        }

        static partial void EquipmentPrefabs()
        {
            Resources.PrefabMakers[YYFilePath.ITEM_PREFAB] = () => GearItemPrefab("item");
            Resources.PrefabMakers[YYFilePath.ITEM_SALE_PREFAB] = () => GearItemPrefab("itemSale");
            Resources.PrefabMakers["UI/LotteryPanel"] = LotteryPanelPrefab;
            Resources.PrefabMakers["UI/LotteryResultPanel"] = LotteryResultPanelPrefab;
        }

        // A piece of gear in the bag: a toggle (ticked for sale) with its quality frame, icon and
        // "+level"; its "button" calls YYItem.CallbackFunc with itself, as the inspector wires it.
        static GameObject GearItemPrefab(string name)
        {
            GameObject item = Placeholders.Prefab(name);
            item.AddComponent<UISprite>();
            item.AddComponent<UIButton>();
            item.AddComponent<UIToggle>();
            var script = item.AddComponent<YYItem>();
            Add<UISprite>(item, "avatar/icon");
            Add<UILabel>(item, "avatar/level");
            GameObject button = Child(item, "button");
            var call = new EventDelegate(script, "CallbackFunc");
            call.parameters[0].obj = button;
            button.AddComponent<UIButton>().onClick.Add(call);
            return item;
        }

        // The draw panel: its close button, the star toggles and for coins and diamonds a box with its
        // description, prices and 1x/10x buttons, each object tagged for LotteryPanel to find by name.
        static GameObject LotteryPanelPrefab()
        {
            const string tag = "UI/LotteryPanle";
            GameObject p = Placeholders.Prefab("LotteryPanel");
            LotteryTagged<UIButton>(p, "CloseButton", tag);
            for (int i = 1; i <= 5; i++) LotteryTagged<UIToggle>(p, "G_TroggleGroup/Toggle_Select" + i + "Start", tag).group = 32;
            foreach (string box in new[] { "Coins", "Diamond" })
            {
                LotteryTagged<UISprite>(p, "Image_BoxUse" + box, tag);
                LotteryTagged<UILabel>(p, "Image_BoxUse" + box + "/Text_LotteryDescriptUse" + box, tag);
                LotteryTagged<UIButton>(p, "Image_BoxUse" + box + "/Button_Lottery1TimesUse" + box, tag);
                LotteryTagged<UIButton>(p, "Image_BoxUse" + box + "/Button_Lottery10TimesUse" + box, tag);
            }
            LotteryTagged<UILabel>(p, "Image_BoxUseCoins/Text_CoinsNumber1Times", tag);
            LotteryTagged<UILabel>(p, "Image_BoxUseCoins/Text_CoinsNumber10Times", tag);
            LotteryTagged<UILabel>(p, "Image_BoxUseDiamond/Text_DiamondNumber1Times", tag);
            LotteryTagged<UILabel>(p, "Image_BoxUseDiamond/Text_Diamond10Times", tag);
            LotteryTagged<FlyText>(p, "FlyText", tag).flyText = Add<UILabel>(p, "FlyText/Label");
            return p;
        }

        // The result panel: one card for a single item, ten cards shown one after another, and the
        // sure button; each card's tweens report their end to ResultItem.TweenPlayFinish.
        static GameObject LotteryResultPanelPrefab()
        {
            const string tag = "UI/LotteryResultPanle";
            GameObject p = Placeholders.Prefab("LotteryResultPanel");
            LotteryTagged<UILabel>(p, "Text_TitleName", tag);
            LotteryTagged<UILabel>(p, "Text_LotteryItem", tag);
            LotteryTagged<UIButton>(p, "Button_Sure", tag);
            LotteryResultCard(p, "1ResultItem").tag = tag;
            Child(p, "10ResultItem").tag = tag;
            for (int i = 1; i <= 10; i++) LotteryResultCard(p, "10ResultItem/item" + i);
            return p;
        }

        static GameObject LotteryResultCard(GameObject parent, string path)
        {
            GameObject go = Child(parent, path);
            var card = go.AddComponent<ResultItem>();
            card.m_SpriteIcon = Add<UISprite>(go, "icon");
            card.m_LabelName = Add<UILabel>(go, "name");
            card.viewItemList = new ViewItem[3];
            for (int i = 0; i < 3; i++)
            {
                var view = Add<ViewItem>(go, "attr" + (i + 1));
                view.m_Icon = Add<UISprite>(go, "attr" + (i + 1) + "/icon");
                view.m_ItemName = Add<UILabel>(go, "attr" + (i + 1) + "/name");
                view.m_ItemValue = Add<UILabel>(go, "attr" + (i + 1) + "/value");
                card.viewItemList[i] = view;
            }
            card.tweenPosition = go.AddComponent<TweenPosition>();
            card.tweenRotation = go.AddComponent<TweenRotation>();
            foreach (UITweener t in new UITweener[] { card.tweenPosition, card.tweenRotation })
            {
                t.duration = 0.3f;
                t.enabled = false;
            }
            card.tweenPosition.onFinished.Add(new EventDelegate(card, "TweenPlayFinish"));
            return go;
        }

        static T LotteryTagged<T>(GameObject parent, string path, string tag) where T : Component
        {
            T c = Add<T>(parent, path);
            c.gameObject.tag = tag;
            return c;
        }
    }
}
