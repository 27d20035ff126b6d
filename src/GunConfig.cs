/*
 * Serializable weapon stat record. Its ToString prints id, speed, ammoCount, hitProbability,
 * reloadTime and attackDamage one per line and leaves out the remaining fields.
 */
using System;

[Serializable]
public class GunConfig 
{
	public int id;
	public float speed;
	public float tapSpeed;
	public int ammoCount;
	public int hitProbability;
	public float reloadTime;
	public float attackDamage;
	public string icon;
	public float headDamage;
	public int zoomType; //配置中int, 一般狙击枪是1
	public int stacha;
	public int backup;
	public int backmax;
	public int backfree;
	public int aim;

	public override string ToString ()
	{
		return "\nid:" + id + "\nspeed:" + speed + "\nammoCount:" + ammoCount + 
			"\nhitProbability:" + hitProbability + "\nreloadTime:" + reloadTime+ "\nattackDamage:" + attackDamage;
	}
}
