/*
 * Hostage stats, all integers, filled per entry by GetHostageConfigFromJson.
 */
using UnityEngine;

public class HostageConfig
{
		public int id;
		public int modeId;
		public int hp;
		public int damage;
		public int weaponId;
}
