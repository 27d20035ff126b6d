/*
 * Describes a ranked opponent and their battle guns, each gun given by id, level and jie.
 */
using UnityEngine;

public class Opponent {
	public string uid;
	public GunInfoInRank[] battleGuns;
	public string name;
	public int level;
	public int rank;
	public int role;
	public int power;
	public class GunInfoInRank{
		public int lv;
		public int jie;
		public int id;
	}
}
