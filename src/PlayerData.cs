/*
 * Holds the player's saved state: currencies, level, stage progress per mode, battle loadouts,
 * guns, props, task progress and daily, VIP and waiting-task records. UpdateFbMaxInfo works out
 * the furthest chapter and point from mainPve. Both task lists are created empty on first read, so
 * reading them never returns null. The Server class here describes one server entry.
 */
using UnityEngine;
using System.Collections.Generic;
public class PlayerData {
	public int coins;
	public int egy;
	public int cash;
	public int playerlevel;
	private int initHP;
	public int lastTaskTime;
	
	public int mainStage;

	public List<int> mainPve;
	public List<int> supportPve;
	public List<int> snipePve;
	public double lastExitTime;
	public int power;

	public int m_Uid;
	public int m_Gid;
	public string m_Name;

	public List<int> battleGuns;
	public List<int> battleSnipeGun;

	public int rntime;
	public int isFirstCharge;
	public int can_get_egy;
	public int discount_gun;
	public int maxChapter;
	public int maxPoint;
	public DailyReward dailyreward;
	public DailyFavor dfavor;

	public VIPInfo vip;
	/// <summary>
	/// Resets stage progress here and in Guider, but leaves currencies, guns and task lists
	/// unchanged.
	/// </summary>
	public void Clean(){
		Guider.round = 0;
		Guider.point = 0;
		mainStage = 0;
		maxChapter = 0;
		maxPoint = 0;
	}
	/// <summary>
	/// The first chapter with 0 points ends the search. For example, mainPve [10,5,0] gives
	/// maxChapter 2 and maxPoint 5. With no zero, maxChapter is the count and maxPoint is the last
	/// entry. An empty list leaves both as they were. maxChapter is then raised to at least 1.
	/// </summary>
	public void UpdateFbMaxInfo(){
		int count = mainPve.Count;
		for(int i = 0 ; i < count ; i ++){
			maxPoint = mainPve[i];
			if(maxPoint == 0){
				maxChapter = i;
				maxPoint = mainPve[Mathf.Max(0,i-1)];
				break;
			}else{
				if(i == count - 1){
					maxChapter =count;
				}
			}
		}
		maxChapter = Mathf.Max(maxChapter,1);
	}

	public class TaskInfo{
		public int id;
		public bool got;
		public int cfg_num;
		public int num;
	}

	private List<TaskInfo> DoneTaskInfo;
	/// <summary>
	/// An empty list is created on first read, so the getter does not return null, even after null
	/// has been assigned.
	/// </summary>
	public List<TaskInfo> doneTaskInfo{
		get{
			if( DoneTaskInfo == null)
			{
				DoneTaskInfo = new List<TaskInfo>();
			}
			return DoneTaskInfo;
		}
		set{
			DoneTaskInfo = value;
		}
	}

	private List<TaskInfo> DoneAchieveInfo;
	public List<TaskInfo> doneAchieveInfo{
		get{
			if( DoneAchieveInfo == null)
			{
				DoneAchieveInfo = new List<TaskInfo>();
			}
			return DoneAchieveInfo;
		}
		set{
			DoneAchieveInfo = value;
		}
	}

	/// <summary>
	/// Keeps the given gun and prop lists by reference. The task lists stay unset until they are
	/// first read.
	/// </summary>
	public PlayerData (int coins,int egy,int cash,int playerLevel, List<Gun> guns,List<Prop> props)
	{
		this.coins = coins;
		this.egy = egy;
		this.cash = cash;
		this.playerlevel = playerLevel;
		this.guns = guns;
		this.props = props;
	}

	public class DailyReward{
		public double t;
		public int nowadays;
	}
	public class DailyFavor{
		public int time;
		public int weaponId;//领取的武器
	}

	public PlayerData(){}

	public class VIPInfo{
		public int t;
		public int leftdays;
		public int sumdays;
	}
	public float beginCrit;
	public double beginHP;
	public DailyFight dailyfight;
	public class DailyFight{
		public int t;
	}

	public List<Gun> guns;

	public class Gun{
		public int id;
		public int lv;
		public int jie;
	}

	public List<Prop> props;

	public class Prop{
		public int id;
		public int count;
	}

	public List<WaitingTask> waitingTasks;

	public class WaitingTask{
		public int id;
		public int part;
		public double timer;
	}

	public List<int> battleProps;
	
}//end of class PlayerData

/// <summary>
/// Describes a game server entry by svrid, names, pfno, open time and type.
/// </summary>
public class Server:Object {
	public int svrid;
	public string name;
	public int pfno;
	public int opentime;
	public int type;
	public string svrname;
}
