/*
 * Data for one daily fight entry, filled from JSON by GameDataGetTool.GetDailyFightConfig, with a
 * ToString for inspection, plus a separate item-and-count pair.
 */
using System.Collections.Generic;

public class DailyFightConfig
{
	public int mapId;
	public float changeTime;
	public int awardCoins;
	public List<int> zombieList;
	public double zombiePoint1Delay;
	public double zombiePoint2Delay;
	public double zombieCreateDelay;
	public int maxAwardCoins;
	public int point1MaxCreateNumber;
	public int point2MaxCreateNumber;
	public float waveGapTime;
	/// <summary>
	/// Prints most fields one per line; zombieList, zombieCreateDelay and waveGapTime are left out
	/// of the text.
	/// </summary>
	public override string ToString ()
	{
		return "mapId:" + mapId + "\n changeTime:" + changeTime + "\n awardCoins:" + awardCoins
			+ "\n zombiePoint1Delay:" + zombiePoint1Delay + "\n zombiePoint2Delay:" + zombiePoint2Delay + "\n maxAwardCoins:" + maxAwardCoins
				+ "\n point1MaxCreateNumber:" + point1MaxCreateNumber + "\n point2MaxCreateNumber:" + point2MaxCreateNumber;
	}
}

public class AddTimeCost
{
	public string item ;
	public int count ;
}
