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
        // ---- store area (Store.cs, Payment.cs) ----
        public const int CoinsShort = 15001;
        /// <summary>No goods, pack or product of that id.</summary>
        public const int NoSuchGoods = 16001;
        /// <summary>buy/buyEgy: energy is at the top already.</summary>
        public const int EnergyFull = 16002;
        /// <summary>buy/buyEgy: the points bought would go over the top.</summary>
        public const int EnergyOverTop = 16003;
        /// <summary>weapon/buyGun: the player has the gun.</summary>
        public const int GunOwned = 15003;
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
