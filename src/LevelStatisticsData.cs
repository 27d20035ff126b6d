/*
 * Collects one level's combat statistics: plain counters and reward fields, plus per-weapon-type
 * tallies of head kills and body kills keyed by monster id. ResetData must run before
 * UpdateHeadDead, UpdateBodyDead or ParseToClientData, because it creates the two dictionaries
 * those methods use without null checks. Each update call reads the player's current gun, maps it
 * to a weapon type and adds one to that monster's count. ParseToClientData then merges both
 * tallies into a nested text object and parses it with LitJson into clientData.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class LevelStatisticsData
{
	public int attackHeadNumber;
	public int killNumber;
	public int missionAwardGold;
	public int killReward;
	public int killHeadReward;
	public int totalAward;
	public int experienceValue;
    public bool havehostage;
	public bool heroNoDamage;
	public int gunId;
	public float missionFinishTime;
	public int userBulletNumber;

    public JsonData svrData;
    public JsonData clientData;

    public Dictionary<int, ZombieHeadDie> headDie;
    public Dictionary<int, ZombieBodyDie> bodyDie;

	public LevelStatisticsData()
	{
	}

	/// <summary>
	/// Only the counters, flags and kill tallies are reset here; gunId, the reward fields,
	/// totalAward and svrData keep their previous values. Existing dictionaries are cleared rather
	/// than replaced.
	/// </summary>
	public void ResetData()
	{
		attackHeadNumber = 0;
		killNumber = 0;
		experienceValue = 0;
		missionFinishTime = 0;
		userBulletNumber = 0;
        havehostage = false;
		heroNoDamage = false;

        // A fresh empty JsonData stops a previous level's parsed result from surviving into this
        // one.
        clientData = new LitJson.JsonData();
        
        if (headDie == null)
        {
            headDie = new Dictionary<int, ZombieHeadDie>();
        }
        else
        {
            headDie.Clear();
        }

        if (bodyDie == null)
        {
            bodyDie = new Dictionary<int, ZombieBodyDie>();
        }
        else
        {
            bodyDie.Clear();
        }
	}

	public void CalcuTotalAward()
	{
		// For example, 100 mission gold plus 50 kill reward plus 30 headshot reward gives 180.
		// Call this after all three reward fields are set.
		totalAward = missionAwardGold + killReward + killHeadReward;
	}

    public void UpdateHeadDead(int monsterId)
    {
        // The head counter goes up even when there is no level control or player manager, but the
        // per-type tally is only recorded when both exist.
        attackHeadNumber++;

        if (SmallLevelControl.Instance != null)
        {
            PlayerManager playerMgr = SmallLevelControl.Instance.getPlayerManager();
            if (playerMgr != null)
            {
                int gunId = -1;
                // In sniper battles the gun id comes from the gun handle; in every other battle
                // type it comes from the first-person weapon handler.
                if(Guider.Type == Guider.BattleType.SNIPER)
                    gunId = SmallLevelControl.Instance.getPlayerManager().GetGunHanddle().GetCurGunID();
                else
                {
                    vp_FPWeaponHandler weaoponHanddle = SmallLevelControl.Instance.getPlayerManager().GetWeaponHandler();
                    gunId = weaoponHanddle.CurrentWeaponID;
                }

                WeaponConfig.Weapon weapon = WeaponUtils.Id2Weapon(gunId);
                ZombieHeadDie _headDie;
                // TryGetValue leaves _headDie null when the type is absent, which triggers
                // creating the entry. Tallies are keyed by weapon type, so different guns of the
                // same type share one entry.
                headDie.TryGetValue(weapon.type, out _headDie);
                if (_headDie == null)
                {
                    _headDie = new ZombieHeadDie();
                    headDie.Add(weapon.type, _headDie);
                }

                int count = 0;
                // The first head kill of monster 7 stores 1; a second kill of monster 7 raises it
                // to 2.
                if (_headDie.idCount.TryGetValue(monsterId, out count))
                {
                    count++;
                    _headDie.idCount[monsterId] = count;
                }
                else
                {
                    _headDie.idCount[monsterId] = 1;
                }
            }
        }

    }

    /// <summary>
    /// Mirrors UpdateHeadDead for body kills but changes no counter; killNumber is not touched
    /// here.
    /// </summary>
    public void UpdateBodyDead(int monsterId)
    {

        if (SmallLevelControl.Instance != null)
        {
            PlayerManager playerMgr = SmallLevelControl.Instance.getPlayerManager();
            if (playerMgr != null)
            {
                int gunId = -1;
                if (Guider.Type == Guider.BattleType.SNIPER)
                    gunId = SmallLevelControl.Instance.getPlayerManager().GetGunHanddle().GetCurGunID();
                else
                {
                    vp_FPWeaponHandler weaoponHanddle = SmallLevelControl.Instance.getPlayerManager().GetWeaponHandler();
                    gunId = weaoponHanddle.CurrentWeaponID;
                }

                WeaponConfig.Weapon weapon = WeaponUtils.Id2Weapon(gunId);
                ZombieBodyDie zombieBodyDie;
                bodyDie.TryGetValue(weapon.type, out zombieBodyDie);
                if (zombieBodyDie == null)
                {
                    zombieBodyDie = new ZombieBodyDie();
                    bodyDie.Add(weapon.type, zombieBodyDie);
                }

                int count = 0;
                if (zombieBodyDie.idCount.TryGetValue(monsterId, out count))
                {
                    count++;
                    zombieBodyDie.idCount[monsterId] = count;
                }
                else
                {
                    zombieBodyDie.idCount[monsterId] = 1;
                }
            }
        }

    }

    public void ParseToClientData()
    {
        // Nesting is weapon type, then 1 for head kills or 0 for body kills, then monster id, then
        // count.
        Dictionary<int, Dictionary<int, Dictionary<int,int>>> haddleDic = new Dictionary<int, Dictionary<int, Dictionary<int, int>>>();

        foreach (KeyValuePair<int, ZombieHeadDie> kv in headDie)
        {
            Dictionary<int, int> detailDic = kv.Value.idCount;

            Dictionary<int, Dictionary<int, int>> head2Id = null;
            if (!haddleDic.TryGetValue(kv.Key, out head2Id))
            {
                head2Id = new Dictionary<int, Dictionary<int, int>>();
            }
            
            head2Id[1] = detailDic;
            haddleDic[kv.Key] = head2Id;
        }

        foreach (KeyValuePair<int, ZombieBodyDie> kv in bodyDie)
        {
            Dictionary<int, int> detailDic = kv.Value.idCount;

            Dictionary<int, Dictionary<int, int>> Head2Id = null;
            // The body loop reuses any entry the head loop made, so a weapon type with both kinds
            // of kills ends up with both keys 1 and 0.
            if (!haddleDic.TryGetValue(kv.Key, out Head2Id))
            {
                Head2Id = new Dictionary<int, Dictionary<int, int>>();
            }

            Head2Id[0] = detailDic;
            haddleDic[kv.Key] = Head2Id;
        }

        // Commas are added only between siblings, by comparing a running 1-based index with the
        // dictionary's Count. For example, three head kills of monster 7 with weapon type 2
        // produce {'2':{'1':{'7':3}}}.
        string clientJsonStr = "{";
        int TypeCount = 1;
        foreach(KeyValuePair<int, Dictionary<int, Dictionary<int, int>>> typeKV in haddleDic)
        {
            clientJsonStr += ParseKey(typeKV.Key) + ":{";
            int maxheadIndex = 1;
            foreach(KeyValuePair<int, Dictionary<int, int>> headcaseKV in typeKV.Value)
            {
                clientJsonStr += ParseKey(headcaseKV.Key) + ":{";
                int maxdetailIndex = 1;
                foreach (KeyValuePair<int, int> detailcaseKV in headcaseKV.Value)
                {
                    clientJsonStr += ParseKey(detailcaseKV.Key) + ":" + detailcaseKV.Value;
                    if (maxdetailIndex < headcaseKV.Value.Count)
                        clientJsonStr += ",";
                    maxdetailIndex++;
                }
                clientJsonStr += "}";

                if (maxheadIndex < typeKV.Value.Count)
                    clientJsonStr += ",";

                maxheadIndex++;
            }
            clientJsonStr += "}";

            if (TypeCount < haddleDic.Count)
                clientJsonStr += ",";

            TypeCount++;
        }
        clientJsonStr += "}";
        // When both tallies are empty the text is just "{}", giving an empty object.
        clientData = LitJson.JsonMapper.ToObject(clientJsonStr);
    }

    string ParseKey(int key)
    {
        // Wraps each integer key in quotes, so every key in the built text is a string.
        return "'" + key + "'";
    }
}
