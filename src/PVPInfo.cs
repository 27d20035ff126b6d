/*
 * Holds the player's PVP state: fight counts, rank info, a fight log, cooldown, top opponents and
 * prices.
 */
using UnityEngine;

public class PVPInfo {
	public TimeInfo opp;
	public BaseInfo info;
	public LogInfo[] log;
	public int cd;
	public Opponent[] top;
	public int pvpBasePrice;
	public int pvpAddPrice;
}
	/// <summary>
	/// TimeInfo, BaseInfo and LogInfo are top-level classes and are not nested inside PVPInfo.
	/// </summary>
	public class TimeInfo{
		public int used;
		public int free;
		public int buy;
	}
	public class BaseInfo{
		public int rank;
		public string uid;
		public int lastrank;
		public bool haveGotRankReward;
	}
	public class LogInfo{
		public string fid;
		public string fname;
		public int result;
		public int t;
		public int rOld;
		public int rNew;
		public int isInitiAct;
	}
