/*
 * Turns this object toward a point by writing synthetic mouse input to the main camera's
 * vp_FPCamera while look control is suspended, using the same direction choice and speed ramp as
 * PlayerNavigation's normal turn; it finishes by showing PlayerNavigation's zoom button.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// (已废弃)Player旋转
/// </summary>
public class PlayerRoation : MonoBehaviour {
    public static PlayerRoation Instance = null;
    vp_FPCamera playerCamera;
    Quaternion lookAtRot;
	float roleRoateSpeed = 0.3f;

	bool roteIsActive = true;
	Vector3 roateEuler = Vector3.zero;
	void Awake () {
        Instance = this;
        playerCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<vp_FPCamera>();
    }
	/// <summary>
	/// 开始旋转
	/// </summary>
	/// <param name="currentLookAtPosition"></param>
	public void BeginRoation(Vector3 currentLookAtPosition) {
		Debug.Log ("开始旋转");
		roateEuler = GetLookAtEuler (this.transform, currentLookAtPosition);
		float ang = roateEuler.y-transform.eulerAngles.y;
		// Same shorter-way rule: current 350 and target 10 give -340, so a positive turn.
		if ((ang > 0 && ang < 180) || (ang < 0 && Mathf.Abs(ang) > 180)) {
			roteIsActive = true;
		} else {
			roteIsActive = false;
		}
		playerCamera.UnUseLookControl ();
		StartCoroutine (checkToTargetAngle ());
	}
	/// <summary>
	/// 检查当前角度与即将旋转的角度值
	/// </summary>
	/// <returns></returns>
	IEnumerator checkToTargetAngle() {
		
		while (!isRange(transform.eulerAngles.y,roateEuler.y)) {
			// Speed starts at 0.3, grows 0.8 per second and caps at 0.5; it is not reset between
			// calls.
			roleRoateSpeed = roleRoateSpeed+Time.deltaTime*0.8f;
			if(roleRoateSpeed > 0.5f){
				roleRoateSpeed = 0.5f;
			}
			if(roteIsActive){
				playerCamera.m_MouseMove.x = roleRoateSpeed;
			}else{
				playerCamera.m_MouseMove.x = -roleRoateSpeed;		
			}
			
			yield return null;
		}
		
		playerCamera.ResumeLookControl ();
		// Requires PlayerNavigation.Instance to exist.
		PlayerNavigation.Instance.m_ZoomButton.SetActive (true);
		Debug.Log ("旋转结束");
	}
	/// <summary>
	/// x是否朝向目标
	/// </summary>
	/// <param name="x"></param>
	/// <param name="targetVule"></param>
	/// <returns></returns>
	bool isRange(float x,float targetVule) {
		// Inclusive window of 2 degrees either side on raw yaw with no wrap at 360: target 1
		// against 359.5 is 358.5 apart and reads as not facing, while target 1 against 2.5 reads
		// as facing.
		float targetAddVule = targetVule+2;
		float targetSubVule = targetVule-2;
		if (x >= targetSubVule && x <= targetAddVule) {
			return true;
		} else {
			return false;
		}
	}
	/// <summary>
	/// 得到当前朝向目标的角度
	/// </summary>
	/// <param name="originalObj"></param>
	/// <param name="targetPoint"></param>
	/// <returns></returns>
    public Vector3 GetLookAtEuler(Transform originalObj,Vector3 targetPoint)
    {
        Vector3 dirLook = targetPoint - originalObj.position;
        lookAtRot = Quaternion.LookRotation(dirLook);
        Vector3 lookEuler = lookAtRot.eulerAngles;
        return lookEuler;
    }
}
