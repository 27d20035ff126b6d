/*
 * Describes a coin offer by id and name, with cash and coins amounts.
 */
using UnityEngine;

public class Coins {
	public int id;
	public string name;
	public int cash;
	public int coins;
}
