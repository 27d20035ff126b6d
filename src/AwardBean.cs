/*
 * Describes the award list for one day as item and num entries.
 */
using UnityEngine;

public class AwardBean {
	public int day;
	public AwardInfo[]  reward;
	public class AwardInfo{
		public string item;
		public int num;
	}

}
