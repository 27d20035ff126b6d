/*
 * Client side of the guild feature, kept as one lazily created shared instance. Each public
 * request method builds a JsonData body with cmd "guild" and a method name, posts it through
 * HttpHelper with its own private callback, and shows the waiting indicator. Each callback hides
 * that indicator, parses the reply and stops quietly on empty data or a nonzero ret. It then
 * either pushes parsed YYGuild, YYMember or ChestLog data to panels looked up by name, or chains
 * another request so the screen refreshes from the server. Two fields carry state between calls:
 * the player's own title and whether today's guild box was claimed.
 */
using LitJson;
using UnityEngine;
using System.Collections.Generic;
using System;
using Fentedor.GameNetwork;

//工会系统
namespace Fentedor.Guild{
	public class GuildManager {

        #region 属性

        public int m_OfficeTitle;
        public int m_FireId;

        /// <summary>
        /// The player's own title, as a GUILD_TITLES value. Only OnGetGuildInfo writes it, and only
        /// when one of the returned members has the local player's uid. If the player is not in the
        /// list, the previous value is kept. ApplyItem compares it with Owner to decide whether
        /// accept and reject buttons appear.
        /// </summary>
        public int m_Title = 0;
        /// <summary>
        /// Copied from the haveGetToday field of the guild box info reply and forwarded unchanged
        /// to both chest dot displays.
        /// </summary>
        public int m_HaveGetTody;

        private static GuildManager m_Instance;
        public GuildManager() { }

        #endregion
        /// <summary>
        /// Values follow declaration order: Member 0, Owner 1, DOwner 2, Secretary 3, Commander 4,
        /// Instructor 5, Diplomat 6. Server title integers are compared against them, for example a
        /// member title of 1 means Owner.
        /// </summary>
        public enum GUILD_TITLES {
            /*工会成员*/     Member=0,
            /*会长职位*/     Owner,
            /*副会长职位*/   DOwner,
            /*秘书职位*/    Secretary,
            /*工会指挥官*/   Commander,
            /*工会教官*/     Instructor,
            /*外交官*/ Diplomat,
        }
        private static object m_Lock = new object();
        /// <summary>
        /// Creation happens under m_Lock, so concurrent first calls still end up sharing a single
        /// instance.
        /// </summary>
        public static GuildManager GetInstance() {
            lock (m_Lock) {
                if (m_Instance == null) {
                    m_Instance = new GuildManager();
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// Without a gid the reply goes to OnGetGuildInfo, which fills the player's own guild
        /// panels and updates m_Title.
        /// </summary>
        public void GetGuildInfo() {
            JsonData jd = new JsonData();
            jd["cmd"] = "guild";
            jd["method"] = "getGuildInfo";
            HttpHelper.GetInstance().HttpReq(jd, OnGetGuildInfo);
            WaitingTips.Show(string.Empty);
        }

        /// <summary>
        /// Same server method as the parameterless overload, but the reply goes to
        /// OnGetOtherGuildInfo. That handler shows the guild in the list panel and leaves m_Title
        /// untouched.
        /// </summary>
        public void GetGuildInfo(string gid)
        {
            JsonData jd = new JsonData();
            jd["cmd"] = "guild";
            jd["method"] = "getGuildInfo";
            jd["gid"] = gid;
            HttpHelper.GetInstance().HttpReq(jd, OnGetOtherGuildInfo);
            WaitingTips.Show(string.Empty);
        }

        /// <summary>
        /// Only the name, icon and notice of the passed guild are sent. The type field is always
        /// sent as 2.
        /// </summary>
        public void Create(YYGuild guild) {
            JsonData jd = new JsonData();
            jd["cmd"] = "guild";
            jd["method"] = "create";
            jd["type"] = 2;
            jd["name"] = guild.m_Name;
            jd["icon"] = guild.m_Icon;
            jd["notice"] = guild.m_Notice;
            HttpHelper.GetInstance().HttpReq(jd, OnCreate);
            WaitingTips.Show(string.Empty);
        }

        public void Disband() {
            JsonData jd = new JsonData();
            jd["cmd"] = "guild";
            jd["method"] = "disband";
            HttpHelper.GetInstance().HttpReq(jd, OnDisband);
            WaitingTips.Show(string.Empty);
        }

        /// <summary>
        /// The guild id travels under the key "gid". On success the guild list is re-requested so
        /// its applied flags reflect the new application.
        /// </summary>
        public void Apply(int id) {
            JsonData jd = new JsonData();
            jd["cmd"] = "guild";
            jd["method"] = "apply";
            jd["gid"] = id;
            HttpHelper.GetInstance().HttpReq(jd, OnApply);
            WaitingTips.Show(string.Empty);
        }

        /// <summary>
        /// Fetches pending join applications; OnGetJoinRec feeds both the apply panel and the apply
        /// dot.
        /// </summary>
        public void GetJoinRec() {
            JsonData jd = new JsonData();
            jd["cmd"] = "guild";
            jd["method"] = "getJoinRec";
            HttpHelper.GetInstance().HttpReq(jd, OnGetJoinRec);
            WaitingTips.Show(string.Empty);
        }

        /// <summary>
        /// The applicant's uid travels as "tuid". ApplyItem calls this and RejectApply with the uid
        /// stored in its row.
        /// </summary>
        public void AcceptApply(int id) {
            JsonData jd = new JsonData();
            jd["cmd"] = "guild";
            jd["method"] = "acceptApply";
            jd["tuid"] = id;
            HttpHelper.GetInstance().HttpReq(jd, OnAcceptApply);
            WaitingTips.Show(string.Empty);
        }

        public void RejectApply(int id) {
            JsonData jd = new JsonData();
            jd["cmd"] = "guild";
            jd["method"] = "rejectApply";
            jd["tuid"] = id;
            HttpHelper.GetInstance().HttpReq(jd, OnRejectApply);
            WaitingTips.Show(string.Empty);
        }

        public void Quit() {
            JsonData jd = new JsonData();
            jd["cmd"] = "guild";
            jd["method"] = "quit";
            HttpHelper.GetInstance().HttpReq(jd, OnQuit);
            WaitingTips.Show(string.Empty);

        }

        /// <summary>
        /// The member to remove travels as "tuid"; on success the member list is fetched again.
        /// </summary>
        public void Kick(int id) {
            JsonData jd = new JsonData();
            jd["cmd"] = "guild";
            jd["method"] = "kick";
            jd["tuid"] = id;
            HttpHelper.GetInstance().HttpReq(jd, OnKick);
            WaitingTips.Show(string.Empty);
        }

        public void GetGuildList() {
            JsonData jd = new JsonData();
            jd["cmd"] = "guild";
            jd["method"] = "getGuildList";
            HttpHelper.GetInstance().HttpReq(jd, OnGetGuildList);
            WaitingTips.Show(string.Empty);
        }

        public void GetMembers() {
            JsonData jd = new JsonData();
            jd["cmd"] = "guild";
            jd["method"] = "getMembers";
            HttpHelper.GetInstance().HttpReq(jd, OnGetMembers);
            WaitingTips.Show(string.Empty);
        }

        /// <summary>
        /// Sends the same getMembers request as GetMembers. Only the callback differs, and it keeps
        /// just the members with title 0.
        /// </summary>
        public void GetFreeMembers() {
            JsonData jd = new JsonData();
            jd["cmd"] = "guild";
            jd["method"] = "getMembers";
            HttpHelper.GetInstance().HttpReq(jd, OnGetFreeMembers);
            WaitingTips.Show(string.Empty);
        }

        public void SetNotice(string notice) {
            JsonData jd = new JsonData();
            jd["cmd"] = "guild";
            jd["method"] = "setNotice";
            jd["notice"] = notice;
            HttpHelper.GetInstance().HttpReq(jd, OnSetNotice);
            WaitingTips.Show(string.Empty);
        }

        /// <summary>
        /// The target uid goes as "tuid" and the title as a raw integer, to be read against
        /// GUILD_TITLES.
        /// </summary>
        public void SetTitle(int uid, int title) {
            JsonData jd = new JsonData();
            jd["cmd"] = "guild";
            jd["method"] = "setTitle";
            jd["tuid"] = uid;
            jd["title"] = title;
            HttpHelper.GetInstance().HttpReq(jd, OnSetTitle);
            WaitingTips.Show(string.Empty);
        }

        /// <summary>
        /// Reads the guild box log and whether the box was claimed today. Both are handled in
        /// OnGetGuildBoxInfo.
        /// </summary>
        public void GetGuildBoxInfo() {
            JsonData jd = new JsonData();
            jd["cmd"] = "guild";
            jd["method"] = "guildBoxInfo";
            HttpHelper.GetInstance().HttpReq(jd, OnGetGuildBoxInfo);
            WaitingTips.Show(string.Empty);
        }

        /// <summary>
        /// Claims the guild box. Its handler announces the received goods and then calls
        /// GetGuildBoxInfo again.
        /// </summary>
        public void GetGUildBox() {
            JsonData jd = new JsonData();
            jd["cmd"] = "guild";
            jd["method"] = "getGuildBox";
            HttpHelper.GetInstance().HttpReq(jd, OnGetGuildBox);
            WaitingTips.Show(string.Empty);
        }

        /// <summary>
        /// The icon id is sent as an integer. On success the whole guild info is fetched again
        /// rather than patching the icon locally.
        /// </summary>
        public void SetIcon(int id)
        {
            JsonData jd = new JsonData();
            jd["cmd"] = "guild";
            jd["method"] = "setIcon";
            jd["icon"] = id;
            HttpHelper.GetInstance().HttpReq(jd, OnSetIcon);
            WaitingTips.Show(string.Empty);
        }




        #region http回调

        /// <summary>
        /// Every callback below follows this pattern. The waiting indicator is hidden before any
        /// check, so every exit path clears it. Empty data or a nonzero ret returns without
        /// touching any panel. A missing key or an unparsable number throws, and the catch logs it,
        /// so panels keep their old content.
        /// </summary>
        private void OnGetGuildInfo(string data) {
            WaitingTips.Hide();
            if (string.IsNullOrEmpty(data)) {
                return;
            }
            try {

                JsonData jsonData = JsonMapper.ToObject(data);

                // ret is read through ToString and int.Parse, so it may arrive as a JSON number or
                // a numeric string. Only 0 continues.
                int ret = int.Parse(jsonData["ret"].ToString());

                if (ret != 0) {
                    return;
                }

                // Fills every YYGuild field the own-guild view uses; nested member records go into
                // m_Members below.
                YYGuild guild = new YYGuild();
                guild.m_Gid = int.Parse(jsonData["body"]["gid"].ToString());
                guild.m_Name = jsonData["body"]["name"].ToString();
                guild.m_Icon = jsonData["body"]["icon"].ToString();
                guild.m_Creator = jsonData["body"]["creater"].ToString();
                guild.m_Owner = jsonData["body"]["owner_name"].ToString();
                guild.m_Exp = float.Parse(jsonData["body"]["exp"].ToString());
                guild.m_Coins = int.Parse(jsonData["body"]["coins"].ToString());
                guild.m_Level = int.Parse(jsonData["body"]["level"].ToString());
                guild.m_Mnum = int.Parse(jsonData["body"]["mnum"].ToString());
                guild.m_Reg = long.Parse(jsonData["body"]["reg"].ToString());
                guild.m_Desc = jsonData["body"]["desc"].ToString();
                guild.m_Notice = jsonData["body"]["notice"].ToString();

                //工会成员
                for (int i = 0; i < jsonData["body"]["members"].Count; i++) {
                    YYMember member = new YYMember();
                    member.m_Uid = int.Parse(jsonData["body"]["members"][i]["uid"].ToString());
                    member.m_Name = jsonData["body"]["members"][i]["name"].ToString();
                    member.m_Title = int.Parse(jsonData["body"]["members"][i]["title"].ToString());
                    member.m_LastLogin = long.Parse(jsonData["body"]["members"][i]["last_login"].ToString());
                    member.m_OnLine = int.Parse(jsonData["body"]["members"][i]["online"].ToString());
                    // If the local player's entry has title 1, m_Title becomes 1 (Owner), and
                    // ApplyItem rows built afterwards show their buttons.
                    if (member.m_Uid == InitData.instance.playerDatas.m_Uid) {
                        m_Title = member.m_Title;
                    }

                    guild.m_Members.Add(member);
                }

                // Lookups happen after parsing, so a parse failure never leaves one panel updated
                // and the other not.
                GameObject memberPanel = PanelManager.GetInstance().GetPanelByName("MemberPanel");
                GameObject infoPanel = PanelManager.GetInstance().GetPanelByName("MyGuildInfo");

                if (infoPanel != null) {
                    // SendMessageUpwards calls UpdateGuild on every script of the panel and its
                    // parents. DontRequireReceiver means no error is raised when none of them
                    // defines it.
                    infoPanel.SendMessageUpwards("UpdateGuild", guild, SendMessageOptions.DontRequireReceiver);
                }

                if (memberPanel != null) {
                    // The same list instance stored in guild.m_Members is handed to the member
                    // panel.
                    memberPanel.SendMessageUpwards("UpdateMembers", guild.m_Members, SendMessageOptions.DontRequireReceiver);
                }
            }
            catch (Exception e) {
                DebugCustom.LogError(e);
            }
        }

        private void OnCreate(string data) {
            WaitingTips.Hide();

            if (string.IsNullOrEmpty(data)) {
                return;
            }

            try {

                JsonData jsonData = JsonMapper.ToObject(data);

                int ret = int.Parse(jsonData["ret"].ToString());

                if (ret != 0) {
                    return;
                }

                // The current panel is hidden before the success panel and the own-guild panels
                // are shown. These panels are shown before the GetGuildInfo request that fills
                // them.
                PanelManager.GetInstance().HidePanel();
                PanelManager.GetInstance().ShowPanel("CreateSuccessPanel");
                PanelManager.GetInstance().ShowPanel("MemberPanel");
                PanelManager.GetInstance().ShowPanel("MyGuildInfo");
                PanelManager.GetInstance().SetMenuVisible(true);

                // gid is converted with a direct JsonData cast instead of ToString and Parse, so
                // it has to come back as a JSON integer. If it throws, the panel switch above has
                // already happened.
                InitData.instance.JoinGuild((int)jsonData["body"]["gid"]);
                // The cash deducted comes from GuildConfig's create cost under "cash", not from
                // the reply. The Value_Update event follows so value displays redraw.
                InitData.instance.CosumeCash(GuildConfig.GetInstance().GetCreateConsum("cash"));
                EventManager.SendEvent("Value_Update", false);

                // Requested last, so the freshly shown panels receive the new guild's data and
                // m_Title is set for the creator.
                GetGuildInfo();
            }
            catch (Exception e) {
                DebugCustom.LogError(e);
            }
        }

        private void OnDisband(string data) {
            WaitingTips.Hide();

            if (string.IsNullOrEmpty(data)) {
                return;
            }

            try {

                JsonData jsonData = JsonMapper.ToObject(data);

                int ret = int.Parse(jsonData["ret"].ToString());

                if (ret != 0) {
                    return;
                }

                // Disband and quit leave the client in the same state: guild list shown, menu
                // hidden, local guild membership cleared, list re-requested.
                PanelManager.GetInstance().HidePanel();
                PanelManager.GetInstance().ShowPanel("GuildListPanel");
                PanelManager.GetInstance().SetMenuVisible(false);
                InitData.instance.QuitGuild();

                GetGuildList();
            }
            catch (Exception e) {
                DebugCustom.LogError(e);
            }
        }

        private void OnApply(string data) {
            WaitingTips.Hide();

            if (string.IsNullOrEmpty(data)) {
                return;
            }

            try {

                JsonData jsonData = JsonMapper.ToObject(data);

                int ret = int.Parse(jsonData["ret"].ToString());

                if (ret != 0) {
                    return;
                }

                // The reply carries nothing the client uses beyond ret. The refreshed list is what
                // shows the new applied state.
                GetGuildList();
            }
            catch (Exception e) {
                DebugCustom.LogError(e);
            }
        }

        private void OnAcceptApply(string data) {
            WaitingTips.Hide();

            if (string.IsNullOrEmpty(data)) {
                return;
            }

            try {
                JsonData jsonData = JsonMapper.ToObject(data);

                int ret = int.Parse(jsonData["ret"].ToString());

                if (ret != 0) {
                    return;
                }

                // Re-fetching the join records removes the handled application from the apply
                // panel and updates the apply dot.
                GetJoinRec();
            }
            catch (Exception e) {
                DebugCustom.LogError(e);
            }
        }

        private void OnGetJoinRec(string data) {
            WaitingTips.Hide();

            if (string.IsNullOrEmpty(data)) {
                return;
            }

            try {

                JsonData jsonData = JsonMapper.ToObject(data);

                int ret = int.Parse(jsonData["ret"].ToString());

                if (ret != 0) {
                    return;
                }

                // Only uid and name are read for each application, so the other YYMember fields
                // stay at their defaults.
                List<YYMember> memebers = new List<YYMember>();

                // The records are under body.rec. An empty array still produces an empty list,
                // which is sent on so receivers can clear their rows.
                int coutns = jsonData["body"]["rec"].Count;
                for (int i = 0; i < coutns; i++) {
                    YYMember m = new YYMember();
                    m.m_Uid = int.Parse(jsonData["body"]["rec"][i]["uid"].ToString());
                    m.m_Name = jsonData["body"]["rec"][i]["name"].ToString();
                    memebers.Add(m);
                }

                GameObject applyPanel = PanelManager.GetInstance().GetPanelByName("ApplyPanel");
                if (applyPanel != null) {
                    // The apply panel and the MyGuildInfo dot receive the same list instance.
                    applyPanel.SendMessageUpwards("UpdateApply", memebers, SendMessageOptions.DontRequireReceiver);
                }

                GameObject myGuildInfo = PanelManager.GetInstance().GetPanelByName("MyGuildInfo");
                if (myGuildInfo != null) {
                    myGuildInfo.SendMessageUpwards("UpdateApplyDot", memebers, SendMessageOptions.DontRequireReceiver);
                }
            }
            catch (Exception e) {
                DebugCustom.LogError(e);
            }
        }

        private void OnRejectApply(string data) {
            WaitingTips.Hide();
            if (string.IsNullOrEmpty(data)) {
                return;
            }

            try {
                JsonData jsonData = JsonMapper.ToObject(data);

                int ret = int.Parse(jsonData["ret"].ToString());

                if (ret != 0) {
                    return;
                }

                // Same refresh as after accepting, so either choice takes the row out of the list.
                GetJoinRec();
            }
            catch (Exception e) {
                DebugCustom.LogError(e);
            }
        }

        private void OnQuit(string data) {
            WaitingTips.Hide();

            if (string.IsNullOrEmpty(data)) {
                return;
            }

            try {
                JsonData jsonData = JsonMapper.ToObject(data);

                int ret = int.Parse(jsonData["ret"].ToString());

                if (ret != 0) {
                    return;
                }

                // Same sequence as OnDisband, so both ways of leaving a guild end on the guild
                // list with the menu hidden.
                PanelManager.GetInstance().HidePanel();
                PanelManager.GetInstance().ShowPanel("GuildListPanel");
                PanelManager.GetInstance().SetMenuVisible(false);
                InitData.instance.QuitGuild();
                GetGuildList();
            }
            catch (Exception e) {
                DebugCustom.LogError(e);
            }
        }


        private void OnKick(string data) {
            WaitingTips.Hide();
            if (string.IsNullOrEmpty(data)) {
                return;
            }

            try {
                JsonData jsonData = JsonMapper.ToObject(data);

                int ret = int.Parse(jsonData["ret"].ToString());

                if (ret != 0) {
                    return;
                }

                // Only the member list is refreshed. Guild info such as the member count is not
                // requested again here.
                GetMembers();
            }
            catch (Exception e) {
                DebugCustom.LogError(e);
            }
        }

        private void OnGetGuildList(string data) {
            WaitingTips.Hide();

            if (string.IsNullOrEmpty(data)) {
                return;
            }
            try {

                JsonData jsonData = JsonMapper.ToObject(data);

                int ret = int.Parse(jsonData["ret"].ToString());

                if (ret != 0) {
                    return;
                }

                // Unlike getGuildInfo, body here is an array of guild summaries, one YYGuild per
                // element.
                List<YYGuild> guilds = new List<YYGuild>();

                int guildCounts = jsonData["body"].Count;
                for (int i = 0; i < guildCounts; i++) {
                    YYGuild guild = new YYGuild();

                    // m_Coins, m_Reg, m_Desc and m_Members are not filled for list entries and
                    // stay at their defaults.
                    guild.m_Gid = int.Parse(jsonData["body"][i]["gid"].ToString());
                    guild.m_Level = int.Parse(jsonData["body"][i]["level"].ToString());
                    guild.m_Mnum = int.Parse(jsonData["body"][i]["mnum"].ToString());
                    guild.m_Name = jsonData["body"][i]["name"].ToString();
                    // m_Owner and m_Creator are both taken from "oname".
                    guild.m_Owner = jsonData["body"][i]["oname"].ToString();
                    guild.m_Exp = float.Parse(jsonData["body"][i]["exp"].ToString());
                    guild.m_Creator = jsonData["body"][i]["oname"].ToString();
                    // A nonzero applied value is what the list panel receives after an Apply call
                    // re-requests the list.
                    guild.m_Applied = int.Parse(jsonData["body"][i]["applied"].ToString());
                    // An icon that is JSON null is shown as icon "1"; any other value is used as
                    // its text.
                    guild.m_Icon = jsonData["body"][i]["icon"] == null ? "1" : jsonData["body"][i]["icon"].ToString();
                    guild.m_Notice = jsonData["body"][i]["notice"].ToString();
                    guilds.Add(guild);
                }

                GameObject guildListPanel = PanelManager.GetInstance().GetPanelByName("GuildListPanel");
                if (guildListPanel != null) {
                    guildListPanel.SendMessageUpwards("UpdateGuildList", guilds, SendMessageOptions.DontRequireReceiver);
                }
            }
            catch (Exception e) {
                DebugCustom.LogError(e);
            }
        }

        /// <summary>
        /// Builds a one-item list so it can reuse the guild list panel's UpdateGuildList handler.
        /// m_Applied is forced to 0.
        /// </summary>
        private void OnGetOtherGuildInfo(string data)
        {
            WaitingTips.Hide();
            if (string.IsNullOrEmpty(data))
            {
                return;
            }
            try
            {

                JsonData jsonData = JsonMapper.ToObject(data);

                int ret = int.Parse(jsonData["ret"].ToString());

                if (ret != 0)
                {
                    return;
                }

                List<YYGuild> guilds = new List<YYGuild>();

                YYGuild guild = new YYGuild();

                guild.m_Gid = int.Parse(jsonData["body"]["gid"].ToString());
                guild.m_Level = int.Parse(jsonData["body"]["level"].ToString());
                guild.m_Mnum = int.Parse(jsonData["body"]["mnum"].ToString());
                guild.m_Name = jsonData["body"]["name"].ToString();
                // m_Owner and m_Creator both come from "owner_name", the key this reply uses
                // instead of the list's "oname".
                guild.m_Owner = jsonData["body"]["owner_name"].ToString();
                guild.m_Exp = float.Parse(jsonData["body"]["exp"].ToString());
                guild.m_Creator = jsonData["body"]["owner_name"].ToString();
                guild.m_Applied = 0;
                // There is no null fallback for the icon here, unlike OnGetGuildList. A null icon
                // makes ToString throw, and the catch logs it.
                guild.m_Icon = jsonData["body"]["icon"].ToString();
                guild.m_Notice = jsonData["body"]["notice"].ToString();
                guilds.Add(guild);

                GameObject guildListPanel = PanelManager.GetInstance().GetPanelByName("GuildListPanel");
                if (guildListPanel != null)
                {
                    guildListPanel.SendMessageUpwards("UpdateGuildList", guilds, SendMessageOptions.DontRequireReceiver);
                }
            }
            catch (Exception e) {
                DebugCustom.LogError(e);
            }
        }

        private void OnGetMembers(string data) {
            WaitingTips.Hide();

            if (string.IsNullOrEmpty(data)) {
                return;
            }
            try {

                JsonData jsonData = JsonMapper.ToObject(data);

                int ret = int.Parse(jsonData["ret"].ToString());

                if (ret != 0) {
                    return;
                }

                List<YYMember> members = new List<YYMember>();

                // content and jsonData["body"] are the same array; the online field below is read
                // through the longer path.
                var content = jsonData["body"];
                int count = content.Count;
                for (int i = 0; i < count; i++) {
                    YYMember member = new YYMember();

                    member.m_Uid = int.Parse(content[i]["uid"].ToString());
                    member.m_Name = content[i]["name"].ToString();
                    // Titles are parsed here, but m_Title is not updated from this reply. Only
                    // OnGetGuildInfo sets it.
                    member.m_Title = int.Parse(content[i]["title"].ToString());
                    member.m_LastLogin = long.Parse(content[i]["last_login"].ToString());
                    member.m_OnLine = int.Parse(jsonData["body"][i]["online"].ToString());
                    members.Add(member);
                }

                GameObject memberPanel = PanelManager.GetInstance().GetPanelByName("MemberPanel");

                if (memberPanel != null) {
                    // The member panel also receives UpdateMembers from OnGetGuildInfo, so it must
                    // accept either source.
                    memberPanel.SendMessageUpwards("UpdateMembers", members, SendMessageOptions.DontRequireReceiver);
                }
            }
            catch (Exception e) {
                DebugCustom.LogError(e);
            }
        }

        private void OnGetFreeMembers(string data) {
            WaitingTips.Hide();

            if (string.IsNullOrEmpty(data)) {
                return;
            }
            try {

                JsonData jsonData = JsonMapper.ToObject(data);

                int ret = int.Parse(jsonData["ret"].ToString());

                if (ret != 0) {
                    return;
                }

                List<YYMember> members = new List<YYMember>();

                var content = jsonData["body"];
                int count = content.Count;
                for (int i = 0; i < count; i++) {
                    // The title is parsed before the filter, so every record needs a numeric title
                    // even if it is skipped. For titles [1, 0, 3, 0], two members are sent on.
                    int title = int.Parse(content[i]["title"].ToString());
                    if (title == 0) {
                        // Only title 0 (Member) is kept, so holders of any office do not appear in
                        // the office panel's list.
                        YYMember member = new YYMember();

                        member.m_Uid = int.Parse(content[i]["uid"].ToString());
                        member.m_Name = content[i]["name"].ToString();
                        member.m_Title = int.Parse(content[i]["title"].ToString());
                        member.m_LastLogin = long.Parse(content[i]["last_login"].ToString());
                        // m_OnLine is not read in this handler and stays 0 for these entries.
                        members.Add(member);
                    }
                }

                GameObject officePanel = PanelManager.GetInstance().GetPanelByName("OfficePanel");

                if (officePanel != null) {
                    officePanel.SendMessageUpwards("UpdateOffice", members, SendMessageOptions.DontRequireReceiver);
                }
            }
            catch (Exception e) {
                DebugCustom.LogError(e);
            }
        }

        private void OnSetNotice(string data) {
            WaitingTips.Hide();

            if (string.IsNullOrEmpty(data)) {
                return;
            }

            try {

                JsonData jsonData = JsonMapper.ToObject(data);

                int ret = int.Parse(jsonData["ret"].ToString());

                if (ret != 0) {
                    return;
                }

                // The notice shown is the one echoed in the reply body, not the string passed to
                // SetNotice.
                string notice = jsonData["body"]["notice"].ToString();

                GameObject infoPanel = PanelManager.GetInstance().GetPanelByName("MyGuildInfo");

                if (infoPanel != null) {
                    infoPanel.SendMessageUpwards("UpdateNotice", notice, SendMessageOptions.DontRequireReceiver);
                }
            }
            catch (Exception e) {
                DebugCustom.LogError(e);
            }
        }

        private void OnSetTitle(string data) {
            WaitingTips.Hide();

            if (string.IsNullOrEmpty(data)) {
                return;
            }
            try {

                JsonData jsonData = JsonMapper.ToObject(data);

                int ret = int.Parse(jsonData["ret"].ToString());

                if (ret != 0) {
                    return;
                }

                // Only uid, name and title are read; the member panel's SetOffice receives that
                // partial record.
                YYMember member = new YYMember();
                member.m_Uid = int.Parse(jsonData["body"]["uid"].ToString());
                member.m_Name = jsonData["body"]["name"].ToString();
                member.m_Title = int.Parse(jsonData["body"]["title"].ToString());

                GameObject memberPanel = PanelManager.GetInstance().GetPanelByName("MemberPanel");

                if (memberPanel != null) {
                    memberPanel.SendMessageUpwards("SetOffice", member, SendMessageOptions.DontRequireReceiver);
                }
            }
            catch (Exception e) {
                DebugCustom.LogError(e);
            }
        }



        private void OnGetGuildBoxInfo(string data) {
            WaitingTips.Hide();

            if (string.IsNullOrEmpty(data)) {
                return;
            }
            try {

                JsonData jsonData = JsonMapper.ToObject(data);

                int ret = int.Parse(jsonData["ret"].ToString());

                if (ret != 0) {
                    return;
                }

                List<ChestLog> chestLogs = new List<ChestLog>();

                // Each log entry has a uid, a name, a time under "t" and a nested goods array of
                // id and count pairs.
                int logCounts = jsonData["body"]["gboxlog"].Count;
                for (int i = 0; i < logCounts; i++) {
                    ChestLog log = new ChestLog();

                    log.m_Uid = int.Parse(jsonData["body"]["gboxlog"][i]["uid"].ToString());
                    log.m_Name = jsonData["body"]["gboxlog"][i]["name"].ToString();
                    log.m_Time = long.Parse(jsonData["body"]["gboxlog"][i]["t"].ToString());

                    log.m_Goods = new List<Goods>();
                    // The goods list is created even when the array is empty, so receivers always
                    // get a non-null m_Goods.
                    for (int j = 0; j < jsonData["body"]["gboxlog"][i]["goods"].Count; j++) {
                        Goods goods = new Goods();

                        goods.m_Id = int.Parse(jsonData["body"]["gboxlog"][i]["goods"][j]["id"].ToString());
                        goods.m_Count = int.Parse(jsonData["body"]["gboxlog"][i]["goods"][j]["count"].ToString());
                        log.m_Goods.Add(goods);
                    }
                    chestLogs.Add(log);
                }

                // Parsed after the log loop. A malformed log entry therefore leaves m_HaveGetTody
                // at its previous value.
                m_HaveGetTody = int.Parse(jsonData["body"]["haveGetToday"].ToString());


                if (PanelManager.GetInstance() != null) {
                    GameObject chestPanel = PanelManager.GetInstance().GetPanelByName("ChestPanel");
                    if (chestPanel != null) {
                        chestPanel.SendMessageUpwards("UpdateInfo", chestLogs, SendMessageOptions.DontRequireReceiver);
                    }

                    GameObject guildPanel = PanelManager.GetInstance().GetPanelByName("MyGuildInfo");
                    if (guildPanel != null) {
                        guildPanel.SendMessageUpwards("UpdateChestDot", m_HaveGetTody, SendMessageOptions.DontRequireReceiver);
                    }
                }

               
                // The first page of PageController is expected to carry a BaseGameBg. If it does
                // not, GetComponent returns null, the call throws, and the catch logs it after the
                // panel messages were already sent.
                GameObject obj = PageController.instance.pages[0];
                if (obj != null)
                {
                    obj.GetComponent<BaseGameBg>().UpdateChestDot(m_HaveGetTody);

                }




            }
            catch (Exception e) {
                DebugCustom.LogError(e);
            }
        }

        private void OnGetGuildBox(string data) {
            WaitingTips.Hide();
            if (string.IsNullOrEmpty(data)) {
                return;
            }
            try {

                JsonData jsonData = JsonMapper.ToObject(data);

                int ret = int.Parse(jsonData["ret"].ToString());

                if (ret != 0) {
                    return;
                }

                List<Goods> goods = new List<Goods>();
                // The claimed goods are read from "consumlist" at the top level of the reply, not
                // under body.
                int goodsCounts = jsonData["consumlist"].Count;
                for (int i = 0; i < goodsCounts; i++) {
                    Goods g = new Goods();
                    g.m_Id = int.Parse(jsonData["consumlist"][i]["id"].ToString());
                    g.m_Count = int.Parse(jsonData["consumlist"][i]["count"].ToString());
                    goods.Add(g);
                    string itemName = GoodsItemUtils.GetItemNameById(g.m_Id);

                    // Each tip is the localized label, a colon, the item name, "X" and the count.
                    // For an item named Gem with count 3 this gives label:GemX3.
                    string str = Language.getString("领取") + ":" + itemName + "X" + g.m_Count;

                    Tips.instance.ShowTips(str);
                }
                // The whole reply is passed on so GoodsItemUtils can apply the server drop.
                GoodsItemUtils.AddSvrDrop(jsonData, false);

                // Requested again so the log, m_HaveGetTody and both chest dots reflect the claim.
                GetGuildBoxInfo();
            }
            catch (Exception e) {
                DebugCustom.LogError(e);
            }
        }

        private void OnSetIcon(string data)
        {
            WaitingTips.Hide();
            if (string.IsNullOrEmpty(data))
            {
                return;
            }

            try
            {

                JsonData jsonData = JsonMapper.ToObject(data);

                int ret = int.Parse(jsonData["ret"].ToString());

                if (ret != 0)
                {
                    return;
                }
                else
                {
                    // Success triggers a full GetGuildInfo so the own-guild panels show the new
                    // icon.
                    GetGuildInfo();
                }
            }
            catch (Exception e)
            {
                DebugCustom.LogError(e);
            }
        }
        #endregion

        #region onmessage 回调
        /// <summary>
        /// Takes pushed guild messages as JsonData and only logs them; no state or panel changes.
        /// </summary>
        public void HandlOnLineMsg(JsonData jsonData) {
            Debug.Log("HandlerOnline...." + jsonData);
        }


        #endregion
    }
}
