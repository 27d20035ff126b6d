/*
 * Holds one level's marker positions collected by GameDataGetTool.getCurrentLevelPresetPoint:
 * shoot and look-at points keyed by number, and enemy, hostage and assistant spawn points keyed by
 * object name.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class PreSetPointConfig
{
    public Vector3 playerSpawnPoint;
    public Dictionary<int, Vector3> shootPointDic;
    public Dictionary<int, Vector3> lookAtPointDic;
    public Dictionary<string, Vector3> enemySpawnPointDic;
    public Dictionary<string, Vector3> hostageSpawnPointDic;
	public Dictionary<string, Vector3> assistantSpwnPointDic;

    /// <summary>
    /// Every table is created up front so the collector can call Add directly; an empty table means
    /// no markers matched the level.
    /// </summary>
    public PreSetPointConfig()
    {
        this.shootPointDic = new Dictionary<int, Vector3>();
        this.lookAtPointDic = new Dictionary<int, Vector3>();
        this.enemySpawnPointDic = new Dictionary<string, Vector3>();
        this.hostageSpawnPointDic = new Dictionary<string, Vector3>();
		this.assistantSpwnPointDic = new Dictionary<string, Vector3>();
    }
}
