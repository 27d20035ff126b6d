// Part of the game server stand-in: the payment area - the order requests of the payment paths
// (wechat/getOrder, pay4399/getOrder), the iOS receipt check (applepayback) and Paid, which stands for
// the payment platform telling the server that a player paid (its notify call). No platform is here:
// only a test calls Paid, so every purchase stays unpaid otherwise. Products are the game's own:
// buycash_config packs by pid, vip_config cards by pid, and the Huawei store's "cost_0".."cost_3"
// (the first four packs, ShowValue) and "cost_4" (the month card, VIPPanel).
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
    public static class Payment
    {
        /// <summary>What a product gives: Cash diamonds, or the VIP card of key Vip; Rmb is its price.</summary>
        public sealed class Product
        {
            public string Id;
            public int Cash;
            public int Rmb;
            public string Vip;
        }

        static string Last(string pid)
        {
            string[] parts = (pid ?? string.Empty).Split('.');
            return parts[parts.Length - 1];
        }

        /// <summary>The product of a pid (with or without its dotted prefix) or Huawei sku, or null.</summary>
        public static Product Find(Server s, string id)
        {
            List<Cash> packs = Store.Table<List<Cash>>(s, "buycash_config") ?? new List<Cash>();
            int n;
            if (id != null && id.StartsWith("cost_", StringComparison.Ordinal) && int.TryParse(id.Substring(5), out n))
            {
                if (n == 4) id = "vip:1";
                else if (n >= 0 && n < 4 && n < packs.Count) id = packs[n].pid;
                else return null;
            }
            foreach (Cash c in packs)
                if (Last(c.pid) == Last(id)) return new Product { Id = Last(c.pid), Cash = c.cash, Rmb = c.rmb };
            foreach (string key in new[] { "1", "2" })
            {
                VIP card = Store.VipCard(s, key);
                if (card != null && (id == "vip:" + key || Last(card.pid) == Last(id)))
                    return new Product { Id = Last(card.pid), Vip = key, Rmb = card.price };
            }
            return null;
        }

        /// <summary>
        /// The payment platform's notice that the player paid for the product: diamonds are credited
        /// at once and a VIP card waits for vip/buy; with an (iOS) transaction id nothing is credited
        /// until the game sends the receipt (applepayback). The first charge of at least
        /// recharge_config's rmb makes the first-charge gift claimable.
        /// </summary>
        public static void Paid(Server s, Account a, string product, string transaction = null)
        {
            Product p = Find(s, product);
            if (p == null) throw new ArgumentException("no product " + product);
            if (transaction != null) a.Transactions[transaction] = p.Id;
            else Credit(s, a, p);
        }

        static void Credit(Server s, Account a, Product p)
        {
            if (p.Vip != null) a.VipPaid.Add(p.Vip);
            else a.Cash += p.Cash;
            JsonData gift = Store.FirstGift(s);
            if (a.FirstCharge == 0 && (gift == null || p.Rmb >= Json.Int(gift, "rmb"))) a.FirstCharge = 1;
        }

        /// <summary>wechat/getOrder {id}: a WeChat Pay order for the product (the game hands the reply to WXPay).</summary>
        [Handler("wechat", "getOrder")]
        static Reply WeChatOrder(Request r)
        {
            Product p = Find(r.Server, r.Str("id"));
            if (p == null) return Reply.Error(ErrorCodes.NoSuchGoods, "product " + r.Str("id"));
            string order = "wx" + r.Account.Uid + "_" + Accounts.Token(8);
            r.Account.Orders[order] = p.Id;
            JsonData body = Json.Obj();
            body["id"] = p.Id;
            body["orderid"] = order;
            body["prepayid"] = "prepay_" + order;
            body["noncestr"] = Accounts.Token(8);
            body["timestamp"] = r.UnixNow;
            return Reply.Ok(body);
        }

        /// <summary>pay4399/getOrder {id}: id is "uid_product_pfno_time" (AndroidSdk.Pay); the order is kept under it.</summary>
        [Handler("pay4399", "getOrder")]
        static Reply Order4399(Request r)
        {
            string id = r.Str("id") ?? string.Empty;
            string[] parts = id.Split('_');
            if (parts.Length != 4 || parts[0] != r.Account.Uid.ToString()) return Reply.Error(ErrorCodes.BadOrder, "order " + id);
            Product p = Find(r.Server, parts[1]);
            if (p == null) return Reply.Error(ErrorCodes.NoSuchGoods, "product " + parts[1]);
            r.Account.Orders[id] = p.Id;
            JsonData body = Json.Obj();
            body["id"] = id;
            return Reply.Ok(body);
        }

        /// <summary>
        /// applepayback {transactionId, receipt, restore}: credits a transaction the platform reported
        /// paid, once; {transactionId, identifier, restore, sandbox}. A credited one answers 43, an
        /// unknown one ReceiptInvalid.
        /// </summary>
        [Handler("applepayback")]
        static Reply ApplePayBack(Request r)
        {
            Account a = r.Account;
            string tid = r.Str("transactionId") ?? string.Empty;
            JsonData body = Json.Obj();
            body["transactionId"] = tid;
            if (a.Credited.Contains(tid)) return new Reply { Ret = ErrorCodes.TransactionDone, Body = body, Note = "transaction " + tid };
            string product;
            if (!a.Transactions.TryGetValue(tid, out product)) return Reply.Error(ErrorCodes.ReceiptInvalid, "transaction " + tid);
            Credit(r.Server, a, Find(r.Server, product));
            a.Credited.Add(tid);
            body["identifier"] = product;
            body["restore"] = r.Int("restore");
            body["sandbox"] = 0;
            return Reply.Ok(body);
        }
    }

    public sealed partial class Account
    {
        /// <summary>Orders made by getOrder: order id to product.</summary>
        public Dictionary<string, string> Orders = new Dictionary<string, string>();
        /// <summary>iOS transactions the platform reported paid: transaction id to product.</summary>
        public Dictionary<string, string> Transactions = new Dictionary<string, string>();
        /// <summary>Transactions applepayback has credited.</summary>
        public HashSet<string> Credited = new HashSet<string>();
    }
}
