// Part of the game server stand-in: the battles - pve/startMain, startSnipe, endMain, endSnipe (story
// and sniper levels of Json/pve_config) and dailyfight/getInfo, startGame, endGame (the gold, survival
// and boss challenges of dailyfight_config). A start pays the level's energy (the first battle none)
// and gives a key; the end must bring that key back once. A won level moves the progress on as the
// game does (Guider.EndFight) and pays its rewards; the ends answer the goods given and taken (props
// used) as the top-level consumlist the game adds up (GoodsItemUtils.AddSvrDrop) and shows (GameFinsh).
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
    public static class Battle
    {
        static readonly Random Dice = new Random();

        // ---- story and sniper levels ----

        /// <summary>The chapter's levels of the mode ("main" or "snipe"), or null.</summary>
        static JsonData Levels(Request r, int chapter, string mode)
        {
            JsonData chapters = r.Server.Tables.Chapters;
            if (chapters == null || chapter < 1 || chapter > chapters.Count) return null;
            return Json.Has(chapters[chapter - 1], mode) ? chapters[chapter - 1][mode] : null;
        }

        /// <summary>The place (from 0) of the level number in the chapter's list, -1 when it has none.</summary>
        static int IndexOf(JsonData levels, int level)
        {
            for (int i = 0; levels != null && i < levels.Count; i++)
                if (Json.Int(levels[i], "level") == level) return i;
            return -1;
        }

        static List<int> Progress(Account a, string mode)
        {
            return mode == "main" ? a.MainPve : a.SnipePve;
        }

        /// <summary>A level is open when every level before it is cleared: earlier chapters in full, this one up to it.</summary>
        static bool IsOpen(Request r, Account a, string mode, int chapter, int index)
        {
            List<int> done = Progress(a, mode);
            for (int c = 1; c < chapter; c++)
            {
                JsonData before = Levels(r, c, mode);
                if (c - 1 >= done.Count || before == null || done[c - 1] < before.Count) return false;
            }
            return chapter - 1 < done.Count && index <= done[chapter - 1];
        }

        static JsonData Key(Account a, string mode, int chapter, int level)
        {
            a.BattleKey = Accounts.Token(8);
            a.BattleMode = mode;
            a.BattleChapter = chapter;
            a.BattleLevel = level;
            JsonData body = Json.Obj();
            body["key"] = a.BattleKey;
            return body;
        }

        /// <summary>startMain/startSnipe {chapter, level}: an open level, paid with its energy ("egy") but for the first battle.</summary>
        static Reply Start(Request r, string mode)
        {
            Account a = r.Account;
            int chapter = r.Int("chapter"), level = r.Int("level");
            JsonData levels = Levels(r, chapter, mode);
            int index = IndexOf(levels, level);
            if (index < 0) return Reply.Error(ErrorCodes.NoSuchLevel, mode + " " + chapter + "-" + level);
            if (!IsOpen(r, a, mode, chapter, index)) return Reply.Error(ErrorCodes.LevelLocked, mode + " " + chapter + "-" + level);
            // The first battle, which InitData starts for an account with nothing cleared, takes no energy in the game.
            bool first = mode == "main" && chapter == 1 && index == 0 && a.MainPve.TrueForAll(n => n == 0);
            if (!first && !a.SpendEnergy(Json.Int(levels[index], "egy"), r.UnixNow, r.Server.Tables.Energy))
                return Reply.Error(ErrorCodes.EnergyShort, "egy " + a.Egy);
            return Reply.Ok(Key(a, mode, chapter, level));
        }

        [Handler("pve", "startMain")]
        static Reply StartMain(Request r) { return Start(r, "main"); }

        [Handler("pve", "startSnipe")]
        static Reply StartSnipe(Request r) { return Start(r, "snipe"); }

        /// <summary>The open battle the end belongs to; false (and the error) when the key or the battle differ.</summary>
        static Reply CheckKey(Request r, string mode, int chapter, int level)
        {
            Account a = r.Account;
            if (a.BattleKey == null || r.Str("key") != a.BattleKey || a.BattleMode != mode || a.BattleChapter != chapter || a.BattleLevel != level)
                return Reply.Error(ErrorCodes.BattleKeyWrong, mode + " key " + r.Str("key"));
            a.BattleKey = null;
            return null;
        }

        /// <summary>cli_csm {"101": -n, ...}: the props used up, taken from the record (as far as it has them) and listed.</summary>
        static void TakeUsedProps(Request r, Account a, JsonData list)
        {
            string text = r.Str("cli_csm");
            if (string.IsNullOrEmpty(text)) return;
            JsonData used;
            try { used = JsonMapper.ToObject(text); }
            catch (Exception) { return; }
            if (!used.IsObject) return;
            foreach (string id in used.Keys)
            {
                int gid, n = -Json.Int(used, id);
                if (n <= 0 || !int.TryParse(id, out gid)) continue;
                int taken = Math.Min(n, Equipment.PropCount(a, gid));
                if (taken <= 0) continue;
                Tasks.Give(r, list, id, -taken);
            }
        }

        /// <summary>How many enemies the level sends (the mlist entries of all its waves).</summary>
        static int Enemies(JsonData level)
        {
            int n = 0;
            foreach (JsonData point in level["spoint"])
                foreach (JsonData wave in point["wave"])
                    foreach (JsonData zsp in wave["zsp"])
                        n += zsp["mlist"].Count;
            return n;
        }

        static Reply End(Request r, string mode)
        {
            Account a = r.Account;
            int chapter = r.Int("chapter"), level = r.Int("level");
            JsonData levels = Levels(r, chapter, mode);
            int index = IndexOf(levels, level);
            if (index < 0) return Reply.Error(ErrorCodes.NoSuchLevel, mode + " " + chapter + "-" + level);
            Reply refused = CheckKey(r, mode, chapter, level);
            if (refused != null) return refused;
            JsonData cfg = levels[index];
            bool win = r.Int("win") == 1;
            int kills = Math.Max(0, Math.Min(r.Int("kill"), Enemies(cfg)));
            int heads = Math.Max(0, Math.Min(r.Int("headshot"), kills));
            a.Kills += kills;
            a.Headshots += heads;
            JsonData list = Json.Arr();
            if (win)
            {
                a.BattlesWon++;
                if (mode == "main") a.MainLevelsCleared++; else a.SnipeLevelsCleared++;
                if (r.Int("protect") == 1) a.HostagesSaved++;
                if (mode == "main" && r.Int("allblood") == 1) a.NoDamageWins++;
                List<int> done = Progress(a, mode);
                if (done[chapter - 1] == index)
                {
                    done[chapter - 1]++;
                    // a main chapter cleared to its end opens the next one (the game's AddStage)
                    if (mode == "main" && chapter - 1 == a.MainStage && index == levels.Count - 1 && chapter < r.Server.Tables.ChapterCount) a.MainStage++;
                }
                int coins = kills * Json.Int(cfg, "kcoins") + heads * Json.Int(cfg, "hcoins");
                foreach (JsonData reward in cfg["reward"])
                    if (Json.Str(reward, "item") == "coins") coins += Json.Int(reward, "count");
                Tasks.Give(r, list, "coins", coins);
                foreach (JsonData reward in cfg["random"])
                    if (reward.IsObject && Dice.Next(100) < Json.Int(reward, "pro")) Tasks.Give(r, list, Json.Str(reward, "id"), Json.Int(reward, "num"));
                foreach (JsonData reward in cfg["reward"])
                    if (Json.Str(reward, "item") != "coins") Tasks.Give(r, list, Json.Str(reward, "item"), Json.Int(reward, "count"));
            }
            else a.BattlesLost++;
            TakeUsedProps(r, a, list);
            int gunType = r.Server.Tables.Weapon(r.Int("gunid"))?.type ?? 0;
            return Drops(r, a, list, kills, heads, win && r.Int("protect") == 1, win && mode == "main" && r.Int("allblood") == 1, win ? gunType : 0);
        }

        /// <summary>
        /// The reply with its goods, after the tasks have counted the battle as the game does
        /// (Guider.SettleAchieve): hostage saved (type 1), headshots (2), kills (3), no damage (4), a win
        /// with a handgun, machine gun or special gun (5, 6, 7), and the story points (8).
        /// </summary>
        static Reply Drops(Request r, Account a, JsonData list, int kills, int heads, bool saved, bool flawless, int gunType)
        {
            a.SettleTasks(r.UnixNow, r.Server.Tables);
            if (saved) a.AddTaskProgress(1, 1);
            a.AddTaskProgress(2, heads);
            a.AddTaskProgress(3, kills);
            if (flawless) a.AddTaskProgress(4, 1);
            int[] gunTasks = { 2, 5, 3, 6, 5, 7 };
            for (int i = 0; i < gunTasks.Length; i += 2)
                if (gunType == gunTasks[i]) a.AddTaskProgress(gunTasks[i + 1], 1);
            a.AddTaskProgress(Account.StoryTask, 0);
            Reply reply = Reply.Ok();
            reply.Consumlist = list;
            reply.Achieve = a.AchieveJson();
            return reply;
        }

        /// <summary>endMain/endSnipe {chapter, level, kill, headshot, protect, allblood, gunid, args, win, key, cli_csm}.</summary>
        [Handler("pve", "endMain")]
        static Reply EndMain(Request r) { return End(r, "main"); }

        [Handler("pve", "endSnipe")]
        static Reply EndSnipe(Request r) { return End(r, "snipe"); }

        // ---- challenges ----

        static JsonData Challenges(Request r, string type)
        {
            JsonData cfg = r.Server.Tables.Raw("dailyfight_config");
            return cfg != null && Json.Has(cfg, type) ? cfg[type] : null;
        }

        static JsonData Stage(JsonData stages, int id)
        {
            for (int i = 0; stages != null && i < stages.Count; i++)
                if (Json.Int(stages[i], "ID") == id) return stages[i];
            return null;
        }

        static bool Today(Request r, int unix)
        {
            return unix > 0 && DateTimeOffset.FromUnixTimeSeconds(unix).LocalDateTime.Date == r.Now.Date;
        }

        /// <summary>The stage's attempts, with the count of used ones started afresh on a new day.</summary>
        static ChallengeTries Tries(Request r, Account a, string type, int id)
        {
            Dictionary<string, ChallengeTries> all = type == "boss" ? a.BossTries : a.SurviveTries;
            ChallengeTries t;
            if (!all.TryGetValue(id.ToString(), out t)) all[id.ToString()] = t = new ChallengeTries();
            if (!Today(r, t.t)) t.used = 0;
            return t;
        }

        /// <summary>getInfo: body.survive and body.boss, {ID: {used, buytime, t, leftTime}} for every stage.</summary>
        [Handler("dailyfight", "getInfo")]
        static Reply GetInfo(Request r)
        {
            JsonData body = Json.Obj();
            foreach (string type in new[] { "survive", "boss" })
            {
                JsonData map = Json.Obj();
                JsonData stages = Challenges(r, type);
                for (int i = 0; stages != null && i < stages.Count; i++)
                {
                    int id = Json.Int(stages[i], "ID");
                    ChallengeTries t = Tries(r, r.Account, type, id);
                    JsonData o = Json.Obj();
                    o["used"] = t.used;
                    o["buytime"] = t.buytime;
                    o["t"] = t.t;
                    o["leftTime"] = Json.Int(stages[i], "freetime") + t.buytime - t.used;
                    map[id.ToString()] = o;
                }
                body[type] = map;
            }
            JsonData daily = Json.Obj();
            daily["t"] = r.Account.DailyFightTime;
            body["daily"] = daily;
            return Reply.Ok(body);
        }

        /// <summary>
        /// startGame {type, ID}: daily once a day, on the day's map (body.mapID); survive and boss on an
        /// unlocked stage (needchapter/needlevel cleared) with an attempt left.
        /// </summary>
        [Handler("dailyfight", "startGame")]
        static Reply StartGame(Request r)
        {
            Account a = r.Account;
            string type = r.Str("type") ?? "daily";
            JsonData stages = Challenges(r, type);
            if (stages == null || stages.Count == 0) return Reply.Error(ErrorCodes.NoSuchLevel, "challenge " + type);
            if (type == "daily")
            {
                if (Today(r, a.DailyFightTime)) return Reply.Error(ErrorCodes.ChallengeUsed, "daily done today");
                a.DailyFightTime = r.UnixNow;
                int day = (int)(r.Now.Date - new DateTime(1970, 1, 1)).TotalDays;
                int map = Json.Int(stages[day % stages.Count], "mapID");
                JsonData daily = Key(a, type, 0, map);
                daily["mapID"] = map;
                return Reply.Ok(daily);
            }
            int id = r.Int("ID");
            JsonData stage = Stage(stages, id);
            if (stage == null) return Reply.Error(ErrorCodes.NoSuchLevel, type + " " + id);
            int needChapter = Json.Int(stage, "needchapter"), needLevel = Json.Int(stage, "needlevel");
            if (needChapter < 1 || needChapter > a.MainPve.Count || a.MainPve[needChapter - 1] < needLevel)
                return Reply.Error(ErrorCodes.LevelLocked, type + " " + id);
            ChallengeTries tries = Tries(r, a, type, id);
            if (Json.Int(stage, "freetime") + tries.buytime - tries.used <= 0) return Reply.Error(ErrorCodes.ChallengeUsed, type + " " + id);
            tries.used++;
            tries.t = r.UnixNow;
            JsonData body = Key(a, type, 0, id);
            body["mapID"] = Json.Int(stage, "mapID");
            return Reply.Ok(body);
        }

        /// <summary>endGame {type, ID, kill, args, win, key, cli_csm}: a win pays coins per kill up to topcoins.</summary>
        [Handler("dailyfight", "endGame")]
        static Reply EndGame(Request r)
        {
            Account a = r.Account;
            string type = r.Str("type") ?? "daily";
            int id = type == "daily" ? a.BattleLevel : r.Int("ID");
            Reply refused = CheckKey(r, type, 0, id);
            if (refused != null) return refused;
            JsonData stages = Challenges(r, type);
            JsonData stage = null;
            for (int i = 0; stages != null && i < stages.Count; i++)
                if (Json.Int(stages[i], type == "daily" ? "mapID" : "ID") == id) stage = stages[i];
            int kills = Math.Max(0, r.Int("kill"));
            a.Kills += kills;
            JsonData list = Json.Arr();
            if (r.Int("win") == 1 && stage != null)
            {
                a.BattlesWon++;
                if (type == "daily") a.DailyChallengesWon++;
                else if (type == "survive") a.SurviveChallengesWon++;
                else a.BossChallengesWon++;
                Tasks.Give(r, list, "coins", Math.Min(kills * Json.Int(stage, "coins"), Json.Int(stage, "topcoins")));
            }
            else a.BattlesLost++;
            TakeUsedProps(r, a, list);
            return Drops(r, a, list, kills, 0, false, false, 0);
        }
    }
}
