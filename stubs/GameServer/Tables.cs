// Part of the game server stand-in: the config tables it shares with the game, read from the game's
// Resources folder (GAME_RESOURCES, else the nearest Resources folder above the program, as the engine
// stand-in's Resources.Folder finds it), re-read when a file changes. Also the hot-update config
// version (the newest change time of the .txt files) and the zip of those files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using LitJson;

namespace GameServer
{
    public sealed class Tables
    {
        public readonly string Folder;
        readonly object gate = new object();
        readonly Dictionary<string, KeyValuePair<DateTime, object>> cache = new Dictionary<string, KeyValuePair<DateTime, object>>();

        /// <summary>Where a table that cannot be read is reported.</summary>
        public Action<string> Log = line => Console.Error.WriteLine("[server] " + line);

        public Tables(string folder)
        {
            Folder = Path.GetFullPath(string.IsNullOrEmpty(folder) ? UnityEngine.Resources.Folder : folder);
        }

        /// <summary>The path of Resources/&lt;name&gt;.txt (name as Resources.Load takes it, e.g. "Json/pve_config").</summary>
        public string PathOf(string name)
        {
            return Path.Combine(Folder, name + ".txt");
        }

        /// <summary>A table parsed by parse, cached until the file changes; null when missing or unreadable.</summary>
        internal T Load<T>(string name, Func<string, T> parse) where T : class
        {
            string f = PathOf(name), key = name + "|" + typeof(T).FullName;
            lock (gate)
            {
                if (!File.Exists(f)) return null;
                DateTime stamp = File.GetLastWriteTimeUtc(f);
                KeyValuePair<DateTime, object> hit;
                if (cache.TryGetValue(key, out hit) && hit.Key == stamp) return hit.Value as T;
                T value = null;
                try { value = parse(File.ReadAllText(f)); }
                catch (Exception e) { Log("cannot read " + f + ": " + e.Message); }
                cache[key] = new KeyValuePair<DateTime, object>(stamp, value);
                return value;
            }
        }

        /// <summary>A table as plain JSON, cached like the others; null when missing or unreadable.</summary>
        public JsonData Raw(string name) { return Load(name, t => JsonMapper.ToObject(t)); }

        public WeaponConfig Weapons { get { return Load("weapon_config", t => JsonMapper.ToObject<WeaponConfig>(t)); } }
        public Shop Shop { get { return Load("shop_config", t => JsonMapper.ToObject<Shop>(t)); } }
        public Energy Energy { get { return Load("energy_config", t => JsonMapper.ToObject<Energy>(t)); } }
        /// <summary>svrinfo_config's "svrinfo" list: {svrid, name, svrname, opentime, s, pfno, type}.</summary>
        public JsonData ServerInfo { get { return Load("svrinfo_config", t => JsonMapper.ToObject(t)["svrinfo"]); } }
        /// <summary>Json/pve_config: one entry per chapter.</summary>
        public JsonData Chapters { get { return Load("Json/pve_config", t => JsonMapper.ToObject(t)); } }
        /// <summary>achieve_config: the daily tasks and the achievements.</summary>
        public AllTask Tasks { get { return Load("achieve_config", t => JsonMapper.ToObject<AllTask>(t)); } }
        /// <summary>dayreward_config: one entry per day of the login rewards.</summary>
        public List<AwardBean> DayRewards { get { return Load("dayreward_config", t => JsonMapper.ToObject<List<AwardBean>>(t)); } }
        /// <summary>client_items: every goods id with its type (1 prop, 2 gun, 3 gear, 4 gun fragment).</summary>
        public List<GoodsItem> Goods { get { return Load("client_items", t => JsonMapper.ToObject<List<GoodsItem>>(t)); } }

        /// <summary>Number of chapters of the story (at least 1).</summary>
        public int ChapterCount
        {
            get
            {
                JsonData c = Chapters;
                return c != null && c.IsArray && c.Count > 0 ? c.Count : 1;
            }
        }

        public WeaponConfig.Weapon Weapon(int id)
        {
            WeaponConfig w = Weapons;
            return w == null || w.weapon == null ? null : w.weapon.Find(x => x.id == id);
        }

        /// <summary>The gun of that weapon type (2 handgun, 3 machine gun, 4 sniper, 5 special) with the lowest id, or null.</summary>
        public WeaponConfig.Weapon FirstOfType(int type)
        {
            WeaponConfig w = Weapons;
            if (w == null || w.weapon == null) return null;
            return w.weapon.Where(x => x.type == type).OrderBy(x => x.id).FirstOrDefault();
        }

        /// <summary>
        /// Fire power as the game counts it (StageChoose.GetPlayerFire): every owned gun at its level and
        /// tier (WeaponUtils.getParam, whole stats but aim and load) with the hero's attack added to its
        /// own, then the hero (YYCharacter.GetTotalFire: character_config and the worn gear at its level,
        /// as YYEquipment reads equips_config); its whole part, as the game shows it.
        /// </summary>
        public int Power(Account a)
        {
            WeaponConfig w = Weapons;
            JsonData hero = Raw("character_config"), gear = Raw("equips_config");
            if (w == null || w.gunmax == null || hero == null || gear == null) return 0;
            string[] keys = { "hp", "atk", "def" };
            int[] stats = keys.Select(k => Json.Int(hero, k)).ToArray();
            foreach (EquipCell e in a.Equip)
            {
                JsonData row = e == null || e.id == 0 ? null : Equipment.Row(gear, e.id);
                if (row == null) continue;
                int lv = Math.Min(e.sl + 1, gear["upgrade"].Count);
                JsonData up = gear["upgrade"].Cast<JsonData>().FirstOrDefault(u => Json.Int(u, "lv") == lv);
                for (int i = 0; i < keys.Length; i++)
                    stats[i] += Json.Int(row, keys[i]) + (up == null ? 0 : (int)(float.Parse(row[keys[i] + "add"].ToString(), CultureInfo.InvariantCulture) * Json.Int(up, keys[i])));
            }
            WeaponConfig.Max max = w.gunmax;
            double fire = 0;
            foreach (Gun g in a.Guns)
            {
                WeaponConfig.Weapon b = g.id > 0 ? Weapon(g.id) : null;
                if (b == null) continue;
                WeaponConfig.Level u = w.upgrade[g.lv - 1], v = w.evol[g.jie];
                fire += new WeaponConfig.Weapon
                {
                    hp = (int)(u.hp * b.hpadd + v.hp * b.hpadd + b.hp),
                    atk = (int)(u.atk * b.atkadd + v.atk * b.atkadd + b.atk) + stats[1],
                    def = (int)(u.def * b.defadd + v.def * b.defadd + b.def),
                    spd = (int)(u.spd * b.spdadd + v.spd * b.spdadd + b.spd),
                    sta = (int)(u.sta * b.staadd + v.sta * b.staadd + b.sta),
                    aim = u.aim * b.aimadd + v.aim * b.aimadd + b.aim,
                    clip = (int)(u.clip * b.clipadd + v.clip * b.clipadd + b.clip),
                    load = u.load * b.loadadd + v.load * b.loadadd + b.load,
                    cri = (int)(u.cri * b.criadd + v.cri * b.criadd + b.cri),
                    atk_coef = b.atk_coef,
                    bpower = b.bpower
                }.getTotalFire(max);
            }
            return (int)(fire + stats[0] * max.hppro + stats[1] * max.atkpro + stats[2] * max.defpro);
        }

        /// <summary>The day's discounted machine gun (shop typelist.machinegun, one a day in turn); 0 when none.</summary>
        public int DiscountGun(DateTime now)
        {
            Shop s = Shop;
            if (s == null || s.typelist == null || s.typelist.machinegun == null || s.typelist.machinegun.Count == 0) return 0;
            int day = (int)(now.Date - new DateTime(1970, 1, 1)).TotalDays;
            return s.typelist.machinegun[day % s.typelist.machinegun.Count].id;
        }

        /// <summary>The open servers (status s 1 and opentime passed), in file order.</summary>
        public List<JsonData> OpenServers(int unixNow)
        {
            var list = new List<JsonData>();
            JsonData all = ServerInfo;
            if (all == null || !all.IsArray) return list;
            for (int i = 0; i < all.Count; i++)
                if (Json.Int(all[i], "s") == 1 && Json.Int(all[i], "opentime") <= unixNow)
                    list.Add(all[i]);
            return list;
        }

        // ---- hot update ----

        /// <summary>Every .txt file under the Resources folder, one per file name (the shallowest first).</summary>
        public List<string> ConfigFiles()
        {
            var files = new List<string>();
            if (!Directory.Exists(Folder)) return files;
            var seen = new HashSet<string>(StringComparer.Ordinal);
            IEnumerable<string> all = Directory.GetFiles(Folder, "*.txt", SearchOption.AllDirectories)
                .OrderBy(f => f.Count(c => c == Path.DirectorySeparatorChar))
                .ThenBy(f => f, StringComparer.Ordinal);
            foreach (string f in all)
                if (seen.Add(Path.GetFileName(f))) files.Add(f);
            return files;
        }

        /// <summary>The config version: the newest change time (UTC, yyyyMMddHHmmss) of the config files, "0" without files.</summary>
        public string ConfigVersion()
        {
            List<string> files = ConfigFiles();
            if (files.Count == 0) return "0";
            DateTime newest = files.Max(f => File.GetLastWriteTimeUtc(f));
            return newest.ToString("yyyyMMddHHmmss");
        }

        /// <summary>A zip of the config files, each at the root under its file name (where GetOriginalConfigText looks in persistentDataPath).</summary>
        public byte[] ConfigZip()
        {
            using (var mem = new MemoryStream())
            {
                using (var zip = new ZipArchive(mem, ZipArchiveMode.Create, true))
                    foreach (string f in ConfigFiles())
                    {
                        ZipArchiveEntry entry = zip.CreateEntry(Path.GetFileName(f), CompressionLevel.Optimal);
                        using (Stream s = entry.Open())
                        {
                            byte[] bytes = File.ReadAllBytes(f);
                            s.Write(bytes, 0, bytes.Length);
                        }
                    }
                return mem.ToArray();
            }
        }
    }
}
