/*
 * Holds weapon and equipment configs, parsed from two JSON text files by a static constructor that
 * runs once before the class is first used. It offers linear lookups into them and into the shop
 * item list, plus a quality-to-sprite-name mapping.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;


public class SoltemexUtils  {

	public class weaponConfig{
		public double id ;
		public string name;
		public double type;
		public string sourceid;
		public double proc ;
		public double cdc ;
		public double ccdc ;
		public double scale ;
		public double tapspd;
		public double bpower;//子弹飞行速度
		public double ismirror; 
		public double stacha;
		public double backp;
		public double backmax ;
		public double backfre;
		public double evo_coef;
		public int evo_cost_item;
		public double hp;
		public double hpadd;
		public double atk;
		public double atkadd;
		public double def;
		public double defadd;
		public double spd;
		public double spdadd;
		public double sta;
		public double staadd;
		public double aim;
		public double aimadd;
		public double clip;
		public double clipadd;
		public double load;
		public double loadadd;
		public double cri;
		public double criadd;
	}

	static List<weaponConfig> weaponList=new List<weaponConfig>();

	static SoltemexUtils(){
		getWeaponConfig();
		getEquipConfig();
	}

	static  void getWeaponConfig(){
		string strContent = InitData.GetOriginalConfigText("weapon_config",".txt");
		JsonData jd = JsonMapper.ToObject (strContent);
		JsonData info = jd ["weapon"];
				
				for(int i=0;i<info.Count;i++){
					// Each array entry is re-serialized and mapped onto weaponConfig, matching
					// JSON keys to its public fields by name.
					weaponConfig tempWeapon=JsonMapper.ToObject<weaponConfig>(info[i].ToJson());
					weaponList.Add(tempWeapon);
				}

	}

	public static weaponConfig getWeaponInfo(string str){

		foreach(weaponConfig item in weaponList){
				// Matches on evo_cost_item, not id, and returns the first hit; the value is
				// compared as its decimal string, so "12" matches 12.
				if((item.evo_cost_item+"")==str)
						return item;
				}
							return null;
	}
			

	/// <summary>
	/// Mapped from the "equip" array the same way as weaponConfig.
	/// </summary>
	public class EquipConfig{
		public int id ;
		public string name;
		public int quality ;
		public string icon;
		public int type;
		public int star;
		public int con;
		public double hp ;
		public double hpadd;
		public double atk ;
		public double atkadd ;
		public double def;
		public double defadd;
		public double proc ;
		public int sellcoins;
	}
	
	static List<EquipConfig> equipList=new List<EquipConfig>();



	static  void getEquipConfig(){
		string strContent = InitData.GetOriginalConfigText("equips_config",".txt");
		JsonData jd = JsonMapper.ToObject (strContent);
		
		JsonData info = jd ["equip"];
		for(int i=0;i<info.Count;i++){
			EquipConfig tempEquip=JsonMapper.ToObject<EquipConfig>(info[i].ToJson());
			equipList.Add(tempEquip);
		}
		
	}
	
	public static EquipConfig getEquipInfo(string str){
		
		foreach(EquipConfig item in equipList){
			// Matches the string form of the equip id; returns null when none matches.
			if((item.id+"")==str)
				return item;
		}
		return null;
	}

	public static Shop.ItemInfo getWeaponInfoFromShop(int id)
	{
				foreach(Shop.ItemInfo item in InitData.instance.shopinfo.itemlist)
				{
					// Returns the first shop item whose chip_id equals id, or null.
					if(item.chip_id == id)
						return item;
				}
					return null;
	}

	public static string quality2Pic(string id)
		{
			if(id == "0"){
				return "XG_l";
			}
			if(id == "1"){
				return "XG_b";
			}
			if(id == "2"){
				return "XG_p";
			}
			if(id == "3"){
				return "XG_g";
			}

			// Any id other than "0" to "2", including null, gets the same sprite name as "3".
			return "XG_g";

	}

	
}
