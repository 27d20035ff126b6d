/*
 * Holds PVP rewards: coins and cash for each rank range, and for a won or lost fight.
 */
using UnityEngine;

public class PVPConfig {
	public RankReward[] rankreward;
	public PKInfo pk;
	public class MoneyReward{
		public int coins;
		public int cash;
	}
	public class RankReward{
		public int rank_start;
		public int rank_end;
		public MoneyReward goods;
	}
	public class PKInfo{
		public MoneyReward win;
		public MoneyReward lost;
	}
}
