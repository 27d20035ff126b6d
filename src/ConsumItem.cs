/*
 * Holds an item id, gid and count. The no field starts at -1.
 */
using UnityEngine;

public class ConsumItem{
	public string id;
	public int gid;
	public int no = -1;
	public int count;
}
