/*
 * Gathers tag and name strings as constants so callers share one spelling; being const, each value
 * is compiled into the code that uses it, so changing one means rebuilding those callers.
 */
using UnityEngine;

public class GameTag {
	public const string Player = "Player";
	
	public const string Zombie = "Zombie";
	public const string ZombieHead = "ZombieHead";
	public const string ZombieHand = "ZombieHand";
	public const string ZombieArmor = "ZombieArmor";
	public const string FireBall = "FireBall";
	
	/// <summary>
	/// These values contain a slash, unlike the plain tags above, so they read as path-like names;
	/// the identifiers use an underscore where the value has the slash.
	/// </summary>
	public const string Point_PSP = "Point/PSP";
	public const string Point_SP = "Point/SP";
	public const string Point_PLAP = "Point/PLAP";
	
	public const string Point_ZSP = "Point/ZSP";
	public const string Point_ASP = "Point/ASP";
	public const string Point_HSP = "Point/HSP";
	
	public const string MonsterIndicator = "MonsterIndicator";
	
	public const string Hostage = "Hostage";
	
	public const string Point_CZSP1 = "Point/CZSP1";
	public const string Point_CZSP2 = "Point/CZSP2";
	public const string Point_CZTP = "Point/CZTP";
}
