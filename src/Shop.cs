/*
 * Holds shop items both as one flat list and grouped by kind. Each item has a cost item, price,
 * discount price and chip id and count.
 */
using UnityEngine;
using System.Collections.Generic;
public class Shop {

	public List<ItemInfo> itemlist;
	public ItemType typelist;

	public class ItemInfo{
		public int id;
		public int type;
		public string costitem;
		public int price;
		public int disprice;
		public string desc;
		public string name;
		public string sourceid;
		public string quality;
		public int chip_num;
		public int chip_id;
	}
	public class ItemType{
		public List<ItemInfo> prop;
		public List<ItemInfo> handgun;
		public List<ItemInfo> machinegun;
		public List<ItemInfo> sniper;
		public List<ItemInfo> specialgun;
	}
}
