/*
 * Nested spawn layout for a level, built by GameDataGetTool. Each shoot point holds waves keyed by
 * wave number, each wave holds spawn-point entries keyed by point name, and each entry lists its
 * enemies in order with their tips flag. The constructors start with empty collections, which the
 * JSON reader then replaces with the tables it builds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ZombieSpawnConfig
{
	public int shootPointIndex;
	public string hostageSpawnPointName;
	public int hostageId;
	public string assistantSpawnPointName;
	public int assistantId;
	public Dictionary<int, SpawnEnemyTurnConfig> SpawnEnemyTurnsDic;

	public ZombieSpawnConfig ()
	{
		this.SpawnEnemyTurnsDic = new Dictionary<int, SpawnEnemyTurnConfig> ();
	}
}

/// <summary>
/// 每波敌人配置(第几波)。
/// </summary>
[Serializable]
public class SpawnEnemyTurnConfig
{
	public int turnIndex;
	/// <summary>
	/// The JSON reader leaves this at 0; the per-wave delay it reads is stored on each
	/// PointSpawnEnmeyConfig instead.
	/// </summary>
	public float trunDelayTime;
	public Dictionary<string, PointSpawnEnmeyConfig> pointSpawnEnemyDic;

	public SpawnEnemyTurnConfig ()
	{
		this.pointSpawnEnemyDic = new Dictionary<string, PointSpawnEnmeyConfig> ();
	}
}
/// <summary>
/// 每个点生成的敌人的数量, 由僵尸数量转换过来
/// </summary>
[Serializable]
public class PointSpawnEnmeyConfig
{
	public string spawnPointName;
	/// <summary>
	/// Filled from each spawn point's "wavedelay" value.
	/// </summary>
	public float trunDelayTime;
	public float spawnEnemyDely;
	public List<EnemyTips> spawnEnemyList;

	public PointSpawnEnmeyConfig ()
	{
		this.spawnEnemyList = new List<EnemyTips> ();
	}
}

public class ConfigDataName
{
	public const string SPAWN_ENEMY_CONFIG_NAME = "spawnEnemyConfig";
	public const string ENEMY_CONFIG_NAME = "enemyConfig";
	public const string HOSTAGE_CONFIG_NAME = "hostageConfig";
	public const string ASSISTANT_CONFIG_NAME = "assistantConfig";
}
