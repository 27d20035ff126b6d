/*
 * Data classes for level setup, filled from JSON by GameDataGetTool. Each chapter holds a main and
 * a sniper table of levels keyed by level number, and each level carries rewards, random drops,
 * spawn layouts keyed by shoot point number, and trial-gun data.
 */
using System.Collections.Generic;

public class ChapterPlayConfig
{
	public int chapter;
	/// <summary>
	/// Keyed by each level's "level" value from the chapter's "main" array.
	/// </summary>
	public Dictionary<int, PlayTypeCofig> mainPlayConfigDic;
	public Dictionary<int, PlayTypeCofig> sniperPlayConfigDic;
}

public class PlayTypeCofig
{
	public int levelNumber;
	public int mapId;
	public string levelDescripe;
	public int fireValue;
	public int consumeEnergyValue;
	public int hard;
	public int equipClipNumber;
	public List<RewardConfig> rewards;
	public List<RandomRewardConfig> randomRwd;
	public int killReward;
	public int killHeadReward;
	public Dictionary<int, ZombieSpawnConfig> zombieSpawnDic;
	public TryGunInfo tryInfo;
	public int isback;
}
public class TryGunInfo
{
	public int trygunid;
	public int trytime;
	public int tryprice;
	public int tryprop_id;
}
//随机掉落
public class RandomRewardConfig
{
	public string id;
	public int num;
	public int pro;
}
