/*
 * Holds the daily and achievement task definitions. BaseTask fills each description's %con% and
 * %num% and shows the rewards as item and count pairs.
 */
using UnityEngine;
using System.Collections.Generic;

public class AllTask{

	public List<AchieveInfo> daily;
	public List<AchieveInfo> achieve;

	public class AchieveInfo : Object{
		public int id;
		public int type;
		public int con;
		public int num;
		public int stage;
		public int level;
		public string des;
		public List<Reward> reward;
		public List<Reward> round_reward;
		public string icon;
		public class Reward{
			public string item;
			public int count;
		}
	}
}
