/*
 * Turns tagged scene objects and JSON config text into the config classes used by levels.
 * getCurrentLevelPresetPoint reads positions from scene markers whose names encode a level number.
 * The JSON readers parse with LitJson into nested tables: chapter, level, shoot point, wave, spawn
 * point, enemy list. GetZombieSpawnConfig builds the chapter table into
 * InitData.chapterPlayConfigDic on its first call and reads it after that. Each JSON reader
 * returns null when given null, and a duplicate key in the data makes Dictionary.Add throw.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using LitJson;

public class GameDataGetTool
{
	/// <summary>
	/// File base names for InitData.GetOriginalConfigText; the chapter, prop and hostage names are
	/// read here with a ".txt" extension.
	/// </summary>
	public const string CHAPTER_PLAY_CONFIG_NAME = "pve_config";
	public const string DAILY_FIGHT_CONFIG_NAME = "dailyfight_config";
	public const string PROP_CONFIG_NAME = "affect_config";
	public const string MONSTER_CONFIG_NAME = "monster_config";
	public const string HOSTAGE_CONFIG_NAME = "hostage_config";

#region 获取当前关卡的预设点
	/// <summary>
	/// A marker belongs to the level when the part of its name before the first underscore, minus
	/// its first character, equals the level as text: for level 3, P3_1 matches and P13_1 does not.
	/// Only the first matching player spawn is kept, and if none matches, playerSpawnPoint stays
	/// Vector3.zero.
	/// </summary>
	public static PreSetPointConfig getCurrentLevelPresetPoint(int level)
	{
		Stopwatch stopwatch = new Stopwatch ();
		stopwatch.Start ();
		PreSetPointConfig preSetPointConfig = new PreSetPointConfig();
	
		//人物出生点设置
		GameObject[] playerSpawnPoints = GameObject.FindGameObjectsWithTag("Point/PSP");
		for (int i = 0; i < playerSpawnPoints.Length; i++)
		{
			if (level.ToString().Equals(playerSpawnPoints[i].name.Split('_')[0].Substring(1)))
			{
				preSetPointConfig.playerSpawnPoint = playerSpawnPoints[i].transform.position;
				break;
			}
		}

		//射点
		GameObject[] shootPoints = GameObject.FindGameObjectsWithTag("Point/SP");
		for (int i = 0; i < shootPoints.Length; i++)
		{
			if (level.ToString().Equals(shootPoints[i].name.Split('_')[0].Substring(1)))
			{
				// The index is only the name's last character, so P3_12 is read as index 2; the
				// name must end in a digit, and two matching markers ending in the same digit make
				// Add throw.
				int index = int.Parse(shootPoints[i].name.Substring(shootPoints[i].name.Length - 1, 1));
				preSetPointConfig.shootPointDic.Add(index, shootPoints[i].transform.position);
			}
		}

		//瞄准点
		GameObject[] lookAtPoints = GameObject.FindGameObjectsWithTag("Point/PLAP");
		for (int i = 0; i < lookAtPoints.Length; i++)
		{
			if (level.ToString().Equals(lookAtPoints[i].name.Split('_')[0].Substring(1)))
			{
				int index = int.Parse(lookAtPoints[i].name.Substring(lookAtPoints[i].name.Length - 1, 1));
				preSetPointConfig.lookAtPointDic.Add(index, lookAtPoints[i].transform.position);
			}
		}

		//敌人的出生点
		GameObject[] enemySpawnPoints = GameObject.FindGameObjectsWithTag("Point/ZSP");
		SetPresetPoints(enemySpawnPoints, preSetPointConfig.enemySpawnPointDic, level);

		//人质出生点
		GameObject[] hostageSpawnPoints = GameObject.FindGameObjectsWithTag("Point/HSP");
		SetPresetPoints(hostageSpawnPoints, preSetPointConfig.hostageSpawnPointDic, level);

		//僚机出生点
		GameObject[] assistantSpwanPoints = GameObject.FindGameObjectsWithTag("Point/ASP");
		SetPresetPoints(assistantSpwanPoints, preSetPointConfig.assistantSpwnPointDic, level);

		stopwatch.Stop ();
		return preSetPointConfig;
	}

	/// <summary>
	/// Adds every marker that matches the level by the same name rule, keyed by the whole object
	/// name rather than a parsed index; two matching objects with the same name make Add throw.
	/// </summary>
	private static void SetPresetPoints( GameObject[] points,Dictionary<string, Vector3> dic,int level)
	{
		for (int i = 0; i < points.Length; i++)
		{
			if (level.ToString().Equals(points[i].name.Split('_')[0].Substring(1)))
			{
				dic.Add(points[i].name, points[i].transform.position);
			}
		}
	}
#endregion

#region 关卡波次、敌人波次等相关数据
	/// <summary>
	/// 获取当前区域的关卡配置 章节索引从0开始
	/// </summary>
	/// <param name="JsonData"></param>
	/// <returns></returns>
	public static Dictionary<int,ChapterPlayConfig> GetChapterPlayConfig(string jsonData)
	{
		if(jsonData==null)
		{
			return null;
		}
		JsonData jsondata= JsonMapper.ToObject(jsonData);
		Dictionary<int,ChapterPlayConfig> chapterConfig = new Dictionary<int, ChapterPlayConfig>();
		// Chapter keys come from array position, not from the data: element i becomes key i + 1,
		// so a three-chapter file yields keys 1, 2 and 3. Each element needs "main" and "snipe"
		// level arrays.
		for(int i=0;i<jsondata.Count;i++)
		{
			ChapterPlayConfig chapterPlayConfig = new ChapterPlayConfig();
			chapterConfig.Add(i+1, chapterPlayConfig);
			chapterPlayConfig.chapter = i+1;//数据以1开始
			chapterPlayConfig.mainPlayConfigDic = GetPlayTypeData(jsondata[i]["main"]);
			chapterPlayConfig.sniperPlayConfigDic = GetPlayTypeData(jsondata[i]["snipe"]);
		}
		return chapterConfig;
	}
	/// <summary>
	/// 获取关卡类型数据.
	/// </summary>
	/// <returns>The play type data.</returns>
	/// <param name="playTypeData">Play type data.</param>
	private static Dictionary<int,PlayTypeCofig> GetPlayTypeData(JsonData playTypeData)
	{
		if(playTypeData == null)
		{
			return null;
		}
		Dictionary<int,PlayTypeCofig> mainPlayConfigDic = new Dictionary<int, PlayTypeCofig>();
		for(int i=0;i<playTypeData.Count;i++)
		{
			//关卡数据
			PlayTypeCofig playTypeConfig = new PlayTypeCofig();
			playTypeConfig.levelNumber = (int)playTypeData[i]["level"];
			playTypeConfig.mapId = (int)playTypeData[i]["mapid"];
			playTypeConfig.levelDescripe = Language.getString((string)playTypeData[i]["desc"]);
			playTypeConfig.fireValue = (int)playTypeData[i]["fire"];
			playTypeConfig.consumeEnergyValue = (int)playTypeData[i]["egy"];
			playTypeConfig.hard = (int)playTypeData[i]["hard"];
			playTypeConfig.equipClipNumber = (int)playTypeData[i]["clip"];
			playTypeConfig.zombieSpawnDic = GetShootPointData(playTypeData[i]["spoint"]);
			playTypeConfig.rewards =GetPlayRewardData(playTypeData[i]["reward"]);
			playTypeConfig.randomRwd = GetPlayRandomRewardData(playTypeData[i]["random"]);
			playTypeConfig.killReward = (int)playTypeData[i]["kcoins"];
			playTypeConfig.killHeadReward = (int)playTypeData[i]["hcoins"];
			playTypeConfig.hard = (int)playTypeData[i]["hard"];
			
			//关卡试用信息 OK 
			playTypeConfig.tryInfo = new TryGunInfo();
			playTypeConfig.tryInfo.trygunid = (int)playTypeData[i]["try"]["trygunid"];
			playTypeConfig.tryInfo.trytime = (int)playTypeData[i]["try"]["trytime"];
			playTypeConfig.tryInfo.tryprice = (int)playTypeData[i]["try"]["tryprice"];
			playTypeConfig.tryInfo.tryprop_id = (int)playTypeData[i]["try"]["tryprop_id"];
			playTypeConfig.isback = (int)playTypeData[i]["isback"];
			mainPlayConfigDic.Add(playTypeConfig.levelNumber,playTypeConfig);
		}
		return mainPlayConfigDic;
	}
	/// <summary>
	/// 得到玩法奖励数据.
	/// </summary>
	/// <returns>The play reward data.</returns>
	/// <param name="rewardData">Reward data.</param>
	private static List<RewardConfig> GetPlayRewardData(JsonData rewardData)
	{
		if(rewardData == null)
		{
			return null;
		}
		List<RewardConfig> playRewardList = new List<RewardConfig>();
		for(int i=0;i<rewardData.Count;i++)
		{
			RewardConfig rewardConfig = new RewardConfig();
			rewardConfig.count	= (int)rewardData[i]["count"];
			rewardConfig.name	= (string)rewardData[i]["item"];
			rewardConfig.id		= (string)rewardData[i]["item"];
			playRewardList.Add(rewardConfig);
		}
		return playRewardList;
	}
	/// <summary>
	/// 得到玩法的随机掉落数据
	/// </summary>
	/// <returns>The play reward data.</returns>
	/// <param name="rewardData">Reward data.</param>
	private static List<RandomRewardConfig> GetPlayRandomRewardData(JsonData rewardData)
	{
		if(rewardData == null)
		{
			return null;
		}
		List<RandomRewardConfig> playRewardList = new List<RandomRewardConfig>();
		int count  = rewardData.Count;
		for(int i=0;i<count;i++)
		{
			// Entries that are themselves arrays are skipped. Every other entry is turned back
			// into JSON and mapped onto RandomRewardConfig by field name, so
			// [{"id":"a","num":2,"pro":50},[]] gives a one-item list.
			if(rewardData[i].IsArray)//是数组就跳过
			{
				continue;
			}
			RandomRewardConfig config = LitJson.JsonMapper.ToObject<RandomRewardConfig>(LitJson.JsonMapper.ToJson(rewardData[i]));
			playRewardList.Add(config);
		}
		return playRewardList;
	}
	/// <summary>
	/// One entry per shoot point, keyed by its "no" value, carrying hostage and assistant point
	/// names and ids and that point's waves.
	/// </summary>
	private static Dictionary<int,ZombieSpawnConfig> GetShootPointData(JsonData shotPointData)
	{
		if(shotPointData == null)
		{
			return null;
		}
		Dictionary<int,ZombieSpawnConfig> zombieShootPointConfig = new Dictionary<int, ZombieSpawnConfig>();
		for(int i=0;i<shotPointData.Count;i++)
		{
			ZombieSpawnConfig zsc = new ZombieSpawnConfig();
			zsc.shootPointIndex = (int)shotPointData[i]["no"];
			zsc.hostageSpawnPointName = (string)shotPointData[i]["hpoint"];
			zsc.hostageId = (int)shotPointData[i]["hid"];
			zsc.assistantSpawnPointName = (string)shotPointData[i]["apoint"];
			zsc.assistantId = (int)shotPointData[i]["aid"];
			zsc.SpawnEnemyTurnsDic = GetWaveConfig(shotPointData[i]["wave"]);
			zombieShootPointConfig.Add(zsc.shootPointIndex, zsc);
		}
		return zombieShootPointConfig;
	}
		
	/// <summary>
	/// Waves are keyed by their "no" value. Only turnIndex and the spawn-point table are set here;
	/// the "wavedelay" value goes onto each point's trunDelayTime instead.
	/// </summary>
	private static Dictionary<int,SpawnEnemyTurnConfig> GetWaveConfig(JsonData waveData)
	{
		if(waveData == null)
		{
			return null;
		}
		Dictionary<int,SpawnEnemyTurnConfig> waveDic = new Dictionary<int, SpawnEnemyTurnConfig>();
		for(int i=0;i<waveData.Count;i++)
		{
			SpawnEnemyTurnConfig se = new SpawnEnemyTurnConfig();
			se.turnIndex = (int)waveData[i]["no"];
			se.pointSpawnEnemyDic = GetZombiePointConfig(waveData[i]["zsp"]);
			waveDic.Add(se.turnIndex,se);
		}
		return waveDic;
	}
	
	/// <summary>
	/// Entries are keyed by the "mpoint" name, so a wave cannot list the same spawn point twice.
	/// wavedelay and mdelay go through (int) casts before they land in float fields, so they must
	/// be whole numbers.
	/// </summary>
	private static Dictionary<string,PointSpawnEnmeyConfig> GetZombiePointConfig(JsonData zPointData)
	{
		if(zPointData == null)
		{
			return null;
		}
		Dictionary<string,PointSpawnEnmeyConfig> zombiePointList = new Dictionary<string, PointSpawnEnmeyConfig>(); 
		for(int i=0;i<zPointData.Count;i++)
		{
			PointSpawnEnmeyConfig pointSpawnEnmey = new PointSpawnEnmeyConfig();
			pointSpawnEnmey.spawnPointName = (string)zPointData[i]["mpoint"];
			pointSpawnEnmey.trunDelayTime = (int)zPointData[i]["wavedelay"];
			pointSpawnEnmey.spawnEnemyDely = (int)zPointData[i]["mdelay"];
			pointSpawnEnmey.spawnEnemyList = GetZombieList(zPointData[i]["mlist"],zPointData[i]["mtipsindex"]);
			zombiePointList.Add(pointSpawnEnmey.spawnPointName,pointSpawnEnmey);
		}
		return zombiePointList;
	}
	
	/// <summary>
	/// Gets the zombie list. 并设置/// tips
	/// </summary>
	/// <returns>The zombie list.</returns>
	/// <param name="zombieListData">Zombie list data.</param>
	/// <param name="tipsData">Tips data.</param>
	private static List<EnemyTips> GetZombieList(JsonData zombieListData,JsonData tipsData)
	{
		if(zombieListData == null)
		{
			return null;
		}
		int tipsIndex = int.Parse(tipsData.ToString());
		List<EnemyTips> zombieIndexList = new List<EnemyTips>();
		for(int i=0;i<zombieListData.Count;i++)
		{
			EnemyTips enemyTips = new EnemyTips();
			enemyTips.id = int.Parse(zombieListData[i].ToString());
			if(tipsIndex == i)
			{
				enemyTips.tips = 1;
			}else{
				enemyTips.tips = 0;
			}
			zombieIndexList.Add(enemyTips);
		}
		return zombieIndexList ; 
	}

	/// <summary>
	/// 不包含tips数据，其他通用
	/// </summary>
	/// <returns>The zombie list.</returns>
	/// <param name="zombieListData">Zombie list data.</param>
	public static List<int> GetZombieList(JsonData zombieListData){
		if(zombieListData == null)
		{
			return null;
		}
		List<int> zombieIndexList = new List<int>(zombieListData.Count);
		for(int i=0;i<zombieListData.Count;i++)
		{
			zombieIndexList.Add((int)zombieListData[i]);
		}
		return zombieIndexList ; 
	}
	/// <summary>
	/// 获取章节关卡敌人波次配置. 章节从0开始，这里转化为从1开始的
	/// </summary>
	/// <returns>The ZO mb eS pw nC on fig.</returns>
	public static PlayTypeCofig GetZombieSpawnConfig(int chapter, int level,Guider.BattleType type)
	{
		if(InitData.chapterPlayConfigDic==null)
		{
			string configStr = InitData.GetOriginalConfigText (GameDataGetTool.CHAPTER_PLAY_CONFIG_NAME, ".txt");
			InitData.chapterPlayConfigDic=GetChapterPlayConfig (configStr);
		}
		PlayTypeCofig playTypeConfig = null;
		if(type == Guider.BattleType.MAIN)
		{
			playTypeConfig = InitData.chapterPlayConfigDic[(chapter+1)].mainPlayConfigDic[level];
		}else if(type == Guider.BattleType.SNIPER )
		{
			playTypeConfig = InitData.chapterPlayConfigDic[(chapter+1)].sniperPlayConfigDic[level];
		}   
		return playTypeConfig;
	}
	#endregion 

	#region  每日挑战配置数据
	/// <summary>
	/// 得到每日挑战配置 .
	/// </summary>
	/// <returns>The daily fight config.</returns>
	/// <param name="JsonData">[{"mapID":1,"time":120,"coins":135000,"p1":0.2,"p2":0.2,"pin":0.5,"topcoins":1500000,"p1max":50,"p2max":50,"id":[1,2,3,13]}]</param>
	public static List<DailyFightConfig> GetDailyFightConfig(string JsonData)
	{
		if(JsonData == null)
		{
			return null;
		}
		JsonData jsondata= JsonMapper.ToObject(JsonData);
		List<DailyFightConfig> dailyFightList = new List<DailyFightConfig>();
		for(int i=0;i<jsondata.Count;i++)
		{
			DailyFightConfig config = new DailyFightConfig();
			config.mapId	 		= (int)jsondata[i]["mapID"];
			config.changeTime 		= (int)jsondata[i]["time"];
			config.awardCoins 		= (int)jsondata[i]["coins"];
			config.zombiePoint1Delay= System.Convert.ToDouble(jsondata[i]["p1"].ToString());
			config.zombiePoint2Delay= System.Convert.ToDouble(jsondata[i]["p2"].ToString());
			config.zombieCreateDelay= System.Convert.ToDouble(jsondata[i]["pin"].ToString());
			config.maxAwardCoins 	= (int)jsondata[i]["topcoins"];
			config.point1MaxCreateNumber=(int)jsondata[i]["p1max"];
			config.point2MaxCreateNumber=(int)jsondata[i]["p2max"];
			config.zombieList 		= GetZombieList(jsondata[i]["id"]);
			dailyFightList.Add(config);
		}
		return dailyFightList;
	}

	/// <summary>
	/// Picks uniformly from InitData.instance.gold_fb_config. The int overload of Random.Range
	/// excludes its upper bound, so the index stays inside the list, and an empty list throws.
	/// </summary>
	public static DailyFightConfig GetOneDayFightConfig()
	{
		List<DailyFightConfig> list = InitData.instance.gold_fb_config;
		UnityEngine.Random random = new UnityEngine.Random();
		return list[UnityEngine.Random.Range(0, list.Count)];
	}
	#endregion 

	/// <summary>
	/// Props are keyed by "id", so duplicates throw. range, time and lasttime are parsed from text
	/// and accept decimals, while id, damage, hp and amor must be integers; "hp" fills addHp and
	/// "amor" fills ammoNumber.
	/// </summary>
	public static Dictionary<int,PropConfig> GetPropConfigFromJson(string jsonData)
	{
		if(jsonData==null)
		{
			return null;
		}
		JsonData jsondata= JsonMapper.ToObject(jsonData);
		Dictionary<int,PropConfig> propConfigDic = new Dictionary<int, PropConfig>();
		for(int i=0;i<jsondata.Count;i++)
		{
			PropConfig config		= new PropConfig();
			config.id				= (int)jsondata[i]["id"];
			config.range			= System.Convert.ToDouble(jsondata[i]["range"].ToString());
			config.damage			= (int)jsondata[i]["damage"];
			config.addHp			= (int)jsondata[i]["hp"];
			config.ammoNumber		= (int)jsondata[i]["amor"];
			config.timeRate			= float.Parse(jsondata[i]["time"].ToString());
			config.lastTime			= float.Parse(jsondata[i]["lasttime"].ToString());
			propConfigDic.Add(config.id, config);
		}
		return propConfigDic;
	}

	/// <summary>
	/// 道具配置
	/// </summary>
	/// <returns>The prop config.</returns>
	public static Dictionary<int, PropConfig> GetPropConfig()
	{
		string strConfig = InitData.GetOriginalConfigText (PROP_CONFIG_NAME, ".txt");
		return GetPropConfigFromJson (strConfig);
	}
		

	/// <summary>
	/// Hostages are keyed by "id". Every field must be a JSON integer; "modelid" fills modeId and
	/// "weapon" fills weaponId.
	/// </summary>
	public static Dictionary<int,HostageConfig> GetHostageConfigFromJson(string jsonData)
	{
		if(jsonData==null)
		{
			return null;
		}
		JsonData jsondata= JsonMapper.ToObject(jsonData);
		Dictionary<int,HostageConfig> hostageConfigDic = new Dictionary<int, HostageConfig>();
		for(int i=0;i<jsondata.Count;i++)
		{
			HostageConfig config		= new HostageConfig();
			config.id					= (int)jsondata[i]["id"];
			config.modeId				= (int)jsondata[i]["modelid"];
			config.hp					= (int)jsondata[i]["hp"];
			config.damage				= (int)jsondata[i]["damage"];
			config.weaponId				= (int)jsondata[i]["weapon"];
			hostageConfigDic.Add(config.id, config);
		}
		return hostageConfigDic;
	}

	/// <summary>
	/// 人质配置.
	/// </summary>
	/// <returns>The hostage config.</returns>
	public static Dictionary<int,HostageConfig> GetHostageConfig()
	{
		string strConfig = InitData.GetOriginalConfigText (HOSTAGE_CONFIG_NAME, ".txt");
		return GetHostageConfigFromJson(strConfig);
	}
}
