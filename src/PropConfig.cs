/*
 * Plain data record of numeric settings for one prop, without behaviour.
 */
using UnityEngine;

public class PropConfig {

	public int id;
	
	public double range;
	
	public int damage;

	public int addHp;
	
	public int ammoNumber;

	public float timeRate;

	public float lastTime;
}
