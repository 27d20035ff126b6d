// The menu scene's social pages: the guild page (PanelManager with one child per guild panel, named
// as the code asks for them; GuildPanel on the child holding MyGuildInfo and MemberPanel, where the
// info they pass upwards arrives, and not above OfficePanel, whose list of free members is no list
// of offices), the chat page (ChatLogic and the rolling marquee) and the
// leaderboard (ShowRank), GuildSys on the menu UI, and the Resources prefabs of the guild rows.
using System;
using UnityEngine;

namespace GameHost
{
    public static partial class Scenes
    {
        // Guild offices as guild_config names them: slot 1 the vice-captain (2), the others elders (3).
        const int GuildOfficeSlots = 15;
        /// <summary>
        /// Flags are numbered 1 to 6; flag i gets the sprite named i, and the create panel's
        /// default icon "1" is the first of them.
        /// </summary>
        const int GuildFlags = 6;

        /// <summary>
        /// Builds three social pages. GuildSys goes on the splash root itself, so calling this
        /// twice would add a second GuildSys there.
        /// </summary>
        static partial void SocialPages(GameObject splash, PageController pc)
        {
            splash.AddComponent<GuildSys>();
            GuildPage(pc.pages[PageController.GUILD]);
            ChatPage(pc.pages[PageController.CHAT]);
            RankPage(pc.pages[PageController.RANK]);
        }

        // A button whose click runs target's method with the button itself as argument.
        static GameObject GuildButton(GameObject parent, string path, MonoBehaviour target, string method)
        {
            // The target method must take one parameter, because the delegate's parameter list
            // comes from the method's signature. That first parameter is filled with the button's
            // own object.
            GameObject go = Child(parent, path);
            var call = new EventDelegate(target, method);
            call.parameters[0].obj = go;
            // GetComponent only finds a UIButton that is already on the object; nothing here adds
            // one.
            go.GetComponent<UIButton>().onClick.Add(call);
            return go;
        }

        // A text field at path whose typed text shows in its child "Label" (where the code reads it).
        static UIInput GuildInput(GameObject parent, string path)
        {
            // The label sits on a child object "Label", not on the input itself; UIInput writes
            // the typed text into whatever label it is given.
            UILabel label = Add<UILabel>(parent, path + "/Label");
            UIInput input = Add<UIInput>(parent, path);
            input.label = label;
            return input;
        }

        static void GuildPage(GameObject page)
        {
            var pm = page.AddComponent<PanelManager>();
            // MyGuildInfo and MemberPanel are created below under home, not under page, so they
            // sit inside this GuildPanel object.
            GameObject home = Child(page, "GuildPanel");
            home.AddComponent<GuildPanel>();
            GuildInput(home, "GuildInfo/Notice/input");
            // Slots run item1 to item15. Toggle group 2 makes them exclusive, so choosing one slot
            // switches the others off. Groups 4 and 5, used by office rows and flags, keep those
            // selections apart.
            for (int i = 1; i <= GuildOfficeSlots; i++)
            {
                GameObject slot = Child(home, "Official/position/item" + i);
                slot.AddComponent<UIToggle>().group = 2;
                // For example, item1 gets title 2, and items 2 to 15 get title 3.
                slot.AddComponent<OfficeInfo>().m_Title = i == 1 ? 2 : 3;
                Add<UILabel>(slot, "Label");
            }
            // The order of the menu tabs here is Guild, Member, then ApplyList.
            pm.m_Menu = new[] { Child(page, "menu/Guild"), Child(page, "menu/Member"), Child(page, "menu/ApplyList") };

            GameObject list = Child(page, "GuildListPanel");
            list.AddComponent<GuildListPanel>();
            Add<UIGrid>(list, "Scrollviwe/Grid");
            GameObject search = Child(list, "guildSearchView");
            search.AddComponent<GuildSearchView>();
            // Unlike GuildInput, the input and its label share one object, "lbSearchContent".
            Add<UIInput>(list, "guildSearchView/lbSearchContent").label = Add<UILabel>(list, "guildSearchView/lbSearchContent");
            // The search view and the back button start hidden; something else must switch them
            // on.
            search.SetActive(false);
            Child(list, "button/back").SetActive(false);

            GameObject create = Child(page, "CreatePanel");
            create.AddComponent<CreatePanel>();
            Add<UISprite>(create, "left/flag/icon").spriteName = "1";
            GuildInput(create, "center/name/input");
            GuildInput(create, "center/notice/input");

            GameObject success = Child(page, "CreateSuccessPanel");
            var done = success.AddComponent<CreateSuccessPanel>();
            // The panel grows from a tenth of its size over 0.3 seconds; "to" keeps its default.
            // HandlerTweenSuccess runs when the tween ends.
            var grow = success.AddComponent<TweenScale>();
            grow.from = new Vector3(0.1f, 0.1f, 1f);
            grow.duration = 0.3f;
            grow.onFinished.Add(new EventDelegate(done, "HandlerTweenSuccess"));

            GameObject info = Child(home, "MyGuildInfo");
            var my = info.AddComponent<MyGuildInfo>();
            GuildInput(info, "info/Notice/input");
            Add<UISprite>(info, "spFlag/icon");
            Add<UIToggle>(info, "Operate/applyList");
            Add<UILabel>(info, "Operate/applyList/Label").text = "申请列表";
            // All four buttons call the same CallbackFunc, and each passes its own object, which
            // is how the callback tells them apart. applyList is both a toggle and a button.
            foreach (string b in new[] { "chest", "away", "disband", "applyList" }) GuildButton(info, "Operate/" + b, my, "CallbackFunc");

            GameObject flags = Child(page, "FlagPanel");
            flags.AddComponent<FlagPanel>();
            Add<UIGrid>(flags, "center/Scroll View/Grid");
            for (int i = 1; i <= GuildFlags; i++)
            {
                GameObject flag = Child(flags, "center/Scroll View/Grid/flag" + i);
                flag.AddComponent<UIToggle>().group = 5;
                flag.AddComponent<FlagItem>().m_Id = i;
                Add<UISprite>(flag, "icon").spriteName = i.ToString();
            }

            GameObject chest = Child(page, "ChestPanel");
            chest.AddComponent<ChestPanel>();
            Add<UITextList>(chest, "left/msgbox").textLabel = Add<UILabel>(chest, "left/msgbox/Label");
            Add<UILabel>(chest, "center/chest/hint1").text = "今日可领取";
            Add<UILabel>(chest, "center/chest/hint2").text = "今日已领取";

            GameObject members = Child(home, "MemberPanel");
            members.AddComponent<MemberPanel>();
            // The same Grid object carries both a UIGrid and a UITable.
            Add<UIGrid>(members, "Scrollviwe/Grid");
            Add<UITable>(members, "Scrollviwe/Grid");
            GameObject apply = Child(page, "ApplyPanel");
            apply.AddComponent<ApplyPanel>();
            Add<UIGrid>(apply, "Scrollviwe/Grid");
            GameObject office = Child(page, "OfficePanel");
            office.AddComponent<OfficePanel>();
            Add<UIGrid>(office, "center/Scroll View/Grid");
            GameObject fire = Child(page, "FirePanel");
            fire.AddComponent<FirePanel>();
            GameObject disband = Child(page, "DisbandPanel");
            disband.AddComponent<DisbandPanel>();
            GameObject confirm = Child(page, "GuildOperComfirmPanel");
            confirm.AddComponent<GuildOperComfirmPanel>();

            // Twelve panels, in this order. home itself is left out, but two of its children, info
            // and members, are included.
            pm.m_Panel = new[] { list, create, success, info, members, apply, office, fire, chest, flags, disband, confirm };
        }

        static void ChatPage(GameObject page)
        {
            var chat = page.AddComponent<ChatLogic>();
            chat.ChatPanel = Child(page, "ChatPanel");
            chat.textList = Add<UITextList>(page, "ChatPanel/msgbox");
            chat.textList.textLabel = Add<UILabel>(page, "ChatPanel/msgbox/Label");
            chat.msgInput = GuildInput(page, "ChatPanel/input");
            // inputLabel is the same UILabel that GuildInput set as the input's label.
            chat.inputLabel = chat.msgInput.label;
            chat.sendButton = Button(page, "ChatPanel/send", chat, "SendMsg").GetComponent<UIButton>();
            chat.ChatMask = Child(page, "ChatPanel/mask");
            // Index 0 is the world channel and index 1 the team channel.
            chat.Channel = new[] { Child(page, "ChatPanel/World"), Child(page, "ChatPanel/Team") };
            chat.ShowBtn = Button(page, "ShowBtn", chat, "SetVisible");
            chat.rollingPanel = Child(page, "rolling");
            var rolling = chat.rollingPanel.AddComponent<ChatRolling>();
            rolling.Rolling = Child(chat.rollingPanel, "bg");
            rolling.RollLabel = Child(rolling.Rolling, "label");
            rolling.RollLabel.AddComponent<UILabel>();
            // The label slides in from x = 300 over 3 seconds, and ChatRolling's EndMoving runs at
            // the end. The tween starts disabled because a UITweener plays as soon as it is
            // enabled.
            var move = rolling.RollLabel.AddComponent<TweenPosition>();
            move.from = new Vector3(300f, 0f, 0f);
            move.duration = 3f;
            move.onFinished.Add(new EventDelegate(rolling, "EndMoving"));
            move.enabled = false;
            // The chat panel starts hidden; only the ShowBtn and the marquee objects stay visible.
            chat.ChatPanel.SetActive(false);
        }

        // Two gun slots with their quality frame (RankGunInfo) and the gun picture "weaponpic".
        static UISprite[] RankGuns(GameObject parent, string path, out UISprite[] pictures)
        {
            var frames = new UISprite[2];
            pictures = new UISprite[2];
            for (int i = 0; i < 2; i++)
            {
                // The index is appended straight to path, so "mine/gun" gives "mine/gun0" and
                // "mine/gun1". Each has its picture at ".../weaponpic", and the frames are
                // returned in slot order.
                frames[i] = Add<UISprite>(parent, path + i);
                frames[i].gameObject.AddComponent<RankGunInfo>();
                pictures[i] = Add<UISprite>(parent, path + i + "/weaponpic");
            }
            return frames;
        }

        static void RankPage(GameObject page)
        {
            var rank = page.AddComponent<ShowRank>();
            // Tab 0 is the pk tab and tab 1 the power tab; each sprite object is also the button
            // that switches tabs.
            rank.Tabs = new[] { Add<UISprite>(page, "tabs/pk"), Add<UISprite>(page, "tabs/power") };
            Button(page, "tabs/pk", rank, "OnPKClicked");
            Button(page, "tabs/power", rank, "OnPowerClicked");
            rank.pk = Child(page, "pk");
            rank.power = Child(page, "power");
            rank.pkcontainer = Add<UIGrid>(page, "pk/Grid");
            rank.powercontainer = Add<UIGrid>(page, "power/Grid");
            UISprite[] pictures;
            rank.weaponBgs = RankGuns(page, "mine/gun", out pictures);
            rank.myweapons = pictures;
            // infoLabels[0] shows my rank and infoLabels[1] my power.
            rank.infoLabels = new[] { Add<UILabel>(page, "mine/rank"), Add<UILabel>(page, "mine/power") };

            GameObject row = Placeholders.Prefab("PhbInfo");
            var phb = row.AddComponent<PhbInfo>();
            phb.rankLabel = Add<UILabel>(row, "rank");
            phb.nameLabel = Add<UILabel>(row, "name");
            phb.fireLabel = Add<UILabel>(row, "fire");
            // Each row repeats the two gun slots at "gun0" and "gun1".
            phb.gun_bgs = RankGuns(row, "gun", out pictures);
            phb.guns = pictures;
            rank.single_item = row;
        }

        static partial void SocialPrefabs()
        {
            // Each maker is keyed by a prefab name and builds a new placeholder with its component
            // each time it is called, not when this method runs.
            Resources.PrefabMakers["Guilditem"] = () =>
            {
                GameObject p = Placeholders.Prefab("Guilditem");
                p.AddComponent<GuildItem>();
                return p;
            };
            Resources.PrefabMakers["ApplyItem"] = () =>
            {
                GameObject p = Placeholders.Prefab("ApplyItem");
                p.AddComponent<ApplyItem>();
                return p;
            };
            Resources.PrefabMakers["MemberItem"] = () =>
            {
                GameObject p = Placeholders.Prefab("MemberItem");
                p.AddComponent<MemberItem>();
                p.AddComponent<UIPlayTween>();
                // one appoint/fire pair per office: button0 appoints title 2, button1 title 3
                for (int i = 0; i < 2; i++)
                {
                    // Creates the objects tween/buttons/button0 and button1, each with its appoint
                    // and fire child.
                    Child(p, "tween/buttons/button" + i + "/buttonAppoint");
                    Child(p, "tween/buttons/button" + i + "/buttonFire");
                }
                Child(p, "tween/buttonKick");
                return p;
            };
            Resources.PrefabMakers["OfficeItem"] = () =>
            {
                GameObject p = Placeholders.Prefab("OfficeItem");
                p.AddComponent<OfficeItem>();
                // Toggle group 4 lets only one office row be selected at a time.
                p.AddComponent<UIToggle>().group = 4;
                return p;
            };
        }
    }
}
