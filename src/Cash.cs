/*
 * Describes a cash purchase option with its amount, prices and pid.
 */
using UnityEngine;

public class Cash {
	public int id;
	public string name;
	public int cash;
	public int rmb;
	public double usd;
	public string showprice;
	public string pid;
}
