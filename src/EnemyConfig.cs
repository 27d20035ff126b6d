/*
 * Serializable enemy stat record whose ToString prints Id, ModelId, Hp, Damage, MoveSpeed and
 * MoveType, plus EnemyTips, which pairs an enemy id with a flag that GameDataGetTool sets to 1 at
 * one list position.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyConfig 
{
	public int Id;
	public int ModelId;
	public float Hp;
	public float Damage;
	public float MoveSpeed;
	public int MoveType;
	public int AttackType;
	public float AttackRange;
	public float AttackRest;
	public string Name;
	public string Desc;

	public override string ToString ()
	{
		return "\nId:"+ Id + "\nModelId:"+ModelId + "\nHp:" +Hp + "\nDamage:" + Damage + "\nMoveSpeed:" + MoveSpeed + "\nMoveType:"+MoveType;
	}
}

public class EnemyTips
{
	public int id;
	public int tips;
}
