using UnityEngine;

/// <summary>
/// 物品
/// </summary>
public class RewardConfig {
	
	/// <summary>
	/// Plain holder for one reward item. Unlike the other configs, its id is a string.
	/// </summary>
	public int count;
	public string name;
	public string id;
}
