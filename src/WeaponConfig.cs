/*
 * Holds weapon configuration: type names, per-weapon stats, upgrade and evol level tables, and a
 * Max record with stat caps and weights. getTotalFire combines a weapon's stats into one rating
 * using the Max weights. getPros returns those weights as an array in a fixed order.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponConfig
{
	public List<TypeInfo> typename;
	public List<Weapon> weapon;
	public Max gunmax;
	public List<Level> upgrade;
	public List<Level> evol;

	public class Weapon
	{
		public int id;
		public string name;
		public int type;
		public string sourceid;
		public double hp;
		public double atk;
		public double def;
		public double spd;
		public int sta;
		public double aim;
		public double clip;
		public double load;
		public double cri;
		public double scale;
		public double tapspd;
		public int bpower;
		public int ismirror;
		public int backp;
		//后座力
		public int backmax;
		//后座峰值
		public int backfre;
		//后座频率
		public int stacha;
		//平息率
		public int evo_cost_item;
		//进化碎片编号
		public double proc;
		//进化系数
		public double evo_coef;

		public double hpadd;
		public double atkadd;
		public double defadd;
		public double spdadd;
		public double staadd;
		public double aimadd;
		public double clipadd;
		public double loadadd;
		public double criadd;
		public double atk_coef;
		public int fire;

		/// <summary>
		/// Multiplies each stat by its pro weight and sums the results. sta, aim and load count as
		/// the max minus the value, so lower values score higher. atk is also scaled by atk_coef,
		/// and bpower is subtracted at the end. For example, hp 100 with hppro 0.5, all other terms
		/// zero and bpower 10 gives 40.
		/// </summary>
		public double getTotalFire(Max max){
			return hp * max.hppro + atk * max.atkpro * atk_coef + def * max.defpro + spd * max.spdpro + (max.sta - sta) * max.stapro + (max.aim - aim) * max.aimpro + clip * max.clippro + (max.load - load) * max.loadpro + cri * max.cripro - bpower;
		}

	}

	

	public class TypeInfo
	{
		public int typeId;
		public string name;
	}

	public class Level
	{
		public double lv;
		public double price;
		public double hp;
		public double atk;
		public double def;
		public double spd;
		public double sta;
		public double aim;
		public double clip;
		public double load;
		public double cri;
	}

	//最大属性
	public class Max
	{
		public double hp;
		public double atk;
		public double def;
		public double spd;
		public double sta;
		public double aim;
		public double clip;
		public double load;
		public double cri;
		public double hppro;
		public double atkpro;
		public double defpro;
		public double spdpro;
		public double stapro;
		public double aimpro;
		public double clippro;
		public double loadpro;
		public double cripro;
		//最小属性
		public double loadmin;
		public double stamin;
		public double aimmin;

		private double[] pros;

		/// <summary>
		/// The array is built from the pro fields on the first call and then reused, so later
		/// changes to those fields are not seen. The order is hp, atk, def, spd, sta, aim, clip,
		/// load, cri.
		/// </summary>
		public double[] getPros(){
			if(pros == null){
				pros = new double[9];
				pros[0] = hppro;
				pros[1] = atkpro;
				pros[2] = defpro;
				pros[3] = spdpro;
				pros[4] = stapro;
				pros[5] = aimpro;
				pros[6] = clippro;
				
				pros[7] = loadpro;
				pros[8] = cripro;
			}
			return pros;
		}
	}
}
