// Part of the game server stand-in: the ret codes it answers. Each has a row {errno, desc} in
// Resources/errorcode_config.txt, whose Chinese desc the game shows through Language.getString.
namespace GameServer
{
    public static class ErrorCodes
    {
        /// <summary>A request the stand-in cannot answer (unknown cmd/method, unreadable req).</summary>
        public const int Failed = 1;
        /// <summary>Not enough cash (钻石).</summary>
        public const int CashShort = 10002;
        /// <summary>reg: the account name is taken (RorLManager tests this code).</summary>
        public const int AccountTaken = 17001;
        /// <summary>login: wrong password.</summary>
        public const int WrongPassword = 17002;
        /// <summary>The stored openid/openkey are not valid: the game asks for the login again (InitData.CheckLoadResult).</summary>
        public const int LoginExpired = 17003;
        /// <summary>login: no account of that name.</summary>
        public const int NoSuchAccount = 17004;
        /// <summary>reg/login: empty name or password.</summary>
        public const int AccountEmpty = 17005;
        /// <summary>player/setName: another player has the name.</summary>
        public const int NameTaken = 18001;
        /// <summary>player/setName: empty name.</summary>
        public const int NameEmpty = 18002;
        /// <summary>chat/getServerInfo: no chat server yet.</summary>
        public const int ChatClosed = 19001;
        /// <summary>chat/broadcast, chat/guildMsg: an empty message.</summary>
        public const int ChatEmpty = 19002;
        /// <summary>guild: the player is in no guild.</summary>
        public const int GuildNone = 20001;
        /// <summary>guild create/apply/accept: the player is already in a guild.</summary>
        public const int GuildAlready = 20002;
        /// <summary>guild create: empty name.</summary>
        public const int GuildNameEmpty = 20003;
        /// <summary>guild create: another guild has the name.</summary>
        public const int GuildNameTaken = 20004;
        /// <summary>guild: no guild of that id (or name).</summary>
        public const int GuildNotFound = 20005;
        /// <summary>guild apply/accept: the guild has guild_config's apply_limit members.</summary>
        public const int GuildFull = 20006;
        /// <summary>guild: only the captain may do that.</summary>
        public const int GuildNoRight = 20007;
        /// <summary>guild acceptApply/rejectApply: no such application.</summary>
        public const int GuildNoApply = 20008;
        /// <summary>guild quit: the captain cannot leave, only disband.</summary>
        public const int GuildOwnerQuit = 20009;
        /// <summary>guild getGuildBox: the chest was claimed today.</summary>
        public const int GuildBoxTaken = 20010;
        /// <summary>guild apply: already applied to that guild.</summary>
        public const int GuildApplied = 20011;
        /// <summary>guild setTitle/kick: the target is not another member of the guild.</summary>
        public const int GuildNoMember = 20012;
        /// <summary>guild setTitle: not an office of guild_config.</summary>
        public const int GuildBadTitle = 20013;
    }
}
