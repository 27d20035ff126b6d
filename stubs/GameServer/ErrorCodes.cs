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
        public const int NoSuchEquip = 20001;
        /// <summary>equip: the story progress is below the gear's "con".</summary>
        public const int EquipLocked = 20002;
        /// <summary>equip/upgradeEquip: the gear is at the top level.</summary>
        public const int EquipMaxLevel = 20003;
        /// <summary>equip/propsLottery: not enough lottery tickets.</summary>
        public const int TicketsShort = 20004;
        // ---- battle area (Battle.cs) ----
        public const int NoSuchLevel = 21001;
        /// <summary>pve/start*, dailyfight/startGame: the level or stage is not open by the story progress yet.</summary>
        public const int LevelLocked = 21002;
        public const int EnergyShort = 21003;
        /// <summary>The end of a battle with a key that is not the open battle's (ended already, or never started).</summary>
        public const int BattleKeyWrong = 21004;
        /// <summary>dailyfight/startGame: no attempt left today.</summary>
        public const int ChallengeUsed = 21005;
    }
}
