/*
 * Animates a four-piece HUD crosshair. Firing or moving spreads the pieces outward and lifts them
 * by a capped recoil offset, and resuming tweens them back to rest positions captured in Start or
 * rebuilt by SetAim. While a shaking spread is active, a coroutine jitters the pieces every 0.05
 * s, and each shot nudges the FPS camera sideways. Reloading swaps the pieces for a progress icon,
 * and any non-normal state tints them red.
 */
using UnityEngine;
using System.Collections;

public class UICrosshair : MonoBehaviour
{

	/// <summary>
	/// The Range attributes only bound the inspector sliders, not values set in code.
	/// </summary>
	[Range(10,30)]//开枪时准星左右移动的距离
	public int attackFireCrosshairRange = 5;
	[Range(10,20)]//移动完成，跑到一半的距离
	public int moveRangeCrosshairRange = 15;
	[Range(0.1f,1f)]//动画缓动时间
	public float smooth = 0.2f;
	
	public UISprite leftSprite;
	public UISprite rightSprite;
	public UISprite upSprite;
	public UISprite downSprite;
	
	/// <summary>
	/// Rest positions of the four pieces. Every spread is measured from these, and SetAim
	/// overwrites them.
	/// </summary>
	private Vector3 leftPosition;
	private Vector3 rightPosition;
	private Vector3 upPosition;
	private Vector3 downPosition;

	private float currentDuration;
	private Camera shakeCamera;
	private vp_FPWeapon weapon;
	public  static bool isshooting = false;

	bool IfShake = false;
	int unitZoom;
	int maxZoom;
	int backup;
	int maxBackUp;
	int safeBackUp;
	int backfree;
	int aim;
	
	/*独立屏幕上与子弹无关的准星动态大小*/
	public int InitAim { get{return aim;} set{aim = value; SetAim(value);} }
	/*动态准星每次放大的单位*/
	public int StaCha { get{return unitZoom;} set{unitZoom = value;} }
	/*动态准星最大的放大倍数*/
	public int Sta { get{return maxZoom;} set{maxZoom = value;} }
	/*准星一次的后坐力*/
	public int BackUp { get{return backup;} set{backup = value;} }
	/*准星后坐力减少比例，也就是放大的单位*/
	public int BackFree { get{return backfree;} set{backfree = value;} }
	/*准星的最大后坐力*/
	public int Backmax { get{return maxBackUp;} set{maxBackUp = value;} }

	public UISprite reloadIcon;
	public UILabel progressLabel;
	private CrossState currentState;

	// Use this for initialization
	void Start () 
	{
		leftPosition = leftSprite.transform.localPosition;
		rightPosition = rightSprite.transform.localPosition;
		upPosition = upSprite.transform.localPosition;
		downPosition = downSprite.transform.localPosition;

		GameObject ob = GameObject.Find ("FPSCamera");
		if (ob) 
		{
			shakeCamera = ob.GetComponent<Camera>();
		}
		// These defaults feed CrosshairOpen, where unitZoom and BackFree are divisors and so must
		// stay nonzero.
		StaCha = 2;
		Sta = 20;
		BackUp = 6;
		Backmax = 36;
		BackFree = 2;
		isshooting = false;
		StartCoroutine	(HandleRecover());
	}
	
	//开火的动画，参数为控制枪的类型对精准度的控制
	public void OpenFireCrosshairOpen(int attackCount)
	{
		// Spread grows by unitZoom per attack; with the defaults, 3 attacks give 5 + 3 × 2 = 11.
		CrosshairOpen (attackFireCrosshairRange + attackCount * unitZoom);
	}
	//开火完成恢复
	public void StopFireCrosshairResume()
	{
		CrosshairResume ();
	}
	//走完的动画
	public void MoveCrosshairOpen()
	{
		CrosshairOpen (moveRangeCrosshairRange);
	}
	//走完之后恢复
	public void MoveStopCrosshairResume()
	{
		CrosshairResume ();
	}

	public void CrosshairShow(bool isShoow)
	{
		this.gameObject.SetActive (isShoow);
	}
	
	public void SetState(CrossState state)
	{
		// Returns early when the state is unchanged, so colors are not reassigned on every call.
		if(currentState == state)return;
		leftSprite.color = state == CrossState.Normal ? Color.white : Color.red;
		rightSprite.color = state == CrossState.Normal ? Color.white : Color.red;
		upSprite.color = state == CrossState.Normal ? Color.white : Color.red;
		downSprite.color = state == CrossState.Normal ? Color.white : Color.red;
		currentState = state;
	}

	public void OnReloading(bool reloading, float duration = -1)
	{
		leftSprite.gameObject.SetActive(!reloading);
		rightSprite.gameObject.SetActive(!reloading);
		upSprite.gameObject.SetActive(!reloading);
		downSprite.gameObject.SetActive(!reloading);
		reloadIcon.gameObject.SetActive(reloading);
		if(reloading)
		{
			currentDuration = duration;
			SetProgress(0);
		}
	}

	public void SetProgress(float progress)
	{
		// progress runs from 0 to 1; 0.25 of a 2 s reload gives fill 0.75 and label 1.5.
		reloadIcon.fillAmount = 1 - progress;
		progressLabel.text = (currentDuration - progress * currentDuration).ToString("0.0");
	}

	public void SetAim(int initAim)
	{
		// Rest positions are rebuilt at 11 plus initAim from the center, and the up piece keeps a
		// 0.8 x offset. CrosshairOpen(0, false) then tweens there without camera shake.
		leftPosition =  new Vector3 (-11 - initAim, 0, 0);
		rightPosition = new Vector3 (11 + initAim, 0, 0);
		upPosition =    new Vector3 (0.8f, 11 + initAim, 0);
		downPosition =  new Vector3 (0, -11 - initAim, 0);
		CrosshairOpen(0, false);
	}
	
	//开火的准星偏移，根据当前枪的类型不同，精准度也不同，所以是动态的，开枪时的后坐力具体看游戏体验了
	private void CrosshairOpen(int moveRange, bool shake = true)
	{
		// cut counts recoil steps from the spread beyond the base range, before that spread is
		// capped. With defaults 5, 2, 2, 6, 36 and moveRange 25: cut is (20/2)/2 = 5, safeBackUp
		// is min(30, 36) = 30, and the spread is capped to 20.
		int cut = Mathf.Max(0, (moveRange - attackFireCrosshairRange) / unitZoom / BackFree);
		moveRange = moveRange >= maxZoom? maxZoom : moveRange;
		safeBackUp = cut * backup > maxBackUp ? maxBackUp : cut * backup;
		TweenPosition.Begin (leftSprite.gameObject, smooth, new Vector3 (leftPosition.x - moveRange, leftPosition.y + safeBackUp, leftPosition.z));
		TweenPosition.Begin (rightSprite.gameObject, smooth, new Vector3 (rightPosition.x + moveRange, rightPosition.y + safeBackUp, rightPosition.z));
		TweenPosition.Begin (upSprite.gameObject, smooth, new Vector3 (upPosition.x, upPosition.y + moveRange + safeBackUp, upPosition.z));
		TweenPosition.Begin (downSprite.gameObject, smooth, new Vector3 (downPosition.x, downPosition.y - moveRange + safeBackUp, downPosition.z));

		// Shaking and the shooting flags apply only when shake is true and an FPS camera was
		// found, so SetAim never starts the jitter.
		if (shakeCamera && shake) 
		{
			var cameraTransform = shakeCamera.transform;
			cameraTransform.position = cameraTransform.position + new Vector3(Random.Range(-0.1f, 0.1f), 0, 0);
			IfShake = true;
			isshooting = true;
		}
	}	
	
	//准星还原
	private void CrosshairResume()
	{
		
		TweenPosition.Begin (leftSprite.gameObject, smooth, leftPosition);
		TweenPosition.Begin (rightSprite.gameObject, smooth, rightPosition);
		TweenPosition.Begin (upSprite.gameObject, smooth, upPosition);
		TweenPosition.Begin (downSprite.gameObject, smooth, downPosition);
		safeBackUp = 0;	
		IfShake = false;
		isshooting = false;
	}

	public void FastResume()
	{
		
		// A duration of 0 snaps the pieces home at once instead of easing.
		TweenPosition.Begin (leftSprite.gameObject, 0, leftPosition);
		TweenPosition.Begin (rightSprite.gameObject, 0, rightPosition);
		TweenPosition.Begin (upSprite.gameObject, 0, upPosition);
		TweenPosition.Begin (downSprite.gameObject, 0, downPosition);
		safeBackUp = 0;	
		IfShake = false;
		isshooting = false;
	}

	public int GetZoom()
	{
		// Compares the left piece's live position with its rest position; GetZoom reads the
		// outward spread and GetAim the upward recoil.
		return (int)(leftPosition.x - leftSprite.gameObject.transform.localPosition.x);
	}
	
	public int GetAim()
	{
		return (int)(leftSprite.transform.localPosition.y - leftPosition.y);
	}

	IEnumerator HandleRecover()
	{
		// r flips sign each tick, so the pieces move 5 units inward, then back out, for as long as
		// IfShake holds.
		int r = 1;
		while(true)
		{
			if(IfShake)
			{
				leftSprite.gameObject.transform.localPosition += new Vector3(5, 0, 0) * r;
				rightSprite.gameObject.transform.localPosition -= new Vector3(5, 0, 0) * r;
				downSprite.gameObject.transform.localPosition += new Vector3(0, 5, 0) * r;
				upSprite.gameObject.transform.localPosition -= new Vector3(0, 5, 0) * r;
				r *= -1;
			}
			yield return new WaitForSeconds(0.05f);
		}
	}

}
