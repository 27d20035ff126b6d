// Guilds, chat and the leaderboard: the guild list, search, founding, applications, members and
// offices, notice and emblem, the chest, quitting and disbanding; chat through the chat socket; ranks.
// Other players are accounts made in the server's record, sending their requests as their client would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GameServer;
using LitJson;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SocialTests
    {
        /// <summary>
        /// Every path on the guild page starts with this prefix.
        /// </summary>
        const string G = "Splash(Clone)/GamePanel/GUILD/";
        /// <summary>
        /// The command that opens the guild page from the main page.
        /// </summary>
        const string GuildBtn = "click Splash(Clone)/GamePanel/MAIN/Bottom/GuildBtn";

        static Account Player(GameRun run, string name)
        {
            // Each other player is made from the new-player template with the current Unix time
            // and added to the server's record.
            Account a = run.Server.Accounts.Add(run.Server.NewPlayer.Make(run.Server.Tables, Json.Unix(DateTime.Now)));
            a.Name = name;
            return a;
        }

        // A request of another player, as their client sends it.
        static int As(GameRun run, Account a, string json)
        {
            // The form carries the account's openid and openkey, which identify the player for the
            // request.
            var form = new Dictionary<string, string> { { "openid", a.OpenId }, { "openkey", a.OpenKey } };
            // The request goes straight to the server's handler, not over the network; its Ret is
            // 0 on success.
            return run.Server.Handle(JsonMapper.ToObject(json), form).Ret;
        }

        static GameObject Row(string grid, string text)
        {
            // The first child of the grid with any label whose text equals the given text is
            // returned, or null if no child has one.
            return GameHost.Host.Find(grid).transform.Cast<Transform>()
                .FirstOrDefault(t => t.GetComponentsInChildren<UILabel>().Any(l => l.text == text))?.gameObject;
        }

        // The player founds a guild through the create form (a new player has the cash for it).
        static GuildInfo Found(GameRun run, string name)
        {
            // The create form gets a name and a notice of "hi" and is submitted without choosing
            // an emblem.
            run.Run(GuildBtn, "wait 0.2", "click " + G + "GuildListPanel/button/create", "wait 0.1",
                    "type " + G + "CreatePanel/center/name/input " + name, "type " + G + "CreatePanel/center/notice/input hi",
                    "click " + G + "CreatePanel/buttom/button", "wait 0.2");
            // The guild is looked up by name, so a refused founding returns null.
            return run.Server.Guilds.ByName(name);
        }

        // Frames until the condition holds: the chat socket works on threads of its own.
        static void Until(GameRun run, Func<bool> done)
        {
            // Each try advances the game 0.05 seconds and sleeps 10 milliseconds of real time, for
            // at most 300 tries.
            for (int i = 0; i < 300 && !done(); i++) { run.Run("wait 0.05"); Thread.Sleep(10); }
            // If the condition never held, this final check fails the test.
            Assert.True(done());
        }

        [Fact]
        public void TheListShowsGuildsWithCaptainAndMembersAndASearchFindsOne()
        {
            using (var run = new GameRun())
            {
                // Wolves gets two members and Bears one, so the list rows show different counts.
                GuildInfo wolves = run.Server.Guilds.Create(Player(run, "Alpha"), "Wolves", "2", "howl", 0);
                run.Server.Guilds.Join(wolves, Player(run, "Bob"), 0);
                run.Server.Guilds.Create(Player(run, "Carl"), "Bears", "4", "growl", 0);
                run.QuickStart();
                run.Run(GuildBtn, "wait 0.2");
                Assert.Equal(2, GameHost.Host.Find(G + "GuildListPanel/Scrollviwe/Grid").transform.childCount);
                GameObject row = Row(G + "GuildListPanel/Scrollviwe/Grid", "Wolves");
                Assert.Equal("Alpha", row.transform.Find("info/captain").GetComponent<UILabel>().text);
                // The members label shows the count over 30.
                Assert.Equal("2/30", row.transform.Find("info/members").GetComponent<UILabel>().text);

                // A search for Bears replaces the list with the one match.
                run.Run("click " + G + "GuildListPanel/button/search", "type " + G + "GuildListPanel/guildSearchView/lbSearchContent Bears",
                        "click " + G + "GuildListPanel/guildSearchView/btnConfirm", "wait 0.2");
                Assert.Equal(1, GameHost.Host.Find(G + "GuildListPanel/Scrollviwe/Grid").transform.childCount);
                Assert.Equal("Carl", GameRun.Text(G + "GuildListPanel/Scrollviwe/Grid/Guilditem(Clone)/info/captain"));
                // The found guild's notice is shown in the info panel.
                Assert.Equal("growl", GameRun.Text(G + "GuildListPanel/guildInfo/lbNotice"));
                // Back restores the full list of two guilds.
                run.Run("click " + G + "GuildListPanel/button/back", "wait 0.1");
                Assert.Equal(2, GameHost.Host.Find(G + "GuildListPanel/Scrollviwe/Grid").transform.childCount);
            }
        }

        [Fact]
        public void FoundingAGuildWithItsEmblemCostsCashAndMakesThePlayerCaptain()
        {
            using (var run = new GameRun())
            {
                run.QuickStart();
                // Submitting with no name is refused with a tip before any request is sent.
                run.Run(GuildBtn, "wait 0.2", "click " + G + "GuildListPanel/button/create", "wait 0.1", "click " + G + "CreatePanel/buttom/button");
                Assert.Contains("请输入战盟名称!", run.Run("show TipsPanel(Clone)"));
                // The refused attempt cost nothing: a new player has 50 cash.
                Assert.Equal(50, run.Account.Cash);
                // Emblem 3 is chosen in the flag panel before submitting.
                run.Run("type " + G + "CreatePanel/center/name/input Bears", "type " + G + "CreatePanel/center/notice/input grr",
                        "click " + G + "CreatePanel/left/button", "wait 0.1", "click " + G + "FlagPanel/center/Scroll View/Grid/flag3",
                        "click " + G + "FlagPanel/buttom/confirm", "click " + G + "CreatePanel/buttom/button", "wait 0.2");
                GuildInfo g = run.Server.Guilds.ByName("Bears");
                // Founding costs 30 cash, leaving 20.
                Assert.Equal(50 - 30, run.Account.Cash);
                Assert.Equal("20", GameRun.Text("Splash(Clone)/Top/cash"));
                Assert.Equal(run.Account.Uid, g.Owner);
                // The emblem is stored as the string "3".
                Assert.Equal("3", g.Icon);
                Assert.Equal(g.Gid, run.Account.Guild);
                Assert.Equal(run.Account.Name, GameRun.Text(G + "GuildPanel/MyGuildInfo/info/OwnerName/Label"));
                // The only member row is the founder, titled as captain.
                Assert.Equal("会长", GameRun.Text(G + "GuildPanel/MemberPanel/Scrollviwe/Grid/MemberItem(Clone)/info/title"));
                // Only the captain's view shows the disband button.
                Assert.True(GameRun.Active(G + "GuildPanel/MyGuildInfo/Operate/disband"));
            }
        }

        [Fact]
        public void TooLittleCashStopsTheFoundingInTheGameAndOnTheServer()
        {
            using (var run = new GameRun())
            {
                // With 20 cash the founding, which costs 30, is refused.
                run.Server.NewPlayer.Cash = 20;
                run.QuickStart();
                run.Run(GuildBtn, "wait 0.2", "click " + G + "GuildListPanel/button/create", "wait 0.1",
                        "type " + G + "CreatePanel/center/name/input Bears", "type " + G + "CreatePanel/center/notice/input grr",
                        "click " + G + "CreatePanel/buttom/button", "wait 0.2");
                // The game itself refuses first and shows a dialog.
                Assert.True(GameRun.Active("Splash(Clone)/Dialog"));
                // Only the client's cash is raised, so the game's check passes and the request
                // reaches the server.
                InitData.instance.playerDatas.cash = 500;
                run.Run("click " + G + "CreatePanel/buttom/button", "wait 0.2");
                // The server checks its own record and refuses too: no guild is made and the cash
                // stays at 20.
                Assert.Null(run.Server.Guilds.ByName("Bears"));
                Assert.Equal(0, run.Account.Guild);
                Assert.Equal(20, run.Account.Cash);
                Assert.True(GameRun.Active(G + "CreatePanel"));
            }
        }

        [Fact]
        public void AnApplicationMarksTheRowAndAnAcceptedPlayerJoinsThroughTheChatSocket()
        {
            using (var run = new GameRun())
            {
                Account alpha = Player(run, "Alpha");
                GuildInfo wolves = run.Server.Guilds.Create(alpha, "Wolves", "2", "howl", 0);
                run.QuickStart();
                // The list has one row, Wolves, so the clone path finds it.
                run.Run(GuildBtn, "wait 0.2", "click " + G + "GuildListPanel/Scrollviwe/Grid/Guilditem(Clone)/apply", "wait 0.2");
                // The player's uid is added to the guild's applicants.
                Assert.Contains(run.Account.Uid, wolves.Applicants);
                // The row swaps the apply button for a mark.
                Assert.True(GameRun.Active(G + "GuildListPanel/Scrollviwe/Grid/Guilditem(Clone)/mark"));
                Assert.False(GameRun.Active(G + "GuildListPanel/Scrollviwe/Grid/Guilditem(Clone)/apply"));

                // The chat socket must be logged in before the accept, since the join reaches the
                // game through it.
                Until(run, () => run.Server.ChatOnline(run.Account.Uid));
                // The captain accepts through the handler, as their own client would.
                Assert.Equal(0, As(run, alpha, "{'cmd':'guild','method':'acceptApply','tuid':" + run.Account.Uid + "}"));
                // The client's guild id changes only when the chat socket delivers the news.
                Until(run, () => InitData.instance.playerDatas.m_Gid == wolves.Gid);
                // A later applicant gives the new member an apply list to look at.
                As(run, Player(run, "Carl"), "{'cmd':'guild','method':'apply','gid':" + wolves.Gid + "}");
                run.Run("click Splash(Clone)/Top/Close", GuildBtn, "wait 0.2", "click " + G + "menu/ApplyList", "wait 0.2");
                Assert.Equal("Carl", GameRun.Text(G + "ApplyPanel/Scrollviwe/Grid/ApplyItem(Clone)/info/name"));
                // A plain member sees applicants but has no accept button.
                Assert.False(GameRun.Active(G + "ApplyPanel/Scrollviwe/Grid/ApplyItem(Clone)/accept"));
            }
        }

        [Fact]
        public void TheCaptainAcceptsOneApplicationAndRejectsAnother()
        {
            using (var run = new GameRun())
            {
                Account bob = Player(run, "Bob"), carl = Player(run, "Carl");
                run.QuickStart();
                GuildInfo g = Found(run, "Bears");
                // Bob applies before Carl, so Bob's row comes first.
                As(run, bob, "{'cmd':'guild','method':'apply','gid':" + g.Gid + "}");
                As(run, carl, "{'cmd':'guild','method':'apply','gid':" + g.Gid + "}");
                run.Run("click " + G + "GuildPanel/MyGuildInfo/Operate/applyList", "wait 0.2");
                Assert.Equal("Bob", GameRun.Text(G + "ApplyPanel/Scrollviwe/Grid/ApplyItem(Clone)[1]/info/name"));
                // Once Bob is accepted his row leaves the list, so the second click on the first
                // row rejects Carl.
                run.Run("click " + G + "ApplyPanel/Scrollviwe/Grid/ApplyItem(Clone)[1]/accept", "wait 0.2", "click " + G + "ApplyPanel/Scrollviwe/Grid/ApplyItem(Clone)[1]/reject", "wait 0.2");
                Assert.Equal(g.Gid, bob.Guild);
                Assert.Equal(0, carl.Guild);
                // Both accepted and rejected applicants leave the list.
                Assert.Empty(g.Applicants);
                Assert.Equal(0, GameHost.Host.Find(G + "ApplyPanel/Scrollviwe/Grid").transform.childCount);
                run.Run("click " + G + "GuildPanel/MyGuildInfo/Operate/applyList", "wait 0.2");
                // Bob now shows as a member row.
                Assert.NotNull(Row(G + "GuildPanel/MemberPanel/Scrollviwe/Grid", "Bob"));
            }
        }

        [Fact]
        public void TheCaptainAppointsFiresAndKicksFromTheMemberRowsAfterTheConfirm()
        {
            using (var run = new GameRun())
            {
                Account bob = Player(run, "Bob");
                run.QuickStart();
                GuildInfo g = Found(run, "Bears");
                run.Server.Guilds.Join(g, bob, 0);
                // The captain's own row comes first, so the second member row is Bob.
                const string Bob = "click " + G + "GuildPanel/MemberPanel/Scrollviwe/Grid/MemberItem(Clone)[2]/";
                run.Run("click " + G + "menu/Member", "wait 0.2", Bob + "tween/buttons/button0/buttonAppoint", "wait 0.2");
                // Appoint gives Bob title 2, which his row labels as vice captain.
                Assert.Equal(2, g.TitleOf(bob.Uid));
                Assert.NotNull(Row(G + "GuildPanel/MemberPanel/Scrollviwe/Grid", "副会长"));
                run.Run(Bob + "tween/buttons/button0/buttonFire", "wait 0.2");
                // Fire sets the title back to 0.
                Assert.Equal(0, g.TitleOf(bob.Uid));
                run.Run(Bob + "tween/buttonKick");
                // Kick first asks for a confirm, and Bob stays in the guild until it is given.
                Assert.Equal("确定移除队员Bob?", GameRun.Text(G + "GuildOperComfirmPanel/content"));
                Assert.Equal(g.Gid, bob.Guild);
                run.Run("click " + G + "GuildOperComfirmPanel/btnSure", "wait 0.2");
                Assert.Equal(0, bob.Guild);
                Assert.Null(Row(G + "GuildPanel/MemberPanel/Scrollviwe/Grid", "Bob"));
                // No exception may have been logged during these steps.
                Assert.DoesNotContain("[Exception]", run.Output.ToString());
            }
        }

        [Fact]
        public void EmptyOfficeSlotsAppointThroughTheOfficePanelAndAFilledOneFires()
        {
            using (var run = new GameRun())
            {
                Account bob = Player(run, "Bob"), carl = Player(run, "Carl");
                run.QuickStart();
                GuildInfo g = Found(run, "Bears");
                run.Server.Guilds.Join(g, bob, 0);
                run.Server.Guilds.Join(g, carl, 0);
                // Slots holds the office positions on the guild page, and Free clicks a row of the
                // list of members who can be appointed.
                const string Slots = G + "GuildPanel/Official/position/", Free = "click " + G + "OfficePanel/center/Scroll View/Grid/OfficeItem(Clone)";
                // Each empty slot opens the office list and its first row is taken: Bob for item2,
                // then Carl for item3, as Bob is no longer free.
                run.Run("click " + G + "menu/Guild", "wait 0.2", "click " + Slots + "item2", "wait 0.2", Free + "[1]", "click " + G + "OfficePanel/buttom/confirm", "wait 0.2",
                        "click " + Slots + "item3", "wait 0.2", Free + "[1]", "click " + G + "OfficePanel/buttom/confirm", "wait 0.2");
                // Both office slots give title 3.
                Assert.Equal(3, g.TitleOf(bob.Uid));
                Assert.Equal(3, g.TitleOf(carl.Uid));
                Assert.Equal("Bob", GameRun.Text(Slots + "item2/Label"));
                Assert.Equal("Carl", GameRun.Text(Slots + "item3/Label"));
                // Clicking a filled slot opens the fire panel instead of the office list.
                run.Run("click " + Slots + "item2", "click " + G + "FirePanel/buttom/confirm", "wait 0.2");
                Assert.Equal(0, g.TitleOf(bob.Uid));
                Assert.False(GameRun.Active(G + "FirePanel"));
                // Confirming the fire closes the fire panel and leaves no office panel open.
                Assert.False(GameRun.Active(G + "OfficePanel"));
            }
        }

        [Fact]
        public void TheCaptainSetsTheNoticeAndTheEmblem()
        {
            using (var run = new GameRun())
            {
                run.QuickStart();
                GuildInfo g = Found(run, "Bears");
                // The notice is typed and the flag clicked with no save button between them.
                run.Run("click " + G + "GuildPanel/MyGuildInfo/info/Notice/input", "type " + G + "GuildPanel/MyGuildInfo/info/Notice/input meet at noon",
                        "click " + G + "GuildPanel/MyGuildInfo/spFlag", "wait 0.2");
                // The notice is already saved when the flag panel opens.
                Assert.Equal("meet at noon", g.Notice);
                run.Run("click " + G + "FlagPanel/center/Scroll View/Grid/flag5", "click " + G + "FlagPanel/buttom/confirm", "wait 0.2");
                Assert.Equal("5", g.Icon);
                // The emblem's sprite name is the chosen number.
                Assert.Equal("5", GameHost.Host.Find(G + "GuildPanel/MyGuildInfo/spFlag/icon").GetComponent<UISprite>().spriteName);
                Assert.Equal("meet at noon", GameRun.Text(G + "GuildPanel/MyGuildInfo/info/Notice/input/Label"));
            }
        }

        [Fact]
        public void TheChestGivesItsGoodsOnceADayAndLogsTheClaim()
        {
            using (var run = new GameRun())
            {
                run.QuickStart();
                Found(run, "Bears");
                // The chest is opened and claimed once.
                run.Run("click " + G + "GuildPanel/MyGuildInfo/Operate/chest", "wait 0.2", "click " + G + "ChestPanel/center/getchest", "wait 0.2");
                // The claim gives 2 of prop 101 on the server and in the client's data.
                Assert.Equal(2, run.Account.Props.Find(p => p.id == 101).count);
                Assert.Equal(2, InitData.instance.playerDatas.props.Find(p => p.id == 101).count);
                Assert.Contains("领取:血包X2", run.Run("show TipsPanel(Clone)"));
                Assert.StartsWith(run.Account.Name + ":领取血包x2!(", GameRun.Text(G + "ChestPanel/left/msgbox/Label"));
                // After the claim the get button is hidden.
                Assert.False(GameRun.Active(G + "ChestPanel/center/getchest"));
                // A second claim sent straight to the handler is refused with GuildBoxTaken.
                Assert.Equal(ErrorCodes.GuildBoxTaken, As(run, run.Account, "{'cmd':'guild','method':'getGuildBox'}"));

                // Moving the server's clock a day ahead makes the chest due again.
                run.Server.Clock = () => DateTime.Now.AddDays(1);
                run.Run("click " + G + "ChestPanel/top/close", "click " + G + "GuildPanel/MyGuildInfo/Operate/chest", "wait 0.2");
                // Reopening the chest shows the get button again.
                Assert.True(GameRun.Active(G + "ChestPanel/center/getchest"));
                Assert.DoesNotContain("[Exception]", run.Output.ToString());
            }
        }

        [Fact]
        public void AMemberQuitsAfterTheConfirmButTheCaptainCannotQuit()
        {
            using (var run = new GameRun())
            {
                Account alpha = Player(run, "Alpha");
                GuildInfo wolves = run.Server.Guilds.Create(alpha, "Wolves", "2", "howl", 0);
                run.QuickStart();
                // The chat socket must be logged in before the accept so that the join reaches the
                // game.
                Until(run, () => run.Server.ChatOnline(run.Account.Uid));
                // This time the player's own apply goes straight through the handler.
                As(run, run.Account, "{'cmd':'guild','method':'apply','gid':" + wolves.Gid + "}");
                As(run, alpha, "{'cmd':'guild','method':'acceptApply','tuid':" + run.Account.Uid + "}");
                Until(run, () => InitData.instance.playerDatas.m_Gid == wolves.Gid);
                // Away only opens the confirm; the player is still a member after it.
                run.Run(GuildBtn, "wait 0.2", "click " + G + "GuildPanel/MyGuildInfo/Operate/away");
                Assert.Equal(wolves.Gid, run.Account.Guild);
                run.Run("click " + G + "GuildOperComfirmPanel/btnSure", "wait 0.2");
                Assert.Equal(0, run.Account.Guild);
                // Quitting clears the guild on the server and in the client's data.
                Assert.Equal(0, InitData.instance.playerDatas.m_Gid);
                // Wolves, down to its captain, shows 1 member again.
                Assert.Equal("1/30", GameRun.Text(G + "GuildListPanel/Scrollviwe/Grid/Guilditem(Clone)/info/members"));

                GuildInfo g = Found(run, "Bears");
                // The captain clicks away, and the player stays in the guild.
                run.Run("click " + G + "Operate/away", "wait 0.2");
                Assert.Equal(g.Gid, run.Account.Guild);
            }
        }

        [Fact]
        public void TheCaptainDisbandsAndTheGuildLeavesTheList()
        {
            using (var run = new GameRun())
            {
                run.Server.Guilds.Create(Player(run, "Alpha"), "Wolves", "2", "howl", 0);
                Account bob = Player(run, "Bob");
                // With 60 cash the player can found twice at 30 each: Bears, then Lions.
                run.Server.NewPlayer.Cash = 60;
                run.QuickStart();
                GuildInfo g = Found(run, "Bears");
                run.Server.Guilds.Join(g, bob, 0);
                // Disband asks for a confirm before the request.
                run.Run("click " + G + "GuildPanel/MyGuildInfo/Operate/disband", "click " + G + "DisbandPanel/buttom/confirm", "wait 0.2");
                // The guild is gone from the server and no member keeps its id.
                Assert.Null(run.Server.Guilds.Find(g.Gid));
                Assert.Equal(0, bob.Guild);
                Assert.Equal(0, run.Account.Guild);
                // The page goes back to the guild list, which still holds Wolves.
                Assert.True(GameRun.Active(G + "GuildListPanel"));
                Assert.Null(Row(G + "GuildListPanel/Scrollviwe/Grid", "Bears"));
                Assert.NotNull(Row(G + "GuildListPanel/Scrollviwe/Grid", "Wolves"));
                run.Run("click Splash(Clone)/Top/Close");
                // After a disband the player can found a new guild with the remaining 30 cash.
                Assert.Equal(Found(run, "Lions").Gid, run.Account.Guild);
                Assert.True(GameRun.Active(G + "GuildPanel/MyGuildInfo"));
            }
        }

        // Another player's chat client: the game's framing (Package) over TCP.
        sealed class ChatClient : IDisposable
        {
            /// <summary>
            /// The connection and its stream are used for all sends and reads of this client.
            /// </summary>
            readonly TcpClient tcp;
            readonly NetworkStream stream;

            public ChatClient(GameRun run, Account a)
            {
                // The client connects to the chat port of the local server.
                tcp = new TcpClient("127.0.0.1", run.Server.Chat.Port);
                stream = tcp.GetStream();
                // Reads give up after 5 seconds instead of hanging the test.
                stream.ReadTimeout = 5000;
                // The login uses the game player's last server as its channel, so both clients
                // share a world channel.
                Send("{'cmd':'login','uid':'" + a.Uid + "','body':{'name':'" + a.Name + "','chnl':" + run.Account.LastServer + ",'gid':" + a.Guild + "}}");
                // Nothing else may be sent before the login is answered.
                Assert.Equal("loginReply", (string)Read()["cmd"]);
            }

            public void Send(string json)
            {
                // The JSON is framed as a normal text package, the same framing Read takes apart.
                byte[] b = new Package(Package.PackageType.TXT_NORMAL, JsonMapper.ToObject(json)).m_data;
                stream.Write(b, 0, b.Length);
            }

            public JsonData Read()
            {
                var head = new byte[4];
                // The first 4 bytes give the package length; Read can return fewer bytes than
                // asked, so it is called until all 4 are in.
                for (int n = 0; n < 4; ) n += stream.Read(head, n, 4 - n);
                // The length counts the whole package, head included, so the head is copied in
                // front and only the rest is read.
                var pack = new byte[BitConverter.ToInt32(head, 0)];
                head.CopyTo(pack, 0);
                for (int n = 4; n < pack.Length; ) n += stream.Read(pack, n, pack.Length - n);
                // UnPackage takes the whole package, head included.
                return Package.UnPackage(pack);
            }

            // "name：msg" as ChatMrg shows a relayed message.
            public string ReadChat(string cmd)
            {
                JsonData m = Read();
                // The message must be of the expected command.
                Assert.Equal(cmd, (string)m["cmd"]);
                // Each body field is Base64 of UTF-8 text.
                Func<string, string> text = k => Encoding.UTF8.GetString(Convert.FromBase64String((string)m["body"][k]));
                // The message text is also URL-escaped, so it is unescaped after decoding, and
                // joined to the name with a full-width colon.
                return text("name") + "：" + Uri.UnescapeDataString(text("msg"));
            }

            public void Dispose() { tcp.Close(); }
        }

        [Fact]
        public void WorldAndGuildMessagesPassBetweenTheGameAndAnotherClient()
        {
            using (var run = new GameRun())
            {
                const string Chat = "Splash(Clone)/GamePanel/CHAT/";
                Account bob = Player(run, "Bob");
                GuildInfo g = run.Server.Guilds.Create(bob, "Wolves", "2", "howl", 0);
                run.QuickStart();
                // The game's chat socket must be logged in before messages can pass.
                Until(run, () => run.Server.ChatOnline(run.Account.Uid));
                string me = run.Account.Name;
                using (var other = new ChatClient(run, bob))
                {
                    // The player is not yet in a guild, so the guild channel does not send.
                    run.Run("click " + Chat + "ShowBtn", "click " + Chat + "ChatPanel/Team", "type " + Chat + "ChatPanel/input hi team", "click " + Chat + "ChatPanel/send");
                    // The unsent text stays in the input.
                    Assert.Equal("hi team", GameRun.Text(Chat + "ChatPanel/input/Label"));

                    // The join is made on the server alone, and the next send goes through.
                    run.Server.Guilds.Join(g, run.Account, 0);
                    run.Run("click " + Chat + "ChatPanel/send", "wait 0.1");
                    // A sent message clears the input.
                    Assert.Equal("", GameRun.Text(Chat + "ChatPanel/input/Label"));
                    Assert.Equal(me + "：hi team", other.ReadChat("guildMsg"));
                    other.Send("{'cmd':'guildMsg','body':{'msg':'welcome'}}");
                    // The other client's own guild message comes back to it too.
                    Assert.Equal("Bob：welcome", other.ReadChat("guildMsg"));
                    // The game shows the other player's message in its box.
                    Until(run, () => GameRun.Text(Chat + "ChatPanel/msgbox/Label").Contains("Bob：welcome"));

                    // The world channel sends as a broadcast.
                    run.Run("click " + Chat + "ChatPanel/World", "type " + Chat + "ChatPanel/input hello world", "click " + Chat + "ChatPanel/send");
                    Assert.Equal(me + "：hello world", other.ReadChat("broadcast"));
                    // A broadcast sent through the handler reaches the chat socket as well; its
                    // message is URL-escaped, so "%20" shows as a space.
                    Assert.Equal(0, As(run, bob, "{'cmd':'chat','method':'broadcast','chnl':" + run.Account.LastServer + ",'msg':'hi%20all'}"));
                    Until(run, () => GameRun.Text(Chat + "ChatPanel/msgbox/Label").Contains("Bob：hi all"));
                    // The player's own world message stays in the box too.
                    Assert.Contains(me + "：hello world", GameRun.Text(Chat + "ChatPanel/msgbox/Label"));
                }
            }
        }

        [Fact]
        public void TheLeaderboardListsTheRankedPlayersMyRankAndMyGuns()
        {
            using (var run = new GameRun())
            {
                const string Rank = "Splash(Clone)/GamePanel/RANK/";
                Account alpha = Player(run, "Alpha"), bob = Player(run, "Bob");
                // Bob takes rank 2, so the first listed rank is someone else.
                bob.PvpRank = 2;
                // Alpha and Bob lose their guns and their first battle gun, so the player has the
                // highest power.
                alpha.BattleGuns[0] = bob.BattleGuns[0] = -1;
                alpha.Guns.Clear();
                bob.Guns.Clear();
                run.QuickStart();
                run.Run("click Splash(Clone)/Top/Rank", "wait 0.2");
                Transform pk = GameHost.Host.Find(Rank + "pk/Grid").transform;
                // The pk list shows as many rows as Rank.Listed.
                Assert.Equal(GameServer.Rank.Listed, pk.childCount);
                Assert.Equal("1", pk.GetChild(0).Find("rank").GetComponent<UILabel>().text);
                Assert.Equal("2", Row(Rank + "pk/Grid", "Bob").transform.Find("rank").GetComponent<UILabel>().text);
                // The player is not among the ranks listed, so mine shows as not ranked.
                Assert.Equal("未上榜", GameRun.Text(Rank + "mine/rank"));
                int power = run.Server.Tables.Power(run.Account);
                Assert.Equal(power.ToString(), GameRun.Text(Rank + "mine/power"));
                // The gun picture uses the source id of the player's first battle gun.
                string gun = run.Server.Tables.Weapon(run.Account.BattleGuns[0]).sourceid;
                Assert.Equal(gun, GameHost.Host.Find(Rank + "mine/gun0/weaponpic").GetComponent<UISprite>().spriteName);
                // The second gun slot is hidden.
                Assert.False(GameRun.Active(Rank + "mine/gun1"));

                run.Run("click " + Rank + "tabs/power");
                Assert.True(GameRun.Active(Rank + "power/Grid"));
                // The power list holds the three accounts.
                Assert.Equal(3, GameHost.Host.Find(Rank + "power/Grid").transform.childCount);
                // With no guns on the other two, the player is first by power.
                Assert.Equal("1", GameRun.Text(Rank + "mine/rank"));
            }
        }
    }
}
