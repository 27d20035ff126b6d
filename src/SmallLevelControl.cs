/*
 * Runs one battle scene from setup to settlement. Awake reads Guider.Type: daily, survival and
 * boss challenges load a challenge config and start their own spawn and countdown coroutines,
 * while other modes hand off to LevelManager.LoadLevel, and StartLevle then sets up a level from a
 * LevelConfig. Story and sniper levels walk the player through numbered shoot points, each with
 * numbered enemy turns; CheckData waits for each turn to be spawned and cleared before starting
 * the next turn or point. The counters remainEnemyNumber, haveCreateEnemyNuber and
 * currentShootEnemyMaxNum are shared by the spawn coroutines, ReduceRemainNumber and the checking
 * loops. The timer, hostage death, player death, quitting and clearing the last point all end in
 * ProcessMissionResult, which computes rewards, freezes time and posts the result; the server
 * callback shows the finish panel and returns to the main scene once the player confirms.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using System;
using Fentedor.GameNetwork;

/**
 * 关卡控制
 * */
public class SmallLevelControl : MonoBehaviour
{
	//产品开发提供敌人预制器件
	public GameObject[] enemyPrefabs;
	//产品开发提供敌人预制器件
	public GameObject[] hostagePrefags;
	//产品开发提供主角预制器件
	public GameObject[] playerGameObject;
	
	//每关选中的关卡信息根据配置文件ID加载
	private LevelConfig curLevelConfig;
	
	//每日挑战信息根据服务器端配置的信息根据ID加载
	private DailyChargeLevelConfig curDailyChargeConfig;
	
	
	/// <summary>
	/// One-based key into shootPointDic and zombieSpawnDic. CheckData advances it after every turn
	/// of the current point is cleared.
	/// </summary>
	private int currentShootIndex = 1;

	/// <summary>
	/// Wave number shown as "wave:current/WaveAmount". It counts turns across all shoot points, and
	/// in challenges it counts spawned waves.
	/// </summary>
	private int currentWave = 1;
	
	//当前的射击点配置信息
	private ZombieSpawnConfig _currentShootPointZombieSpawnConfig;
	
	//当前生成敌人的波次配置信息
	private SpawnEnemyTurnConfig spawnEnemeyTrunConfig;
	
	//总共的射击点数量
	private int maxShootCount;

	/// <summary>
	/// Set in Awake, so it points at the most recently awakened controller.
	/// </summary>
	public static SmallLevelControl Instance;

	//敌人的波次计数信息
	private int currentTurnNumber;
	
	//敌人的总波次计数信息
	private int maxTurnNumber;
	
	//单次波次计数信息
	private int currentShootEnemyMaxNum;
	
	//剩余的敌人数量
	private int remainEnemyNumber;
	
	//已经生成的敌人数量
	private int haveCreateEnemyNuber;

	//当前波次的敌人是否已经全部生成完毕
	private bool enemyIsCreated;
	
	
	/// <summary>
	/// Total shown next to currentWave in the HUD. It is filled by GetWaveAmount, which for levels
	/// needs maxShootCount to be set first.
	/// </summary>
	private int WaveAmount;
	
	private PlayerManager m_PlayerManager;

	private vp_DamageHandler hostageDamagerHander;

	/// <summary>
	/// Filled during play and at settlement. Its clientData and kill counts go to the server, and
	/// the whole object goes to LevelManager.LevelResult.
	/// </summary>
	public LevelStatisticsData levelStatisticsData;
	
	public bool MissionIsSuccess;
	
	public bool haveHostage;
	
	public bool haveAssistant;

	/// <summary>
	/// Transform passed to each newly spawned enemy through SetTarget. With a hostage it is
	/// recomputed for every enemy in SpawnEnemy.
	/// </summary>
	public Transform EnemyTagetTarget;
	private Transform hostageTransform;

	public float dailyChallengeTime;

	public float startTime;

	public bool playerHaveSwitchGun;

	public bool m_UseAdrenalin;

	public bool m_UseBlood;

	public bool m_UseClip;

	public bool m_UseGrenade;

	/// <summary>
	/// Four slots for prop ids 101, 102, 103 and 104 in that order. CalculatePropsUse and
	/// SendRequest both rely on this order.
	/// </summary>
	public int[] propsUse = new int[4];
	
	private void Awake()
	{
		Instance = this;

		levelStatisticsData = new LevelStatisticsData();
		
		switch (Guider.Type)
		{
			//每日挑战
		case Guider.BattleType.CHALLENGE:
			// Guider.point is used zero-based here, while the ids reported to the server and
			// analytics add one.
			DailyFightConfig dailyFightConfig = InitData.instance.gold_fb_config[Guider.point];
			this.curDailyChargeConfig = LevelManager.Instance.GetDailyChargeLevelConfig(dailyFightConfig);
			// The coroutine runs up to its first yield before GetWaveAmount is called. For
			// CHALLENGE the wave total does not depend on the loaded config.
			StartCoroutine(StartDailyChallenge());
			this.WaveAmount = GetWaveAmount();
			break;
		//生存挑战
		case Guider.BattleType.CHALLENGE_SURVIAL:
		case Guider.BattleType.CHALLENGE_BOSS:
			this.curDailyChargeConfig = LevelManager.Instance.GetChallengeLevelConfig(Guider.Type);
			StartCoroutine(StartSurviveChallenge());
			this.WaveAmount = GetWaveAmount();
			break;
		default:
			// Level ids are one-based: point 0 gives level 1, and any negative point is clamped to
			// 1. Chapter ids are clamped at 0.
			int levelId = System.Math.Max(Guider.point + 1, 1);
			int chapterID = System.Math.Max(Guider.chooseStage, 0);
			LevelManager.Instance.LoadLevel(chapterID, levelId, Guider.Type);
			break;
		}

		startTime = Time.time;

		// Produces an event name such as "enter_MAIN_3" when point is 2.
		GameEventReport.ReportEvent(string.Format("enter_{0}_{1}", Enum.GetName(typeof(Guider.BattleType), Guider.Type), Guider.point + 1));
	}
	
	private IEnumerator StartDailyChallenge()
	{
		// Waves and the countdown start only after the player exists and has its health and guns
		// set.
		yield return StartCoroutine(InitDailyChallengeData());
		
		StartCoroutine(loadDailyChallenge());
		StartCoroutine(TimeControl());
	}
	private IEnumerator InitDailyChallengeData()
	{
		this.dailyChallengeTime = curDailyChargeConfig.dailyConfig.changeTime;
		
		// The player is spawned facing the challenge look-at point.
		Vector3 forwardDir = curDailyChargeConfig.playerLookAtPoint.position - curDailyChargeConfig.playerSpawnPoint;
		Quaternion lookAtRot = Quaternion.LookRotation(forwardDir);
		GameObject go = (GameObject)GameObject.Instantiate(playerGameObject[0], curDailyChargeConfig.playerSpawnPoint, lookAtRot);
		m_PlayerManager = go.GetComponent<NormalPlayerManager>();

		// Waiting lets at least one frame pass after Instantiate, so the player's components have
		// run Start before their health and weapon are overwritten.
		yield return new WaitForSeconds(0.02f);
		// Challenge health comes from Guider.hp, not from the challenge config.
		m_PlayerManager.GetPlayerDamageHandler().MaxHealth = Guider.hp;
		m_PlayerManager.GetPlayerDamageHandler().m_CurrentHealth = Guider.hp;
		m_PlayerManager.GetWeaponHandler().SetStartWeapon(curDailyChargeConfig.equipGunId);
		UIControl.Instance.SetGunIcon(curDailyChargeConfig.equipGunId);
		yield return new WaitForSeconds(1.0f);
		SetNormalPlayerGunData(curDailyChargeConfig.gunDic);

		// Statistics are cleared after setup, so nothing recorded while spawning counts toward the
		// result.
		levelStatisticsData.ResetData();
	}
	
	//每日挑战的加载
	private IEnumerator loadDailyChallenge()
	{
		// Polls every frame. DailyChallengeLoadWave sets remainEnemyNumber before its first yield,
		// so the next poll already sees the new total and does not start a second wave. If both
		// configured point counts are zero, the count stays at zero and a new wave starts on every
		// frame.
		StartCoroutine(DailyChallengeLoadWave());

		while (true)
		{
			yield return null;

			if (remainEnemyNumber <= 0)
			{
				currentWave++;
				StartCoroutine(DailyChallengeLoadWave());
			}
		}
	}

	/// <summary>
	/// Counts down in one-second steps of scaled time, so it halts while timeScale is 0. The checks
	/// against 10 and 3 match only when the starting time is a whole number: 60 reaches 10 exactly,
	/// but 60.5 passes from 10.5 to 9.5.
	/// </summary>
	private IEnumerator TimeControl()
	{
		YY_LevelHUD.Instance.SetTimesView();
		YY_LevelHUD.Instance.SetTimes(dailyChallengeTime);
		while (dailyChallengeTime > 0)
		{
			yield return new WaitForSeconds(1);
			dailyChallengeTime--;
			if (dailyChallengeTime == 10)
			{
				YY_LevelHUD.Instance.ChangeTimeColor();
			}
			if (dailyChallengeTime == 3)
			{
				YY_LevelHUD.Instance.PlayTimesAnimation();
			}
			YY_LevelHUD.Instance.SetTimes(dailyChallengeTime);
		}
		
		// When the timer runs out, the battle ends as a win in every challenge mode that starts
		// this coroutine.
		StartCoroutine(ProcessMissionResult(true));
	}
	
	/**
	 * 加载波次
	 * */
	private IEnumerator DailyChallengeLoadWave()
	{
		YY_LevelHUD.Instance.playTisAnimation(MyText.wave + ":" + currentWave + "/" + WaveAmount);//每日挑战波次
		
		enemyIsCreated = false;
		//加载第一个射击点的第currentTurnNumber波敌人
		currentShootEnemyMaxNum = 0;
		remainEnemyNumber = 0;
		
		// Each spawn point runs its own coroutine, which first waits its own delay and then spawns
		// the configured number of enemies.
		StartCoroutine(CreateZombie(curDailyChargeConfig.zombieSpawnPoint1, curDailyChargeConfig.dailyConfig.point1MaxCreateNumber, curDailyChargeConfig.dailyConfig.zombieList, curDailyChargeConfig.dailyConfig.zombiePoint1Delay, curDailyChargeConfig.dailyConfig.zombieCreateDelay));
		currentShootEnemyMaxNum += curDailyChargeConfig.dailyConfig.point1MaxCreateNumber;
		StartCoroutine(CreateZombie(curDailyChargeConfig.zombieSpawnPoint2, curDailyChargeConfig.dailyConfig.point2MaxCreateNumber, curDailyChargeConfig.dailyConfig.zombieList, curDailyChargeConfig.dailyConfig.zombiePoint2Delay, curDailyChargeConfig.dailyConfig.zombieCreateDelay));
		currentShootEnemyMaxNum += curDailyChargeConfig.dailyConfig.point2MaxCreateNumber;
		// The remaining count is set to the full planned total before any enemy exists, so it also
		// counts enemies still waiting to spawn.
		remainEnemyNumber = currentShootEnemyMaxNum;
		enemyIsCreated = true;

		UpdateUI();
		
		yield return null;
	}
	
	/**
	 * 产生点配置
	 * */
	private IEnumerator CreateZombie(Vector3 position, int number, List<int> zombieList, double waveDelayTime, double delay)
	{
		// waveDelayTime is paid once before the first enemy. The per-enemy delay follows every
		// spawn, including the last one.
		yield return new WaitForSeconds((float)waveDelayTime);
		
		for (int i = 0; i < number; i++)
		{
			// The integer Random.Range excludes its upper bound, so each entry of zombieList has
			// the same chance.
			int enemyConfigRandomIndex = UnityEngine.Random.Range(0,zombieList.Count);

			EnemyConfig enemyConfig = curDailyChargeConfig.enemyDic[zombieList[enemyConfigRandomIndex]];
			// ModelId is one-based into enemyPrefabs: ModelId 3 uses enemyPrefabs[2]. Instances
			// come from the pool named "EnemyPool".
			GameObject enemy = YY_Utils.Spawn("EnemyPool", enemyPrefabs[enemyConfig.ModelId - 1], position, Quaternion.identity);
			EnemyTagetTarget = m_PlayerManager.transform;
			// Init is sent before SetTarget. DontRequireReceiver lets objects without these
			// handlers be skipped silently.
			enemy.SendMessageUpwards("Init",enemyConfig, SendMessageOptions.DontRequireReceiver);
			enemy.SendMessageUpwards("SetTarget",EnemyTagetTarget.gameObject, SendMessageOptions.DontRequireReceiver);
			haveCreateEnemyNuber++;
			yield return new WaitForSeconds((float)delay);
		}
	}
	
	//生存挑战的加载
	private IEnumerator StartSurviveChallenge()
	{
		// Survival and boss challenges reuse the daily-challenge player setup and the countdown.
		yield return StartCoroutine(InitDailyChallengeData());

		StartCoroutine(loadSurviveChallenge());
		StartCoroutine(TimeControl());
	}

	/// <summary>
	/// Spawns a wave, then waits waveGapTime whether or not that wave was cleared, and repeats
	/// until currentWave reaches WaveAmount. With WaveAmount 3, waves 1, 2 and 3 are spawned and
	/// the countdown decides the end. Each wave resets remainEnemyNumber, so enemies left from
	/// earlier waves drop out of the count.
	/// </summary>
	private IEnumerator loadSurviveChallenge()
	{

		StartCoroutine(DailyChallengeLoadWave());

		yield return new WaitForSeconds(curDailyChargeConfig.dailyConfig.waveGapTime);

		if (currentWave < WaveAmount)
		{
			currentWave++;
			StartCoroutine(loadSurviveChallenge());
		}

	}
	
	/// <summary>
	/// There is no lower bound, so the count can go below zero. Every check uses "&gt; 0" or "&lt;=
	/// 0", so a negative count is treated as cleared.
	/// </summary>
	public void ReduceRemainNumber(int number)
	{
		remainEnemyNumber -= number;
		UpdateUI();
	}
	
	//开始挑战每一关
	public void StartLevle(LevelConfig config)
	{
		this.curLevelConfig = config;
		StartCoroutine(StartLoadSmallLevel());
	}
	
	private IEnumerator StartLoadSmallLevel()
	{
		// initData must finish first, because loadShoot needs the player and maxShootCount.
		yield return StartCoroutine(initData());
		
		loadShoot(currentShootIndex);
	}
	
	private IEnumerator initData()
	{
		// Sniper levels use playerGameObject[1], which faces the first look-at point after a 0.05
		// s delay. Other levels use playerGameObject[0], which is spawned already facing the first
		// shoot point.
		if (Guider.Type == Guider.BattleType.SNIPER)
		{
			Vector3 forwardDir = curLevelConfig.preSetPointConfig.lookAtPointDic[1] - curLevelConfig.preSetPointConfig.playerSpawnPoint;
			Quaternion lookAtRot = Quaternion.LookRotation(forwardDir);
			GameObject go = (GameObject)GameObject.Instantiate(playerGameObject[1], curLevelConfig.preSetPointConfig.playerSpawnPoint, Quaternion.identity);

			yield return new WaitForSeconds(0.05f);

			go.transform.localEulerAngles = lookAtRot.eulerAngles;
			m_PlayerManager = go.GetComponent<SniperPlayerManager>();
		}
		else
		{
			Vector3 forwardDir = curLevelConfig.preSetPointConfig.shootPointDic[1] - curLevelConfig.preSetPointConfig.playerSpawnPoint;
			Quaternion lookAtRot = Quaternion.LookRotation(forwardDir);
			GameObject go = (GameObject)GameObject.Instantiate(playerGameObject[0], curLevelConfig.preSetPointConfig.playerSpawnPoint, lookAtRot);
			
			m_PlayerManager = go.GetComponent<NormalPlayerManager>();
		}
		
		
		if (Guider.Type == Guider.BattleType.SNIPER)
		{
			m_PlayerManager.transform.position = curLevelConfig.preSetPointConfig.playerSpawnPoint;
			// loadShoot and GetWaveAmount index these dictionaries by 1..maxShootCount, so their
			// keys must run consecutively from 1.
			this.maxShootCount = curLevelConfig.preSetPointConfig.shootPointDic.Count;
			currentShootIndex = 1;
			yield return new WaitForSeconds(0.02f);
			SetSniperPlayerGunData(curLevelConfig.gunDic);
			// Sniper levels take no health from the level config.
			m_PlayerManager.GetGunHanddle().SwitchGunById(curLevelConfig.selectGunNumber);
		}
		else
		{
			// Normal levels set both maximum and current health to heroLife.
			m_PlayerManager.GetPlayerDamageHandler().MaxHealth = curLevelConfig.heroLife;
			m_PlayerManager.GetPlayerDamageHandler().m_CurrentHealth = curLevelConfig.heroLife;
			m_PlayerManager.transform.position = curLevelConfig.preSetPointConfig.playerSpawnPoint;
			this.maxShootCount = curLevelConfig.preSetPointConfig.shootPointDic.Count;
			currentShootIndex = 1;
			yield return new WaitForSeconds(0.02f);
			m_PlayerManager.GetWeaponHandler().SetStartWeapon(curLevelConfig.selectGunNumber);
			UIControl.Instance.SetGunIcon(curLevelConfig.selectGunNumber);
			yield return new WaitForSeconds(1.0f);
			SetNormalPlayerGunData(curLevelConfig.gunDic);
			
			SetPropInfo();
		}
		
		// Must run after maxShootCount is set. For example, two points with 3 and 2 turns give
		// WaveAmount 5.
		WaveAmount = GetWaveAmount();
	}
	
	
	/// <summary>
	/// Pushes the starting prop counts to the HUD, in MAIN only. By the setter called: 101 is
	/// blood, 102 grenade, 103 time slow and 104 ammo. A missing key leaves that HUD counter
	/// untouched.
	/// </summary>
	public void SetPropInfo()
	{
		if (Guider.Type == Guider.BattleType.MAIN)
		{
			if (curLevelConfig.havePropDic.ContainsKey(101))
			{
				int propNumber = curLevelConfig.havePropDic[101];
				UIControl.Instance.SetBloodNumber(propNumber);
			}
			if (curLevelConfig.havePropDic.ContainsKey(102))
			{
				int propNumber = curLevelConfig.havePropDic[102];
				UIControl.Instance.SetGrenadeNumber(propNumber);
			}
			if (curLevelConfig.havePropDic.ContainsKey(103))
			{
				int propNumber = curLevelConfig.havePropDic[103];
				UIControl.Instance.SetTimeSlowNumber(propNumber);
			}
			if (curLevelConfig.havePropDic.ContainsKey(104))
			{
				int propNumber = curLevelConfig.havePropDic[104];
				UIControl.Instance.SetAddAmmoNumber(propNumber);
			}
		}
	}
	
	/// <summary>
	/// Weapon list position i maps to gun id i+1. Damage is not per gun: every configured weapon
	/// gets the summed attack from GetAllGunAtk, with crit set to beginCrit times that sum. 60 /
	/// speed turns the configured speed into the interval between shots, so 600 gives 0.1.
	/// </summary>
	public void SetNormalPlayerGunData(Dictionary<int, GunConfig> gunDic)
	{
		List<vp_FPWeapon> weaponList = m_PlayerManager.GetWeaponHandler().getWeaponList();

		float atk = GetAllGunAtk();
		float crit = InitData.instance.playerDatas.beginCrit * atk;
		for (int i = 0; i < weaponList.Count; i++)
		{
			int gunId = i + 1;
			if (gunDic.ContainsKey(gunId))
			{
				weaponList[i].weaponShooter.ProjectileFiringRate = 60.0f / gunDic[gunId].speed;
				
				weaponList[i].weaponShooter.ProjectileTapFiringRate = gunDic[gunId].tapSpeed;
				weaponList[i].weaponShooter.SetMaxSpread(gunDic[gunId].hitProbability);
				weaponList[i].weaponShooter.setBullectDamage(atk, crit);
				weaponList[i].weaponReloader.ReloadDuration = gunDic[gunId].reloadTime;

				weaponList[i].m_ZoomType = gunDic[gunId].zoomType;

				// Ammo is set only for weapons the inventory already holds.
				if (m_PlayerManager.GetSimpleInventory().HaveItem(weaponList[i].gameObject.name))
				{
					int ammoCount = gunDic[gunId].ammoCount;

					int remainAmmoCount = ammoCount;
					
					m_PlayerManager.GetSimpleInventory().SetWeaponTypeAmmo(weaponList[i].gameObject.name, remainAmmoCount, ammoCount);

					// Uses the level's equipClipNumber, or 50 clips when there is no level config,
					// as in challenges. One clip is loaded, so reserve = (clips-1) × ammo: 5 clips
					// of 30 give a total of 150 and a reserve of 120.
					int gunClip = 0;
					if (curLevelConfig != null)
					{
						gunClip = curLevelConfig.playConfig.equipClipNumber;
					}
					else 
					{
						gunClip	= 50;
					}

					int totalCount = gunClip * ammoCount;
					int remainAmmoClips = (gunClip - 1) * ammoCount;
					
					m_PlayerManager.GetSimpleInventory().SetTotalAmmoClips(totalCount, weaponList[i].gameObject.name);
					m_PlayerManager.GetSimpleInventory().SetRemainAmmoCount(remainAmmoClips, weaponList[i].gameObject.name);
				}
			}
		}

		// The trial gun is applied last, so its settings override the loop above for that weapon.
		SetTrialGunData(weaponList);
	}

	/// <summary>
	/// Only MAIN and SNIPER look up a trial gun, by chapter chooseStage+1 and level point+1. A
	/// trygunid of 0 means there is no trial gun, and a nonzero id maps to weapon index trygunid-1.
	/// </summary>
	private void SetTrialGunData(List<vp_FPWeapon> weaponList)
	{
		Guider.BattleType type = Guider.Type;
		int point = Guider.point;
		TryGunInfo tryGunInfo = null;
		switch (type)
		{
		case Guider.BattleType.MAIN:
			tryGunInfo = (InitData.chapterPlayConfigDic[Guider.chooseStage + 1]).mainPlayConfigDic[point + 1].tryInfo;
			break;
		case Guider.BattleType.SNIPER:
			tryGunInfo = (InitData.chapterPlayConfigDic[Guider.chooseStage + 1]).sniperPlayConfigDic[point + 1].tryInfo;
			break;
		default:
			return;
		}

		if (tryGunInfo != null && tryGunInfo.trygunid != 0)
		{
			float atk = GetAllGunAtk();
			float crit = InitData.instance.playerDatas.beginCrit * atk;

			GunConfig gunConfig = WeaponUtils.id2GunConfigInTrial(tryGunInfo.trygunid);

			int i = tryGunInfo.trygunid - 1;
			weaponList[i].weaponShooter.ProjectileFiringRate = 60.0f / gunConfig.speed;
			
			weaponList[i].weaponShooter.ProjectileTapFiringRate = gunConfig.tapSpeed;
			weaponList[i].weaponShooter.SetMaxSpread(gunConfig.hitProbability);
			weaponList[i].weaponShooter.setBullectDamage(atk, crit);
			weaponList[i].weaponReloader.ReloadDuration = gunConfig.reloadTime;
			
			weaponList[i].m_ZoomType = gunConfig.zoomType;

			int ammoCount = gunConfig.ammoCount;

			int remainAmmoCount = ammoCount;
			m_PlayerManager.GetSimpleInventory().SetWeaponTypeAmmo(weaponList[i].gameObject.name, remainAmmoCount, ammoCount);

			int gunClip = 0;
			if (Guider.Type == Guider.BattleType.CHALLENGE)
			{
				gunClip	= 50;
			}
			else
			{
				gunClip = curLevelConfig.playConfig.equipClipNumber;
			}

			// The same clip calculation as in SetNormalPlayerGunData.
			int totalCount = gunClip * ammoCount;
			int remainAmmoClips = (gunClip - 1) * ammoCount;
			
			m_PlayerManager.GetSimpleInventory().SetTotalAmmoClips(totalCount, weaponList[i].gameObject.name);
			m_PlayerManager.GetSimpleInventory().SetRemainAmmoCount(remainAmmoClips, weaponList[i].gameObject.name);
		}
	}
	
	/// <summary>
	/// Restores weapon stats from the mode's gun config using each gun's own attackDamage, and crit
	/// becomes (1+headDamage) × attackDamage: attack 20 with headDamage 0.5 gives 30. Only MAIN and
	/// CHALLENGE select a dictionary. Ammo is not touched.
	/// </summary>
	public void ResetNormalGunInfo()
	{
		Dictionary<int, GunConfig> gunDic = null;
		if (Guider.Type == Guider.BattleType.MAIN)
		{
			gunDic = GetCurLevelConfig().gunDic;
		}
		else if (Guider.Type == Guider.BattleType.CHALLENGE)
		{
			gunDic = curDailyChargeConfig.gunDic;
		}
		
		List<vp_FPWeapon> weaponList = m_PlayerManager.GetWeaponHandler().getWeaponList();
		for (int i = 0; i < weaponList.Count; i++)
		{
			int gunId = i + 1;
			if (gunDic.ContainsKey(gunId))
			{
				weaponList[i].weaponShooter.ProjectileFiringRate = 60.0f / gunDic[gunId].speed;
				
				weaponList[i].weaponShooter.ProjectileTapFiringRate = gunDic[gunId].tapSpeed;
				weaponList[i].weaponShooter.SetMaxSpread(gunDic[gunId].hitProbability);
				weaponList[i].weaponShooter.setBullectDamage(gunDic[gunId].attackDamage, (1 + gunDic[gunId].headDamage) * gunDic[gunId].attackDamage);
				weaponList[i].weaponReloader.ReloadDuration = gunDic[gunId].reloadTime;
				weaponList[i].m_ZoomType = gunDic[gunId].zoomType;
			}
		}
	}
	
	//设置信息
	public void SetSniperPlayerGunData(Dictionary<int, GunConfig> gunDic)
	{
		// Sniper guns are matched by their GunID, not by list position.
		List<Gun> list = m_PlayerManager.GetGunHanddle().GetGuns();
		for (int i = 0; i < list.Count; i++)
		{
			int gunID = list[i].GunID;
			if (gunDic.ContainsKey(gunID))
			{
				m_PlayerManager.GetGunHanddle().InitGun(gunID, gunDic[gunID]);
			}
		}

		SetTrialSnipGun();
	}

	/// <summary>
	/// Applies the sniper trial gun, which exists only in SNIPER levels, after the regular sniper
	/// guns are set.
	/// </summary>
	private void SetTrialSnipGun()
	{
		Guider.BattleType type = Guider.Type;
		int point = Guider.point;
		TryGunInfo tryGunInfo = null;
		switch (type)
		{
		case Guider.BattleType.SNIPER:
			tryGunInfo = (InitData.chapterPlayConfigDic[Guider.chooseStage + 1]).sniperPlayConfigDic[point + 1].tryInfo;
			break;
		default:
			return;
		}
		
		if (tryGunInfo != null && tryGunInfo.trygunid != 0)
		{
			GunConfig gunConfig = WeaponUtils.id2GunConfigInTrial(tryGunInfo.trygunid);

			m_PlayerManager.GetGunHanddle().InitGun(tryGunInfo.trygunid, gunConfig);
		}
	}
	
	//产生一个射击点
	private void loadShoot(int index)
	{
		// Loading a point resets the turn counter and sends the player toward the point, but it
		// spawns nothing. BeginToCreateEnemy starts the enemies.
		this._currentShootPointZombieSpawnConfig = curLevelConfig.playConfig.zombieSpawnDic[index];
		maxTurnNumber = _currentShootPointZombieSpawnConfig.SpawnEnemyTurnsDic.Count;
		currentTurnNumber = 1;

		PlayerNavigation.Instance.SetTargetPosition(curLevelConfig.preSetPointConfig.shootPointDic[index], curLevelConfig.preSetPointConfig.lookAtPointDic[index]);
		
		//加载任务目标人物
		if(_currentShootPointZombieSpawnConfig.hostageId != 0)
		{
			haveHostage = true;
			hostageTransform = CreateHostage(this._currentShootPointZombieSpawnConfig.hostageSpawnPointName, _currentShootPointZombieSpawnConfig.hostageId);
		}
		else
		{
			haveHostage = false;
			// Without a hostage every enemy targets the player. With a hostage the target is
			// chosen per enemy in SpawnEnemy.
			EnemyTagetTarget = m_PlayerManager.transform;
		}
			
		//加载任务帮助人物
		if(_currentShootPointZombieSpawnConfig.assistantId != 0)
		{
			haveAssistant = true;
		}
		else
		{
			haveAssistant = false;
		}
	}
	
	/**
	 * 生成挟持人质
	 * */
	private Transform CreateHostage(string pointName, int id)
	{
		// Hostage modeId is one-based into hostagePrefags. The hostage's health comes from the
		// hostage config, and a death watcher starts at once.
		Vector3 createPos = curLevelConfig.preSetPointConfig.hostageSpawnPointDic[pointName];
		GameObject hostage = (GameObject)GameObject.Instantiate(hostagePrefags[curLevelConfig.hostageDic[id].modeId - 1], createPos, Quaternion.identity);

		hostageDamagerHander = hostage.GetComponent<vp_DamageHandler>();
		
		hostageDamagerHander.m_CurrentHealth = curLevelConfig.hostageDic[id].hp;

		StartCoroutine(HostageIsDie());
		return hostage.transform;
	}

	/// <summary>
	/// Checks the hostage's health every frame. Once it is at or below zero, the mission ends as a
	/// failure.
	/// </summary>
	private IEnumerator HostageIsDie()
	{
		while (hostageDamagerHander.m_CurrentHealth > 0)
		{
			yield return null;
		}
		
		StartCoroutine(ProcessMissionResult(false));

		yield break;
	}
	
	//加载其中一波敌人
	private IEnumerator loadTurn(int turnIndex)
	{
		// enemyIsCreated stays false until every spawn point of the turn has been started, which
		// keeps CheckData from reading the count of 0 set here as a cleared turn.
		enemyIsCreated = false;
		//加载第一个射击点的第currentTurnNumber波敌人
		currentShootEnemyMaxNum = 0;
		remainEnemyNumber = 0;
		
		spawnEnemeyTrunConfig = _currentShootPointZombieSpawnConfig.SpawnEnemyTurnsDic[turnIndex];
		yield return new WaitForSeconds(spawnEnemeyTrunConfig.trunDelayTime);
		
		// Each point waits its own delay, then its enemies are counted and spawned without
		// blocking the loop. For example, points with 4 and 3 enemies give currentShootEnemyMaxNum
		// 7.
		foreach (KeyValuePair<string,PointSpawnEnmeyConfig> kvp in spawnEnemeyTrunConfig.pointSpawnEnemyDic)
		{
			//加载每个产生点的敌人
			yield return new WaitForSeconds(kvp.Value.trunDelayTime);
			currentShootEnemyMaxNum += kvp.Value.spawnEnemyList.Count;
			StartCoroutine(SpawnEnemy(kvp.Value));
		}
		
		// The count was zeroed above, so this sets it to exactly the turn's planned total.
		remainEnemyNumber += currentShootEnemyMaxNum;
		enemyIsCreated = true;
		UpdateUI();
	}
	
	//生成一组敌人
	private IEnumerator SpawnEnemy(PointSpawnEnmeyConfig pointSpawnConfig)
	{
		// Spawns a point's enemies one by one, waiting spawnEnemyDely after each.
		Vector3 spawnPoint = curLevelConfig.preSetPointConfig.enemySpawnPointDic[pointSpawnConfig.spawnPointName];
		List<EnemyTips> spawnEnemyList = pointSpawnConfig.spawnEnemyList;
		for (int i = 0; i < spawnEnemyList.Count; i++)
		{
			EnemyConfig enemyConfig = curLevelConfig.enemyDic[spawnEnemyList[i].id];
			
			GameObject enemy = YY_Utils.Spawn("EnemyPool", enemyPrefabs[enemyConfig.ModelId - 1], spawnPoint, Quaternion.identity);
			// An enemy flagged with tips 1 also triggers a caution panel 3 seconds later.
			if (spawnEnemyList[i].tips == 1)
			{
				StartCoroutine(ShowCautionTips(enemyConfig, 3));
			}
			enemy.SendMessageUpwards("Init",enemyConfig, SendMessageOptions.DontRequireReceiver);

			if (haveHostage)
			{
				float enemyPlayerDis = Vector3.Distance(enemy.transform.position, m_PlayerManager.transform.position);
				float enemyHostageDis = Vector3.Distance(enemy.transform.position, hostageTransform.position);
				// The enemy targets whichever of player and hostage is closer, and a tie goes to
				// the hostage.
				if (enemyPlayerDis < enemyHostageDis)
				{
					EnemyTagetTarget = m_PlayerManager.transform;
				}
				else
				{
					EnemyTagetTarget = hostageTransform;
				}
			}
			enemy.SendMessageUpwards("SetTarget",EnemyTagetTarget.gameObject, SendMessageOptions.DontRequireReceiver);
			haveCreateEnemyNuber++;
			yield return new WaitForSeconds(pointSpawnConfig.spawnEnemyDely);
		}
	}
	
	/// <summary>
	/// Starts the first turn of the current shoot point. haveCreateEnemyNuber is reset only here,
	/// so within one point it keeps counting across turns.
	/// </summary>
	public void BeginToCreateEnemy(){
		haveCreateEnemyNuber = 0;
		StartCoroutine(loadTurn(currentTurnNumber));
		YY_LevelHUD.Instance.playTisAnimation(MyText.wave + ":" + currentWave + "/" + WaveAmount);
		
		GameCoroutine.StartCoroutine(CheckData());
	}
	
	//只有用户这个射击点的怪物全部被杀死之后才能计数
	private IEnumerator CheckData(){
		while(currentTurnNumber <= maxTurnNumber){
			while(!enemyIsCreated){
				yield return null;
			}
			while(haveCreateEnemyNuber < currentShootEnemyMaxNum){
				yield return null;
			}
			while(remainEnemyNumber > 0){
				UpdateUI();
				yield return 0;
			}
			//修改转身出现BUG
			if (Guider.Type == Guider.BattleType.SNIPER)
			{
				FPSInputControllerMobile.Instance.GetGunHandle().CurrentGun.Zooming = false;
			}
			else
			{
				if (vp_FPPlayerEventHandler.Instance.Zoom.Active)
				{
					vp_FPPlayerEventHandler.Instance.Zoom.TryStop(true);
				}
			}
			
			currentTurnNumber++;
			currentWave++;
			
			if(currentTurnNumber <= maxTurnNumber){
				UpdateUI();
				StartCoroutine(loadTurn(currentTurnNumber));
				YY_LevelHUD.Instance.playTisAnimation(MyText.wave + ":" + currentWave + "/" + WaveAmount);
			}
			yield return 0;
		}
		
		if(currentShootIndex < maxShootCount){
			currentShootIndex++;
			vp_Timer.In(3f, delegate() {
				loadShoot(currentShootIndex);
				UpdateUI();
			});
			
		}else{
			StartCoroutine(ProcessMissionResult(true));
		}
	}

	//判断是否是最后一波的最后一只敌人
	public bool IsLastEnemy()
	{
		// Reads the bullet damage of the current sniper gun, so a GunHanddle must exist in the
		// scene even when the later conditions fail.
		GunHanddle gunHandle = UnityEngine.Object.FindObjectOfType(typeof(GunHanddle)) as GunHanddle;
		float damage = gunHandle.Guns[gunHandle.GunIndex].GetComponent<Gun>().Bullets.GetComponent<AS_Bullet>().Damage;

		// Returns true only on the last turn of the last point with one enemy left, and only if
		// some living "Zombie" has less health than one bullet deals.
		if (currentTurnNumber == maxTurnNumber && remainEnemyNumber == 1 && currentShootIndex == maxShootCount)
		{
			GameObject[] enemys = GameObject.FindGameObjectsWithTag("Zombie");
			
			foreach (var enemy in enemys)
			{
				EnemyDameHander dameHander = enemy.GetComponent<EnemyDameHander>();
				if (dameHander == null)
				{
					continue;
				}
				if (dameHander.m_CurrentHealth > 0)
				{
					if (damage > dameHander.m_CurrentHealth)
					{
						return true;
					}
				}
			}
		}
		return false;
	}
	/// <summary>
	/// CHALLENGE always has 2 waves. Boss and survival divide time by wave with integer division,
	/// so time 120 and wave 30 give 4. Levels sum the turn counts of all shoot points.
	/// </summary>
	private int GetWaveAmount(){
		int ret = 0;
		switch (Guider.Type)
		{
		case Guider.BattleType.CHALLENGE:
			ret = 2;
			break;
		case Guider.BattleType.CHALLENGE_BOSS:
			BossFbConfig bossFbConfig = InitData.instance.boss_fb_config[Guider.point];
			ret = bossFbConfig.time / bossFbConfig.wave;
			break;
		case Guider.BattleType.CHALLENGE_SURVIAL:
			BossFbConfig survFbConfig = InitData.instance.survive_fb_config[Guider.point];
			ret = survFbConfig.time / survFbConfig.wave;
			break;
		default:
			for(int i = 1; i <= maxShootCount; i ++)
			{
				ret += curLevelConfig.playConfig.zombieSpawnDic[i].SpawnEnemyTurnsDic.Count;
			}
			break;
		}
		return ret;
	}
	
	private void UpdateUI()
	{
		YY_LevelHUD.Instance.SetRemainEnemy(remainEnemyNumber);
		YY_LevelHUD.Instance.SetShootPoint(currentShootIndex, maxShootCount);
		YY_LevelHUD.Instance.SetTurn(currentTurnNumber, maxTurnNumber);
	}
	
	//退出战斗
	public void PauseReturnMenu()
	{
		// Quitting from the pause menu is settled as a failure.
		StartCoroutine(ProcessMissionResult(false));
	}
	
	/**
	 * 统计道具
	 */
	private void CalculatePropsUse()
	{
		int propId = GunTrialManager.id;
		switch(propId)
		{
		case 101:
			propsUse[0] = (propsUse[0] - 1) >= 0 ? propsUse[0] - 1 : 0;
			break;
		case 102:
			propsUse[1] = (propsUse[1] - 1) >= 0 ? propsUse[1] - 1 : 0;
			break;
		case 103:
			propsUse[2] = (propsUse[2] - 1) >= 0 ? propsUse[2] - 1 : 0;
			break;
		case 104:
			propsUse[3] = (propsUse[3] - 1) >= 0 ? propsUse[3] - 1 : 0;
			break;
		}
	}
	
	/**
	 *  没有使用道具
	 * */
	private bool NeverUseProp()
	{
		// Returns true only when all four slots are zero.
		foreach (int number in propsUse)
		{
			if (number != 0)
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Waits 2 s, leaves zoom, then waits 0.5 s. The order matters: rewards fill clientData through
	/// ParseToClientData, the statistics set gunId and the flags, and SendRequest then reads both.
	/// After timeScale is set to 0, only callbacks and per-frame yields keep running.
	/// </summary>
	private IEnumerator ProcessMissionResult(bool missionIsSuccess)
	{
		yield return new WaitForSeconds(2.0f);

		//修改转身出现BUG
		if (Guider.Type == Guider.BattleType.SNIPER)
		{
			FPSInputControllerMobile.Instance.GetGunHandle().CurrentGun.Zooming = false;
		}
		else
		{
			if (vp_FPPlayerEventHandler.Instance.Zoom.Active)
			{
				vp_FPPlayerEventHandler.Instance.Zoom.TryStop(true);
			}
		}
		yield return new WaitForSeconds(0.5f);
		this.MissionIsSuccess = missionIsSuccess;
		CalculateLeveAward();
		
		//添加关卡成就统计的信息
		TaskStatistics();
		
		Time.timeScale = 0;
		//向服务器端发送统计的信息
		SendRequest();

		GameEventReport.ReportEvent(string.Format("end_{0}_{1}", Enum.GetName(typeof(Guider.BattleType), Guider.Type), Guider.point + 1));
	}
	
	private void SendRequest()
	{
		// Challenge modes send cmd "dailyfight" with a type of daily, survive or boss. All other
		// modes send "pve" with endSnipe or endMain, plus chapter, level, headshots and the
		// hostage and no-damage flags as 0 or 1.
		JsonData data = new JsonData();

		switch (Guider.Type)
		{
		case Guider.BattleType.CHALLENGE:
			data["cmd"] = "dailyfight";
			data["method"] = "endGame";
			data["type"] = "daily";
			data["ID"] = Guider.point + 1;
			data["kill"] = levelStatisticsData.killNumber;
			data["args"] = levelStatisticsData.clientData;
			break;
		case Guider.BattleType.CHALLENGE_SURVIAL:
			data["cmd"] = "dailyfight";
			data["method"] = "endGame";
			data["type"] = "survive";
			data["ID"] = Guider.point + 1;
			data["kill"] = levelStatisticsData.killNumber;
			data["args"] = levelStatisticsData.clientData;
			break;
		case Guider.BattleType.CHALLENGE_BOSS:
			data["cmd"] = "dailyfight";
			data["method"] = "endGame";
			data["type"] = "boss";
			data["ID"] = Guider.point + 1;
			data["kill"] = levelStatisticsData.killNumber;
			data["args"] = levelStatisticsData.clientData;
			break;
		default:
			data["cmd"] = "pve";
			if (Guider.Type == Guider.BattleType.SNIPER)
			{
				data["method"] = "endSnipe";
			}
			else
			{
				data["method"] = "endMain";
			}
			data["chapter"] = Guider.chooseStage + 1;
			data["level"] = Guider.point + 1;
			data["kill"] = levelStatisticsData.killNumber;
			data["headshot"] = levelStatisticsData.attackHeadNumber;
			data["protect"] = levelStatisticsData.havehostage ? 1 : 0;
			data["allblood"] = levelStatisticsData.heroNoDamage ? 1 : 0;	//无伤：1
			data["gunid"] = levelStatisticsData.gunId;
			data["args"] = levelStatisticsData.clientData;
			break;
		}
		
		//送入是否胜利标签，目前是设计如果突然退出也算挑战失败
		data["win"] = MissionIsSuccess ? 1 : 0;
		if (Guider.BattleKey != null)
		{
			data["key"] = Guider.BattleKey;
		}
		
		// Runs here, so the adjustment to propsUse is applied once per request.
		CalculatePropsUse();
		if (!NeverUseProp())
		{
			JsonData propData = new JsonData();
			
			// Used counts are sent as negative numbers (3 becomes -3), serialised into a nested
			// JSON string.
			propData["101"] = -propsUse[0];
			propData["102"] = -propsUse[1];
			propData["103"] = -propsUse[2];
			propData["104"] = -propsUse[3];
			
			data["cli_csm"] = propData.ToJson();
		}
		print("发起网络请求结算");

		HttpHelper.GetInstance().HttpReq(data, ServerEndGameCallback);
	}

	/// <summary>
	/// A null result shows the network error. Otherwise "ret" 0 stores the server data, and any
	/// other code is shown as a tip. In every case the finish panel opens, and the raw result
	/// string, possibly null, is passed on to it.
	/// </summary>
	public void ServerEndGameCallback(String result)
	{
		if (result == null)
		{
			CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
		}
		else
		{
			JsonData jsonData = JsonMapper.ToObject(result);
			int retCode = (int)jsonData["ret"]; 
			if (retCode == 0)
			{
				this.levelStatisticsData.svrData = jsonData;
			}
			else
			{
				CommonUtils.ShowTips(retCode);
			}
		}

		//修改帮助界面会挡住结算界面
		UnityEngine.Camera cam = UnityEngine.GameObject.Find("UI Root/Camera").GetComponent<UnityEngine.Camera>();
		cam.enabled = true;
		
		HideBloods();
		
		LevelFinsh(this.MissionIsSuccess, levelStatisticsData.missionAwardGold, levelStatisticsData.killReward, levelStatisticsData.killHeadReward, levelStatisticsData.totalAward, result);
		
		StartCoroutine(WaitFinishPanel());
		
		UIControl.Instance.GetComponent<AudioSource>().Stop();
	}
	
	
	private void HideBloods()
	{
		// Removes every SPLATTER object in the scene before the finish panel opens.
		SPLATTER[] splashes = UnityEngine.Object.FindObjectsOfType<SPLATTER>();
		foreach (var item in splashes)
		{
			UnityEngine.Object.Destroy(item.gameObject);
		}
	}
	
	//结算过后遍历结算信息
	private IEnumerator WaitFinishPanel()
	{
		 // OnTouchScreen yields with null, which still steps every frame while timeScale is 0. The
		 // level result is recorded before the main scene loads.
		 yield return StartCoroutine(OnTouchScreen());

		LevelManager.Instance.LevelResult(MissionIsSuccess, levelStatisticsData);

		LevelManager.Instance.LoadMainScene();
	}
	
	//计算每关的奖励信息
	private void CalculateLeveAward()
	{
		// A challenge win pays kills × awardCoins capped at maxAwardCoins, so 5 coins × 30 kills =
		// 150 is capped to 100 when the cap is 100. A level win pays the first reward entry plus
		// kill and headshot rewards. A loss pays nothing.
		if (this.MissionIsSuccess)
		{
			if(Guider.Type == Guider.BattleType.CHALLENGE
				|| Guider.Type == Guider.BattleType.CHALLENGE_SURVIAL
				   || Guider.Type == Guider.BattleType.CHALLENGE_BOSS)
			{
				this.levelStatisticsData.missionAwardGold = 0;
				this.levelStatisticsData.killHeadReward = 0;
				int award = curDailyChargeConfig.dailyConfig.awardCoins * this.levelStatisticsData.killNumber;
				if (award > curDailyChargeConfig.dailyConfig.maxAwardCoins )
				{
					award = curDailyChargeConfig.dailyConfig.maxAwardCoins;
				}
				this.levelStatisticsData.killReward = award;
			}
			else
			{
				this.levelStatisticsData.missionAwardGold = curLevelConfig.playConfig.rewards[0].count;
				this.levelStatisticsData.killReward = levelStatisticsData.killNumber
					* curLevelConfig.playConfig.killReward;
				this.levelStatisticsData.killHeadReward = levelStatisticsData.attackHeadNumber
					* curLevelConfig.playConfig.killHeadReward;
			}
		}
		else
		{
			this.levelStatisticsData.missionAwardGold = 0;
			this.levelStatisticsData.killReward = 0;
			this.levelStatisticsData.killHeadReward = 0;
		}
		
		// The total is computed before ParseToClientData, which builds the clientData that
		// SendRequest sends.
		this.levelStatisticsData.CalcuTotalAward();

		levelStatisticsData.ParseToClientData();
	}
	
	//每关的成就统计
	private void TaskStatistics()
	{
		// On a win outside CHALLENGE, gunId comes from the sniper's current gun or the configured
		// starting gun. heroNoDamage is set only in MAIN, and it is true only when current health
		// equals Guider.hp exactly. On a loss, gunId is -1 and both flags are false.
		if (this.MissionIsSuccess)
		{
			if (Guider.Type != Guider.BattleType.CHALLENGE)
			{
				if (Guider.Type == Guider.BattleType.SNIPER)
				{
					levelStatisticsData.gunId = getPlayerManager().GetGunHanddle().GetCurGunID();
				}
				else
				{
					//get gunid
					if (curLevelConfig != null)
					{
						levelStatisticsData.gunId = curLevelConfig.selectGunNumber;
					}
					else if (curDailyChargeConfig != null)
					{
						levelStatisticsData.gunId = curDailyChargeConfig.equipGunId;
					}
					else
					{
						vp_FPWeaponHandler weaponHandle = getPlayerManager().GetWeaponHandler();
						levelStatisticsData.gunId = weaponHandle == null ? -1 : weaponHandle.CurrentWeaponID;
					}
				}
				
				if (haveHostage)
				{
					levelStatisticsData.havehostage = true;
				}
				else
				{
					levelStatisticsData.havehostage = false;
				}
				
				if (Guider.Type == Guider.BattleType.MAIN)
				{
					if(Guider.hp == m_PlayerManager.GetPlayerDamageHandler().m_CurrentHealth)
					{
						levelStatisticsData.heroNoDamage = true;
					}
					else
					{
						levelStatisticsData.heroNoDamage = false;
					}
				}
			}
			else
			{
				levelStatisticsData.havehostage = false;
				levelStatisticsData.heroNoDamage = false;

				vp_FPWeaponHandler weaponHandle = getPlayerManager().GetWeaponHandler();
				levelStatisticsData.gunId = weaponHandle == null ? -1 : weaponHandle.CurrentWeaponID;
			}
		}
		else
		{
			levelStatisticsData.havehostage = false;
			levelStatisticsData.heroNoDamage = false;
			levelStatisticsData.gunId = -1;
		}
	}
	
	//所有的回合完成之后显示所有的结算界面
	public void LevelFinsh(bool missionFinish, int missionAward, int killAward, int headShootAward, int totalAward, string result)
	{
		//结算面板加在３Dｕｉ上面
		UIControl.Instance.SetGameFinshPanelActivity();
		// Fills in the coin amounts, the win or loss state and the server result, then plays the
		// panel's entry animation.
		GameFinsh.Instance.SetMissionCoinsNumberLabel(missionAward, killAward, headShootAward, totalAward);
		GameFinsh.Instance.SetMissionResult(missionFinish);
		GameFinsh.Instance.SetAwardInMission(result, missionFinish);
		GameFinsh.Instance.PlayGameFinshEnterAnimation();
	}
	
	
	/**
	 * 触摸屏幕之后，界面消失
	 */
	private IEnumerator OnTouchScreen()
	{
		//触摸关闭游戏结算界面
		while (!GameFinsh.Instance.isPressButtonSure)
		{
			yield return null;
		}
	}
	
	
	
	public void PlayerIsDie()
	{
		// The player's death is settled as a failure.
		StartCoroutine(ProcessMissionResult(false));
	}
	
	//提示界面
	public IEnumerator ShowCautionTips(EnemyConfig config, float dt){
		// After dt seconds, stops firing, leaves zoom and shows the crosshair before the caution
		// panel appears.
		yield return new WaitForSeconds(dt);
		//隐藏开火按钮
		JoyStickController.instance.AttackStop();
		if (vp_FPPlayerEventHandler.Instance.Zoom.Active)
		{
			vp_FPPlayerEventHandler.Instance.Zoom.TryStop(true);
			JoyStickController.instance.crosshar.CrosshairShow(true);
		}
		
		CautionTips.GetInstance().ShowTips(config);
	}
	
	/**
	 * 获取道具信息
	 */
	public Dictionary<int, int> GetPropNumber()
	{
		//道具处理 在日常挑战中无
		if (Guider.Type == Guider.BattleType.MAIN)
		{
			return curLevelConfig.havePropDic;
		}
		return null;
	}
	
	/**
	 * 解析属性标签
	 */
	private Dictionary<int, PropConfig> propConfig = null;
	/// <summary>
	/// Loaded on the first call and reused after that.
	/// </summary>
	public Dictionary<int, PropConfig> GetPropConfig()
	{
		if (propConfig == null)
		{
			propConfig = GameDataGetTool.GetPropConfig();
		}
		return propConfig;
	}
	
	public PlayerManager getPlayerManager()
	{
		return m_PlayerManager;
	}
	
	public List<int> getEquipGunDic()
	{
		// MAIN and SNIPER read the level's guns; every other mode reads the challenge config.
		if (Guider.Type == Guider.BattleType.MAIN || Guider.Type == Guider.BattleType.SNIPER)
		{
			return curLevelConfig.gunDic.Keys.ToList();
		}

		return curDailyChargeConfig.gunDic.Keys.ToList();
	}
	
	public Dictionary<int, GunConfig> GetGunDic()
	{
		if (Guider.Type == Guider.BattleType.MAIN || Guider.Type == Guider.BattleType.SNIPER)
		{
			return curLevelConfig.gunDic;
		}
		return curDailyChargeConfig.gunDic;
	}

	public LevelConfig GetCurLevelConfig()
	{
		return curLevelConfig;
	}

	/// <summary>
	/// Adds up element 1 of getGunParam for every owned gun with an id above 0: guns of 40 and 25
	/// give 65, which SetNormalPlayerGunData applies to every weapon.
	/// </summary>
	private float GetAllGunAtk()
	{
		float atk = 0;
		List<PlayerData.Gun> guns = InitData.instance.playerDatas.guns;
		int length = guns.Count;
		for (int i = 0; i < length; i++)
		{
			if (guns[i].id > 0)
			{
				double[] single = WeaponUtils.getGunParam(guns[i]);
				//攻击 = 枪 + 技能
				atk += (float)single[1];
			}
		}

		return atk;
	}

	/// <summary>
	/// Runs the settlement steps of ProcessMissionResult without its delays and without the
	/// end-of-battle analytics event.
	/// </summary>
	public void TestWinGameDirect(bool b)
	{
		if (Guider.Type == Guider.BattleType.SNIPER)
		{
			FPSInputControllerMobile.Instance.GetGunHandle().CurrentGun.Zooming = false;
		}
		else
		{
			if (vp_FPPlayerEventHandler.Instance.Zoom.Active)
			{
				vp_FPPlayerEventHandler.Instance.Zoom.TryStop(true);
			}
		}

		this.MissionIsSuccess = b;
		CalculateLeveAward();
		//添加关卡成就统计的信息
		TaskStatistics();
		Time.timeScale = 0;
		//向服务器端发送统计的信息
		SendRequest();
	}
}
