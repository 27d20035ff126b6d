/*
 * Plain data record for one survival-mode entry; every field is public so that other code can set
 * each one directly.
 */
using UnityEngine;

/// <summary>
/// 生存模式
/// </summary>
public class SurviveConfig {
	public int ID;
	
	public string chaptername;
	
	public int mapID;
	
	public int time;
	
	public int coin;
	
	/// <summary>
	/// This list starts out null until something assigns it.
	/// </summary>
	public System.Collections.Generic.List<int> id;
	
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
	
	public AddTimeCost addtime_costadd;
}
