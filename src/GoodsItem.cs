/*
 * Describes a goods entry by id, type, name, description, quality and src.
 */
using UnityEngine;

public class GoodsItem {

	public int id;
	public int type;
	public string name;
	public string desc;
	public int quality;
	public string src;
}
