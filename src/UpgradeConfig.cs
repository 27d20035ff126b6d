/*
 * Holds per-level upgrade and evol tables. Each level gives a coin cost, a cash cost and stat
 * values.
 */
using UnityEngine;
using System.Collections.Generic;
public class UpgradeConfig  {

	public List<Level> upgrade;
	public List<Level> evol;
	public class Level{
		public int lv;
		public int costcoins;
		public int costcash;
		public int hp;
		public int atk;
		public int def;
		public int spd;
		public int sta;
		public int aim;
		public int clip;
		public double load;
		public int cri;
	}
}
