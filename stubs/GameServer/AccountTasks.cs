// Part of the game server stand-in: the tasks' part of a player's record - the progress of each daily
// task and achievement of achieve_config (doneTaskInfo, doneAchieveInfo), the day's rounds of daily
// tasks, the days of login rewards claimed and the daily free energy - and the rules that move them on.
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
    public sealed partial class Account
    {
        /// <summary>Round k of the day's daily tasks opens at TaskTime + 4 h * (k - 1) (Achieve.ShowTime counts down to it).</summary>
        public const int TaskRoundSeconds = 4 * 60 * 60;
        /// <summary>The achieve_config type whose tasks are a story point cleared (chapter stage, point level).</summary>
        public const int StoryTask = 8;

        /// <summary>achieve t: when the day's first round of daily tasks opened (unix seconds, 0 = never).</summary>
        public int TaskTime;
        /// <summary>achieve round: 1 each new day, one more each time every daily task of the round is claimed.</summary>
        public int TaskRound = 1;
        /// <summary>When the daily free energy was last claimed (unix seconds, 0 = never).</summary>
        public int EgyGiftTime;
        /// <summary>The achieve_config the entries were last matched to (each task's type, target, chapter and point).</summary>
        public AllTask TaskTable;

        /// <summary>When round TaskRound opens.</summary>
        public int TaskRoundOpens { get { return TaskTime + TaskRoundSeconds * (TaskRound - 1); } }

        /// <summary>The local date of a unix time as yyyymmdd, the game's way of telling days apart.</summary>
        public static int LocalDay(int unix)
        {
            DateTime d = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(unix).ToLocalTime();
            return d.Year * 10000 + d.Month * 100 + d.Day;
        }

        /// <summary>
        /// Brings the area up to now: on a new day the daily tasks start again at round 1 and a finished
        /// login-reward cycle starts over; once the next round opens, a round whose tasks are all claimed
        /// is replaced by fresh tasks; can_get_egy follows the last energy claim. The entries follow
        /// achieve_config's order (the game finds a task's entry at index id - 1).
        /// </summary>
        public void SettleTasks(int now, Tables tables)
        {
            AllTask cfg = tables.Tasks;
            if (cfg == null || cfg.daily == null || cfg.achieve == null) return;
            TaskTable = cfg;
            if (TaskTime == 0 || LocalDay(TaskTime) != LocalDay(now))
            {
                TaskTime = now;
                TaskRound = 1;
                DoneTaskInfo.Clear();
            }
            else if (now >= TaskRoundOpens && DoneTaskInfo.Count > 0 && DoneTaskInfo.TrueForAll(x => x.got)) DoneTaskInfo.Clear();
            DoneTaskInfo = MatchTasks(cfg.daily, DoneTaskInfo);
            DoneAchieveInfo = MatchTasks(cfg.achieve, DoneAchieveInfo);
            AddTaskProgress(StoryTask, 0);
            CanGetEgy = EgyGiftTime != 0 && LocalDay(EgyGiftTime) == LocalDay(now) ? 0 : 1;
            List<AwardBean> days = tables.DayRewards;
            if (days != null && DailyRewardDays >= days.Count && LocalDay(DailyRewardTime) != LocalDay(now)) DailyRewardDays = 0;
        }

        static List<TaskInfo> MatchTasks(List<AllTask.AchieveInfo> cfg, List<TaskInfo> entries)
        {
            var list = new List<TaskInfo>();
            foreach (AllTask.AchieveInfo c in cfg)
            {
                TaskInfo e = entries.Find(x => x.id == c.id) ?? new TaskInfo { id = c.id };
                e.cfg_num = c.num;
                list.Add(e);
            }
            return list;
        }

        /// <summary>
        /// Moves every unclaimed daily task and achievement of that type on by count, up to its target.
        /// A story task (type 8) is done when its chapter's point is cleared in the record, whatever the count.
        /// </summary>
        public void AddTaskProgress(int type, int count)
        {
            if (TaskTable == null) return;
            AddTaskProgress(TaskTable.daily, DoneTaskInfo, type, count);
            AddTaskProgress(TaskTable.achieve, DoneAchieveInfo, type, count);
        }

        void AddTaskProgress(List<AllTask.AchieveInfo> cfg, List<TaskInfo> entries, int type, int count)
        {
            foreach (AllTask.AchieveInfo c in cfg)
            {
                TaskInfo e = entries.Find(x => x.id == c.id);
                if (c.type != type || e == null || e.got) continue;
                e.num = type == StoryTask ? (StoryCleared(c.stage, c.level) ? c.num : 0) : Math.Min(c.num, e.num + Math.Max(0, count));
            }
        }

        /// <summary>Is point level of chapter stage (both from 1) cleared?</summary>
        bool StoryCleared(int stage, int level)
        {
            return stage >= 1 && (stage - 1 < MainStage || (stage - 1 < MainPve.Count && MainPve[stage - 1] >= level));
        }

        /// <summary>The top-level "achieve" {daily, achieve} that HttpHelper reads from any reply for the task red point.</summary>
        public JsonData AchieveJson()
        {
            JsonData o = Json.Obj();
            o["daily"] = Tasks(DoneTaskInfo);
            o["achieve"] = Tasks(DoneAchieveInfo);
            return o;
        }
    }
}
