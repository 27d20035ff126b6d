/*
 * Holds the config containers for a level and the LevelManager singleton that builds them.
 * LoadBattleScene assembles a LevelConfig from the static Guider state and GameDataGetTool, stores
 * it, and loads the scene for the battle type. LoadLevel later adds the preset points and hands
 * the stored config to SmallLevelControl, so LoadBattleScene must run first. LevelResult settles
 * achievements and ends the fight through Guider.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Points come from tagged objects in the loaded scene; see GetDailyChargeLevelConfig.
/// </summary>
public class DailyChargeLevelConfig
{
    public Vector3 playerSpawnPoint;
    public Transform playerLookAtPoint;
    public Vector3 zombieSpawnPoint1;
    public Vector3 zombieSpawnPoint2;
    public Transform zombieTargetPoint;
    public DailyFightConfig dailyConfig;

    public Dictionary<int, GunConfig> gunDic;
    public Dictionary<int, EnemyConfig> enemyDic;

    public int equipGunId;

}

/// <summary>
/// 关卡配置
/// </summary>
[Serializable]
public class LevelConfig
{
    public float heroLife;
    public int selectGunNumber;    

    public PlayTypeCofig playConfig;
    public PreSetPointConfig preSetPointConfig;

    public Dictionary<int, GunConfig> gunDic;
    public Dictionary<int, EnemyConfig> enemyDic;
    public Dictionary<int, PropConfig> propDic;
    public Dictionary<int, int> havePropDic;
    public Dictionary<int, HostageConfig> hostageDic;
}

//-----------------------------------ZombieBodyDie==========================
public class ZombieBodyDie
{
    public Dictionary<int, int> idCount = new Dictionary<int, int>();
}

//-----------------------------------ZombieHeadDie==========================
public class ZombieHeadDie
{
    public Dictionary<int, int> idCount = new Dictionary<int, int>();
}




public class LevelManager
{

    private LevelConfig currentLevleConfig = null;
    private DailyChargeLevelConfig dailyChargeConfig = null;

    private static LevelManager _instance = null;
    private static readonly object SynObject = new object();

    public bool levelMissionIsSuccess = false;
  

    /// <summary>
    /// Created lazily on first access under a lock; all later calls return the same object.
    /// </summary>
    public static LevelManager Instance
    {
        get
        {
            lock (SynObject)
            {
                return _instance ?? (_instance = new LevelManager());
            }
        }
    }

    /// <summary>
    /// 获取关卡配置
    /// </summary>
    /// <param name="chapter"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    private LevelConfig getLevelConfig(int chapter, int level, Guider.BattleType playType)
    {
        System.Diagnostics.Stopwatch sw1 = new System.Diagnostics.Stopwatch();
        sw1.Start();
        DailyFightConfig dailyConfig = GameDataGetTool.GetOneDayFightConfig();
        // Hero life, weapon and props come from the static Guider fields. The enemy dictionary is
        // the same reference held by InitData, not a copy. preSetPointConfig is left unset until
        // LoadLevel.
        LevelConfig config = new LevelConfig()
        {
            heroLife = getHeroLife(),
            selectGunNumber = getSelectGunIndex(),
            enemyDic = InitData.instance.enemyConfigDic,
            playConfig = GameDataGetTool.GetZombieSpawnConfig(chapter, level, playType),
            gunDic = getGunData(),
            propDic = GameDataGetTool.GetPropConfig(),
            havePropDic = GetHaveProp(),
            hostageDic = GameDataGetTool.GetHostageConfig(),
        };
        sw1.Stop();
        return config;
    }

    public Dictionary<int, int> GetHaveProp()
    {

        // Returns the dictionary GameFinsh builds in GetBattleProps and stores in Guider.props.
        return Guider.props;
    }

    public DailyChargeLevelConfig GetDailyChargeLevelConfig(DailyFightConfig fightConfig)
    {
        // Each point is found by tag, so this only works once a scene containing all five tagged
        // objects is loaded.
        return new DailyChargeLevelConfig()
        {
            dailyConfig = fightConfig,
            playerSpawnPoint = GameObject.FindGameObjectWithTag("Point/PSP").transform.position,
            zombieSpawnPoint1 = GameObject.FindGameObjectWithTag("Point/CZSP1").transform.position,
            zombieSpawnPoint2 = GameObject.FindGameObjectWithTag("Point/CZSP2").transform.position,
            playerLookAtPoint = GameObject.FindGameObjectWithTag("Point/PLAP").transform,
            zombieTargetPoint = GameObject.FindGameObjectWithTag("Point/CZTP").transform,
            equipGunId = getSelectGunIndex(),
            gunDic = getGunData(),
            enemyDic = InitData.instance.enemyConfigDic,
        };
    }

    public DailyChargeLevelConfig GetChallengeLevelConfig(Guider.BattleType battleType)
    {
        List<BossFbConfig> configs;
        // The survival list serves CHALLENGE_SURVIAL; every other type reads the boss list.
        if (battleType == Guider.BattleType.CHALLENGE_SURVIAL)
        {
            configs = InitData.instance.survive_fb_config;
        }
        else
        {
            configs = InitData.instance.boss_fb_config;
        }
        // Guider.point is used directly as a zero-based index into the list.
        BossFbConfig fbConfig = configs[Guider.point];
        DailyFightConfig dailyConfig = ParseToDailyFightConfig(fbConfig);
        DailyChargeLevelConfig config = GetDailyChargeLevelConfig(dailyConfig);
        return config;
    }

    /// <summary>
    /// 解析副本配置为挑战关卡配置
    /// </summary>
    /// <param name="fbConfig"></param>
    /// <returns></returns>
    private DailyFightConfig ParseToDailyFightConfig(BossFbConfig fbConfig)
    {
        DailyFightConfig dailyFightConfig = new DailyFightConfig();
        dailyFightConfig.mapId = fbConfig.mapID;
        dailyFightConfig.changeTime = fbConfig.time;
        dailyFightConfig.awardCoins = fbConfig.coins;
        dailyFightConfig.zombiePoint1Delay = Convert.ToDouble(fbConfig.p1);
        dailyFightConfig.zombiePoint2Delay = Convert.ToDouble(fbConfig.p2);
        dailyFightConfig.zombieCreateDelay = Convert.ToDouble(fbConfig.pin);
        dailyFightConfig.maxAwardCoins = fbConfig.topcoins;

        // Both spawn points get the same per-wave cap.
        dailyFightConfig.point1MaxCreateNumber = fbConfig.wavenum;
        dailyFightConfig.point2MaxCreateNumber = fbConfig.wavenum;
        dailyFightConfig.waveGapTime = fbConfig.wave;

        // The id field is turned into a JSON string and parsed back into JsonData, the form
        // GetZombieList accepts.
        string idListJson = JsonTools.Obj2String(fbConfig.id);
        LitJson.JsonData datas = LitJson.JsonMapper.ToObject(idListJson);
        dailyFightConfig.zombieList = GameDataGetTool.GetZombieList(datas);
        return dailyFightConfig;
    }

    private float getHeroLife()
    {
        return Guider.hp;
    }

    private int getSelectGunIndex()
    {
        return Guider.WeaponId;
    }

	
	// 返回给BattleScene的信息
	private Dictionary<int, GunConfig> getGunData()
	{
        // Any exception is caught and turns into a null result. This includes a repeated gun id,
        // which makes Add throw, and a null GunList.
        try
        {
            Dictionary<int, GunConfig> gundic = new Dictionary<int, GunConfig>();
            for (int i = 0; i < Guider.GunList.Count; i++)
            {
                gundic.Add(Guider.GunList[i].id, Guider.GunList[i]);
            }
            return gundic;
        }
        catch (Exception)
        {
            return null;
        }
	}

    public void LoadBattleScene(int stage, Guider.BattleType tasktype,int level)
    {
        // Converts the zero-based point to the 1-based level used for config lookup: point 23
        // becomes level 24.
        level++;
        string mapName=string.Empty;
        // The config is built and stored for every battle type, including the challenge types,
        // whose scene names don't depend on it.
        currentLevleConfig = getLevelConfig(stage, level, tasktype);
        switch (tasktype)
        {
            case Guider.BattleType.MAIN:
                mapName = "M_Map_" + currentLevleConfig.playConfig.mapId;
                break;
            case Guider.BattleType.SNIPER:
                mapName = "S_Map_" + currentLevleConfig.playConfig.mapId;
                break;
            case Guider.BattleType.CHALLENGE:
                mapName = "Challenge_Map";
                break;
            case Guider.BattleType.CHALLENGE_SURVIAL:
                mapName = "Challenge_Survive";
                break;
            case Guider.BattleType.CHALLENGE_BOSS:
                mapName = "Challenge_Survive";
                break;
            default:
                mapName = "MainMenu3D";
                break;
        }
        // The scene loads through the loading screen scene named LoadScreen.
        DPLoadScreen.Instance.LoadLevelProgressSmooth(mapName, "LoadScreen");
    }


    public void LoadLevel(int chapter,int level, Guider.BattleType playType)
    {
        // Statistics are reset before the level starts. A missing config only logs an error, and
        // no level is started.
        SmallLevelControl.Instance.levelStatisticsData.ResetData();
        if (null != currentLevleConfig)
        {
            currentLevleConfig.preSetPointConfig = GameDataGetTool.getCurrentLevelPresetPoint(level);
            SmallLevelControl.Instance.StartLevle(currentLevleConfig);
        }
        else
        {
            Debug.LogError("关卡配置数据获取错误");
        }
    }

    //--------------------------------------------
    public void LevelResult(bool missionResult, LevelStatisticsData statisticsData)
    {
        // A failed mission maps to FAILED and a successful one to COMPLETE. Achievements are
        // settled before the fight is ended.
        Guider.Result result = Guider.Result.FAILED;
        if (missionResult)
        {
            result = Guider.Result.COMPLETE;
        }
        Guider.SettleAchieve(statisticsData.havehostage, statisticsData.attackHeadNumber, statisticsData.killNumber, statisticsData.heroNoDamage, statisticsData.gunId);
        Guider.EndFight(result, statisticsData.svrData);
    }

    public void LoadMainScene()
    {
        Application.LoadLevel("MainMenu3D");
    }
}
