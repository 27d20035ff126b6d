// Part of the game server stand-in: the tasks area - achieve/getInfo (the progress of each daily task
// and achievement, the day's round and its time), achieve/getReward (a finished, unclaimed task's reward
// from achieve_config), dayreward/getReward (once a day, the next day's reward of dayreward_config) and
// dayreward/getEgy (the daily free energy, once a day). The record's part is in AccountTasks.cs.
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
    public static class Tasks
    {
        /// <summary>The daily free energy (AwardLogic's energy panel).</summary>
        public const int DailyEnergy = 30;

        /// <summary>getInfo: {t, round, doneTaskInfo, doneAchieveInfo} as Achieve.HandleData reads them.</summary>
        [Handler("achieve", "getInfo")]
        static Reply GetInfo(Request r)
        {
            Account a = r.Account;
            a.SettleTasks(r.UnixNow, r.Server.Tables);
            JsonData lists = a.AchieveJson();
            JsonData body = Json.Obj();
            body["t"] = a.TaskTime;
            body["round"] = a.TaskRound;
            body["doneTaskInfo"] = lists["daily"];
            body["doneAchieveInfo"] = lists["achieve"];
            return Reply.Ok(body);
        }

        /// <summary>
        /// getReward {type (1 daily task, 2 achievement), id}: a finished, unclaimed task's reward (a
        /// daily task after the day's first round: its round_reward). Claiming the round's last daily
        /// task starts the count down to the next round. body.id, consum and consumlist say what was given.
        /// </summary>
        [Handler("achieve", "getReward")]
        static Reply GetReward(Request r)
        {
            Account a = r.Account;
            a.SettleTasks(r.UnixNow, r.Server.Tables);
            if (a.TaskTable == null) return Reply.Error(ErrorCodes.Failed, "no achieve_config");
            bool daily = r.Int("type") == 1;
            int id = r.Int("id");
            AllTask.AchieveInfo task = (daily ? a.TaskTable.daily : a.TaskTable.achieve).Find(x => x.id == id);
            TaskInfo e = (daily ? a.DoneTaskInfo : a.DoneAchieveInfo).Find(x => x.id == id);
            if ((object)task == null || e == null) return Reply.Error(ErrorCodes.NoSuchTask, "type " + r.Int("type") + " id " + id);
            if (e.got) return Reply.Error(ErrorCodes.TaskClaimed, "id " + id);
            if (e.num < task.num) return Reply.Error(ErrorCodes.TaskUnfinished, e.num + "/" + task.num);
            e.got = true;
            var reply = Reply.Ok();
            foreach (AllTask.AchieveInfo.Reward w in daily && a.TaskRound > 1 ? task.round_reward : task.reward) Grant(r, reply, w.item, w.count);
            if (daily && a.DoneTaskInfo.TrueForAll(x => x.got)) a.TaskRound++;
            reply.Body["id"] = id;
            reply.Achieve = a.AchieveJson();
            return reply;
        }

        /// <summary>dayreward/getReward: the reward of the day after the days claimed, once a day (11300 the second time).</summary>
        [Handler("dayreward", "getReward")]
        static Reply GetDayReward(Request r)
        {
            Account a = r.Account;
            a.SettleTasks(r.UnixNow, r.Server.Tables);
            if (a.DailyRewardTime != 0 && Account.LocalDay(a.DailyRewardTime) == Account.LocalDay(r.UnixNow))
                return Reply.Error(ErrorCodes.DayRewardTaken, "nowadays " + a.DailyRewardDays);
            List<AwardBean> days = r.Server.Tables.DayRewards;
            if (days == null || a.DailyRewardDays >= days.Count) return Reply.Error(ErrorCodes.Failed, "no dayreward_config row " + a.DailyRewardDays);
            var reply = Reply.Ok();
            foreach (AwardBean.AwardInfo w in days[a.DailyRewardDays].reward) Grant(r, reply, w.item, w.num);
            a.DailyRewardTime = r.UnixNow;
            a.DailyRewardDays++;
            reply.Body["t"] = a.DailyRewardTime;
            reply.Body["nowadays"] = a.DailyRewardDays;
            return reply;
        }

        /// <summary>dayreward/getEgy: DailyEnergy more energy, once a day (11300 the second time); consum.egy.</summary>
        [Handler("dayreward", "getEgy")]
        static Reply GetEgy(Request r)
        {
            Account a = r.Account;
            a.SettleTasks(r.UnixNow, r.Server.Tables);
            if (a.CanGetEgy == 0) return Reply.Error(ErrorCodes.DayRewardTaken, "energy claimed today");
            var reply = Reply.Ok();
            Grant(r, reply, "egy", DailyEnergy);
            a.EgyGiftTime = r.UnixNow;
            a.CanGetEgy = 0;
            reply.Body["egy"] = a.Egy;
            return reply;
        }

        /// <summary>Gives count of item (energy or as Give) and adds it to the reply's consum and consumlist.</summary>
        static void Grant(Request r, Reply reply, string item, int count)
        {
            if (reply.Consum == null) reply.Consum = Json.Obj();
            if (reply.Consumlist == null) reply.Consumlist = Json.Arr();
            reply.Consum[item] = Json.Int(reply.Consum, item) + count;
            if (item == "egy")
            {
                r.Account.SettleEnergy(r.UnixNow, r.Server.Tables.Energy);
                r.Account.Egy += count;
                reply.Consumlist.Add(Drop(item, count, -1));
            }
            else Give(r, reply.Consumlist, item, count);
        }

        /// <summary>
        /// Gives count of item as the game adds a server drop (GoodsItemUtils.AddGoodItem) and lists it:
        /// coins, cash, or a goods id of client_items by its type (a gun once, each piece of gear with
        /// its number, props and fragments by count; a negative count takes them). Nothing for a count of 0.
        /// </summary>
        internal static void Give(Request r, JsonData list, string item, int count)
        {
            if (count == 0) return;
            Account a = r.Account;
            if (item == "coins") a.Coins += count;
            else if (item == "cash") a.Cash += count;
            else
            {
                int id = int.Parse(item);
                List<GoodsItem> goods = r.Server.Tables.Goods;
                GoodsItem g = goods == null ? null : goods.Find(x => x.id == id);
                if (g != null && g.type == (int)GOODS_TYPE.EQUIP)
                {
                    for (int i = 0; i < count; i++) list.Add(Drop(item, 1, a.AddEquip(id).no));
                    return;
                }
                if (g != null && g.type == (int)GOODS_TYPE.GUN)
                {
                    if (a.FindGun(id) == null) a.Guns.Add(new Gun { id = id });
                }
                else Equipment.AddProp(a, id, count);
            }
            list.Add(Drop(item, count, -1));
        }

        static JsonData Drop(string id, int count, int no)
        {
            JsonData o = Json.Obj();
            o["id"] = id;
            o["count"] = count;
            if (no >= 0) o["no"] = no;
            return o;
        }
    }
}
