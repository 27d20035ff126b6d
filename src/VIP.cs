/*
 * Describes a VIP offer with price, days, usd, pid and two item and count pairs.
 */
using UnityEngine;

public class VIP {
	public int price;
	public string fitem;
	public int fnum;
	public int day;
	public string ditem;
	public int dnum;
	public double usd;
	public string pid;
	public string show_str;
}
