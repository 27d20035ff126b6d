/*
 * Plain data holders for a boss-mode entry: BossFbConfig keeps numeric settings, a chapter name
 * and a list of ints, plus a CostAddTimes that pairs an item string with a count.
 */
using System.Collections.Generic;

public class CostAddTimes
{
	public string item;
	public int count;
}

public class BossFbConfig
{
	public int ID; 
	public string chaptername; 

	public int mapID; 
	public int time; 
	public int coins; 
	public List<int> id;
	public int p1; 
	public int p2; 
	public int pin; 
	public int topcoins; 
	public int wave; 
	public int wavenum; 
	public int p1max; 
	public int p2max; 
	public int needchapter; 
	public int needlevel; 
	public int freetime; 
	public CostAddTimes addtime_costadd;
}
