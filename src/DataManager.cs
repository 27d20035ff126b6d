/*
 * Builds static player and opponent role records from fighting power, health and two-element gun
 * arrays (type first, then id), with fixed names, model and rank.
 */
using UnityEngine;

public class DataManager {

	public static RoleData playerData;

	public static RoleData opponentData;

	public static int[] goldReward;

	public static void InitData(int playerHP, int playerPower,int[] playerGunInfo, int OppHp, 
	                            int oppPower, int[] oppGunInfo)
	{
		// A tie counts as a win; the winner gets shootRate 0.2 and the other side 0.3.
		bool isWin = playerPower >= oppPower;
		
		playerData = new RoleData();
		
		playerData.modelid = 0;
		
		playerData.rank = 100;
		
		playerData.name = "Athrun";
		
		playerData.gunType = playerGunInfo[0];
		
		playerData.gunid = playerGunInfo[1];
		
		playerData.shootRate = isWin ? 0.2f : 0.3f;
		
		// Integer division happens before the float store, e.g. power 150 gives Damage 2.
		playerData.Damage = playerPower/60;

		playerData.HP = playerHP;
		
		playerData.fire = playerPower;

		
		opponentData = new RoleData();
		
		opponentData.modelid = 0;
		
		opponentData.rank = 100;
		
		opponentData.name = "Michael";
		
		opponentData.gunType = oppGunInfo[0];
		
		opponentData.gunid = oppGunInfo[1];
		
		opponentData.shootRate = isWin ? 0.3f : 0.2f;

		opponentData.Damage = oppPower/60;
		
		opponentData.HP = OppHp;
		
		opponentData.fire = oppPower;
	}

	/// <summary>
	/// Plain mutable record filled by InitData for each side.
	/// </summary>
	public class RoleData
	{
		public int modelid;
		
		public int rank;
		
		public string name;
		
		public int gunType;
		
		public int gunid;
		
		public float shootRate;
		
		public float Damage;
		
		public float HP;
		
		public float fire;
	}

}
