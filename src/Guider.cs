/*
 * Holds the static state of the current battle (screen mode, battle type, chosen stage, opponent
 * data and progress flags) and settles its outcome into playerdata. Callers set these fields
 * before a fight. EndFight then applies stage progress according to BattleType, credits the server
 * drops and calls ResetData. SettleProps writes leftover prop counts back into the same
 * playerdata, and SettleAchieve adds to the task and achievement counters. Every achievement
 * update goes through UpdateAchieveDataType, once for the daily task list and once for the
 * achievement list.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class Guider
{
    public const int GAME_MAIN = 0;
    public const int GAME_STAGE_CHOOSE = 2;
    public const int GAME_PVP = 4;
    public const int GAME_SNIPER = 13;
    public static bool ShowDailyFavor;
    public static PlayerData playerdata;
    public static bool isNewUser;
    public static float hp;
    public static float def;
    public static float atk;
    public static int game;
    public static Dictionary<int,int> props;
    public static int goldRewarded;
    public static bool AddRound;
    public static bool AddStage;
    public static int chooseStage;
    /// <summary>
    /// Starts as NONE and only EndFight changes it; on the normal path a NONE result leaves the
    /// previous value in place.
    /// </summary>
    public static Result missionResult = Result.NONE;
    public static BattleType Type;
    public static int round;
    public static int point;
    public static float flood;
    public static int WeaponId;
    public static string BattleKey;
    public static string OppUid;
    public static string oppName;
    public static int oppRank;
    public static string opppwd;

    public static List<GunConfig> GunList;

    public enum BattleType
    {
        MAIN,
        SUPPORT,
        NEWUSER,
        CHALLENGE,
        SNIPER,
        CHALLENGE_GOLD,
        CHALLENGE_SURVIAL,
        CHALLENGE_BOSS,
        PVP,
        /// <summary>
        /// NORMAL has the same value as MAIN (0), so a switch on Type handles it under the MAIN
        /// case.
        /// </summary>
        NORMAL = MAIN
    }
    public static class GameMode
    {
        /// <summary>
        /// The MAIN game mode is the stage-choose value 2, not GAME_MAIN (0).
        /// </summary>
        public const int MAIN = GAME_STAGE_CHOOSE;
        public const int SNIPER = GAME_SNIPER;
    }
    public enum MethodType
    {
        daily,
        survive,
        boss
    }
    public enum Result
    {
        COMPLETE,
        FAILED,
        NONE
    }
    /// <summary>
    /// Drops are credited and ResetData runs for every result, including FAILED and NONE, and they
    /// run last, after any progress counters have changed.
    /// </summary>
    public static void EndFight(Result result, JsonData dropData)
    {
        int last2game = game;
        // A first-time player's fight always returns to the stage-choose screen and clears
        // isNewUser, so every later fight takes the normal branch.
        if (isNewUser)
        {
            isNewUser = false;
            game = GAME_STAGE_CHOOSE;
            missionResult = result;
            if (result == Result.COMPLETE)
            {
                // Stage 0 is raised only from 0 to 1, so winning the first fight again never
                // raises it further.
                if (playerdata.mainPve[0] == 0)
                {
                    playerdata.mainPve[0]++;
                }

                playerdata.UpdateFbMaxInfo();
            }
        }
        else
        {
            // On the normal path, game keeps the value it had when the fight ended.
            game = last2game;
            if (result == Result.FAILED)
            {
                missionResult = Result.FAILED;
            }
            else if (result == Result.COMPLETE)
            {
                missionResult = Result.COMPLETE;
                // NEWUSER, CHALLENGE_GOLD, CHALLENGE_SURVIAL, CHALLENGE_BOSS and PVP have no case
                // here, so they record COMPLETE without changing any progress counter; CHALLENGE
                // is listed but does the same.
                switch (Type)
                {
                    case BattleType.MAIN:
                        if (AddRound)
                        {
                            // AddRound and AddStage are independent, so a win can advance the
                            // round of chooseStage, the overall mainStage, both or neither. Both
                            // counters change before UpdateFbMaxInfo and CheckStage run, so those
                            // two calls see the new values.
                            playerdata.mainPve[chooseStage]++;
                        }

                        if (AddStage)
                        {
                            playerdata.mainStage++;
                        }

                        playerdata.UpdateFbMaxInfo();
                        GuiderManager.instance.CheckStage();
                        break;

                    case BattleType.SUPPORT:
                        // Support stages advance on every win, without checking AddRound.
                        playerdata.supportPve[chooseStage]++;
                        break;

                    case BattleType.CHALLENGE:
                        break;

                    case BattleType.SNIPER:
                        if (AddRound)
                        {
                            playerdata.snipePve[chooseStage]++;
                        }
                        
                        break;
                }
            }
        }

        AddDropGoods(dropData);

        ResetData();
    }

    private static void AddDropGoods(JsonData dropData)
    {
        GoodsItemUtils.AddSvrDrop(dropData, false);
    }

    /// <summary>
    /// Takes one off leftProps for the trial prop id when GunTrialManager.PropInUse is set and the
    /// level did not report using that prop. Ids 101 to 104 map to the m_UseBlood, m_UseGrenade,
    /// m_UseAdrenalin and m_UseClip flags, and any other id counts as unused. In that case the id
    /// must already be a key of leftProps, because the decrement goes through the indexer. Example:
    /// id 102 with m_UseGrenade false and PropInUse true turns leftProps[102] = 3 into 2.
    /// </summary>
    private static void GetRealNum(Dictionary<int, int> leftProps, int id)
    {
        bool inSceneUse = false;
        switch (id)
        {
            case 101:
                inSceneUse = SmallLevelControl.Instance.m_UseBlood;
        break;
            case 102:
                inSceneUse = SmallLevelControl.Instance.m_UseGrenade;
        break;
            case 103:
                inSceneUse = SmallLevelControl.Instance.m_UseAdrenalin;
        break;
            case 104:
                inSceneUse = SmallLevelControl.Instance.m_UseClip;
        break;
        }

        if (!inSceneUse && GunTrialManager.PropInUse)
            leftProps[id]--;
    }
    /// <summary>
    /// Copies the counts into playerdata.props after the trial adjustment. An id in leftProps that
    /// matches no existing prop is ignored, not added.
    /// </summary>
    public static void SettleProps(Dictionary<int, int> leftProps)
    {
        List<int> battleProps = playerdata.battleProps;
        int trialId = GunTrialManager.id;
        GetRealNum(leftProps, trialId);
        foreach (int id in leftProps.Keys)
        {
            int count = leftProps[id];
            foreach (PlayerData.Prop p in playerdata.props)
            {
                if (p.id == id)
                {
                    // A zero count removes the prop. The break is required because removing from
                    // the list inside its own foreach would make the next step of the loop throw.
                    // A nonzero count overwrites every matching entry.
                    if (count == 0)
                    {
                        playerdata.props.Remove(p);
                        break;
                    }
                    else
                    {
                        p.count = count;
                    }
                }
            }
        }
    }

    public static void ResetData()
    {
        InitData.instance.UpdatePlayerData();
    }

    public static void UpdateType1()
    {
			//save
        UpdateAchieveDataType(1,1,InitData.instance.alltask.daily,playerdata.doneTaskInfo);
        UpdateAchieveDataType(1,1,InitData.instance.alltask.achieve,playerdata.doneAchieveInfo);
    }

    /// <summary>
    /// Adds count to the num of each player record whose id matches a task entry of the given type.
    /// Example: with type 2 and count 3, a task entry with id 7 and a player record with id 7
    /// raises that record's num by 3. A task with no player record is skipped, not created.
    /// </summary>
    public static void UpdateAchieveDataType(int type,int count,List<AllTask.AchieveInfo> taskdata, List<PlayerData.TaskInfo> pinfo)
    {
        foreach (AllTask.AchieveInfo info in taskdata)
            {
                if (info.type == type)
                {
                    foreach (PlayerData.TaskInfo pinfo2 in pinfo)
                    {
                        if (pinfo2.id == info.id)
                        {
                            pinfo2.num += count;
                        }
                    }
                }
            }
    }
    public static void UpdateType2(int count)
    {
	  //shoot head
        UpdateAchieveDataType(2,count,InitData.instance.alltask.daily,playerdata.doneTaskInfo);
        UpdateAchieveDataType(2,count,InitData.instance.alltask.achieve,playerdata.doneAchieveInfo);
    }
    public static void UpdateType3(int count)
    {
        UpdateAchieveDataType(3,count,InitData.instance.alltask.daily,playerdata.doneTaskInfo);
        UpdateAchieveDataType(3,count,InitData.instance.alltask.achieve,playerdata.doneAchieveInfo);
    }
    public static void UpdateType4()
    {
        UpdateAchieveDataType(4,1,InitData.instance.alltask.daily,playerdata.doneTaskInfo);
        UpdateAchieveDataType(4,1,InitData.instance.alltask.achieve,playerdata.doneAchieveInfo);
    }
    public static void UpdateType5()
    {
        UpdateAchieveDataType(5,1,InitData.instance.alltask.daily,playerdata.doneTaskInfo);
        UpdateAchieveDataType(5,1,InitData.instance.alltask.achieve,playerdata.doneAchieveInfo);
    }
    public static void UpdateType6()
    {
        UpdateAchieveDataType(6,1,InitData.instance.alltask.daily,playerdata.doneTaskInfo);
        UpdateAchieveDataType(6,1,InitData.instance.alltask.achieve,playerdata.doneAchieveInfo);
    }
    public static void UpdateType7()
    {
        UpdateAchieveDataType(7,1,InitData.instance.alltask.daily,playerdata.doneTaskInfo);
        UpdateAchieveDataType(7,1,InitData.instance.alltask.achieve,playerdata.doneAchieveInfo);
    }
    /// <summary>
    /// The type 2 and type 3 counters update on every call and add zero when nothing was hit; type
    /// 1 updates only when saveSuc is true, and type 4 only when fullflood is true.
    /// </summary>
    public static void SettleAchieve(bool saveSuc, int shootHead, int killzombie, bool fullflood, int gunid)
    {
        if (saveSuc)
        {
            UpdateType1();
        }


        UpdateType2(shootHead);
        UpdateType3(killzombie);

        if (fullflood)
        {
            UpdateType4();
        }

        // A gunid of -1 means no gun is counted. Gun types 2, 3 and 5 feed task types 5, 6 and 7,
        // and any other gun type adds nothing.
        if (gunid != -1)
        {
            int type = GetGunType(gunid);
            switch (type)
            {
                case 2:
                    UpdateType5();
                    break;
                case 3:
                    UpdateType6();
                    break;
                case 5:
                    UpdateType7();
                    break;
            }
        }
    }

    public static int GetGunType(int id)
    {
        WeaponConfig.Weapon gun = WeaponUtils.Id2Weapon(id);
        return gun.type;
    }
}
