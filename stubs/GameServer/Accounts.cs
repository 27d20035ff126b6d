// Part of the game server stand-in: the in-memory account store, one record per account keyed by
// openid, also found by uid, by login name and by player name.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace GameServer
{
    public sealed class Accounts
    {
        readonly object gate = new object();
        readonly Dictionary<string, Account> byOpenId = new Dictionary<string, Account>();
        readonly Dictionary<int, Account> byUid = new Dictionary<int, Account>();
        readonly List<Account> all = new List<Account>();
        int nextUid = 10001;

        public int Count { get { lock (gate) return all.Count; } }

        /// <summary>A copy of the list of records, in order of creation.</summary>
        public List<Account> All { get { lock (gate) return new List<Account>(all); } }

        /// <summary>Gives the record the openid and openkey given (else fresh ones) and a uid, and stores it.</summary>
        public Account Add(Account a, string openid = null, string openkey = null)
        {
            lock (gate)
            {
                a.OpenId = openid;
                while (a.OpenId == null || byOpenId.ContainsKey(a.OpenId)) a.OpenId = "o" + Token(8);
                a.OpenKey = openkey ?? Token(16);
                a.Uid = nextUid++;
                if (string.IsNullOrEmpty(a.Name)) a.Name = a.DefaultName;
                byOpenId[a.OpenId] = a;
                byUid[a.Uid] = a;
                all.Add(a);
                return a;
            }
        }

        /// <summary>
        /// A new record for the first login of a 4399 account: its keys come from the 4399 sign-in,
        /// whose plain stand-in vouches for any; null when a key is empty or the openid has a record.
        /// </summary>
        public Account SignIn(string openid, string openkey, Func<Account> make)
        {
            if (openid == "" || openkey == "") return null;
            lock (gate) return byOpenId.ContainsKey(openid) ? null : Add(make(), openid, openkey);
        }

        /// <summary>The record the openid names when openkey is its key; null otherwise.</summary>
        public Account Find(string openid, string openkey)
        {
            Account a = ByOpenId(openid);
            return a != null && !string.IsNullOrEmpty(openkey) && a.OpenKey == openkey ? a : null;
        }

        public Account ByOpenId(string openid)
        {
            if (string.IsNullOrEmpty(openid)) return null;
            lock (gate) { Account a; return byOpenId.TryGetValue(openid, out a) ? a : null; }
        }

        public Account ByUid(int uid)
        {
            lock (gate) { Account a; return byUid.TryGetValue(uid, out a) ? a : null; }
        }

        /// <summary>The registered account of that login name (names compare without case).</summary>
        public Account ByLoginName(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            lock (gate) return all.Find(a => a.LoginName != null && string.Equals(a.LoginName, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The player whose name (aname) is exactly name.</summary>
        public Account ByPlayerName(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            lock (gate) return all.Find(a => a.Name == name);
        }

        /// <summary>Random lowercase hex of n bytes.</summary>
        public static string Token(int n)
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(n)).ToLowerInvariant();
        }
    }
}
