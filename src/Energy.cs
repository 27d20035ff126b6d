/*
 * Holds three energy values named top, cover and price.
 */
using UnityEngine;

public class Energy{
	public int top;
	public int cover;
	public int price;
}
