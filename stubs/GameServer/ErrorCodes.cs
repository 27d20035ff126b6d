// Part of the game server stand-in: the ret codes it answers. Each has a row {errno, desc} in
// Resources/errorcode_config.txt, whose Chinese desc the game shows through Language.getString.
namespace GameServer
{
    public static class ErrorCodes
    {
        /// <summary>A request the stand-in cannot answer (unknown cmd/method, unreadable req).</summary>
        public const int Failed = 1;
        /// <summary>Not enough coins (金币).</summary>
        public const int CoinsShort = 10001;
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
        // ---- weapon area (Weapons.cs) ----
        public const int FragmentsShort = 15002;
        public const int GunOwned = 15003;
        public const int NoSuchGun = 15004;
        /// <summary>upgradeGun/jieUPGun: the last level or tier is reached.</summary>
        public const int MaxLevel = 15005;
        /// <summary>upgradeGun/clearUpgradeTime: the part's upgrade wait is still running.</summary>
        public const int UpgradeWaiting = 15006;
        public const int NoUpgradeWait = 15007;
        /// <summary>puton*: a slot other than 0/1, or a gun that does not go into that loadout.</summary>
        public const int WrongSlot = 15008;
        public const int AlreadyWorn = 15009;
        public const int NoSuchProp = 15010;
        /// <summary>equip: no such gear (number) where the request says.</summary>
        public const int NoSuchEquip = 21001;
        /// <summary>equip: the story progress is below the gear's "con".</summary>
        public const int EquipLocked = 21002;
        /// <summary>equip/upgradeEquip: the gear is at the top level.</summary>
        public const int EquipMaxLevel = 21003;
        /// <summary>equip/propsLottery: not enough lottery tickets.</summary>
        public const int TicketsShort = 21004;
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
        // ---- arena (Pvp.cs) ----
        /// <summary>singlePvp/start: no fights left today.</summary>
        public const int PvpNoFights = 22001;
        /// <summary>singlePvp/start: the cooldown after the last fight is running.</summary>
        public const int PvpCooling = 22002;
        /// <summary>singlePvp/start: the opponent no longer holds that rank.</summary>
        public const int PvpOpponentMoved = 22003;
        /// <summary>singlePvp/end: no started fight of that opponent and pwd.</summary>
        public const int PvpNoSuchFight = 22004;
        /// <summary>singlePvp/getLastRankReward: already claimed today.</summary>
        public const int PvpRewardTaken = 22005;
        // ---- tasks area (Tasks.cs) ----
        /// <summary>dayreward/getReward, getEgy: already claimed today (AwardDaily shows its own tip for it).</summary>
        public const int DayRewardTaken = 11300;
        /// <summary>achieve/getReward: the task's progress is below its target.</summary>
        public const int TaskUnfinished = 11301;
        /// <summary>achieve/getReward: the task's reward was claimed.</summary>
        public const int TaskClaimed = 11302;
        /// <summary>achieve/getReward: no task of that type and id.</summary>
        public const int NoSuchTask = 11303;
        // ---- battle area (Battle.cs) ----
        public const int NoSuchLevel = 23001;
        /// <summary>pve/start*, dailyfight/startGame: the level or stage is not open by the story progress yet.</summary>
        public const int LevelLocked = 23002;
        public const int EnergyShort = 23003;
        /// <summary>The end of a battle with a key that is not the open battle's (ended already, or never started).</summary>
        public const int BattleKeyWrong = 23004;
        /// <summary>dailyfight/startGame: no attempt left today.</summary>
        public const int ChallengeUsed = 23005;
        // ---- store area (Store.cs, Payment.cs) ----
        /// <summary>No goods, pack or product of that id.</summary>
        public const int NoSuchGoods = 16001;
        /// <summary>buy/buyEgy: energy is at the top already.</summary>
        public const int EnergyFull = 16002;
        /// <summary>buy/buyEgy: the points bought would go over the top.</summary>
        public const int EnergyOverTop = 16003;
        /// <summary>vip/getReward: no VIP days left.</summary>
        public const int NotVip = 16004;
        /// <summary>vip/getReward: today's diamonds are claimed.</summary>
        public const int VipClaimed = 16005;
        /// <summary>vip/buy: no paid VIP card waits to be collected.</summary>
        public const int VipNotPaid = 16006;
        /// <summary>rchGift/getFirstGift: no charge yet.</summary>
        public const int NotCharged = 16007;
        /// <summary>rchGift/getFirstGift: the gift is claimed.</summary>
        public const int GiftClaimed = 16008;
        /// <summary>applepayback: a transaction the payment platform never reported paid.</summary>
        public const int ReceiptInvalid = 16009;
        /// <summary>pay4399/getOrder: an order id that is not "uid_product_pfno_time" of this player.</summary>
        public const int BadOrder = 16010;
        /// <summary>applepayback: the transaction was credited before (IapPurchase counts it as done).</summary>
        public const int TransactionDone = 43;
    }
}
