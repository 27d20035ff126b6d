/*
 * Drives the player's scripted walk to a shooting point and the turn toward a look-at point.
 * SetTargetPosition stores both points and starts a coroutine that walks the NavMeshAgent there,
 * hides the zoom button, waits for arrival, then turns the player by writing synthetic mouse input
 * to the camera; in every battle type it then asks SmallLevelControl to create enemies. The sniper
 * turn pushes joystick input instead. The begin and check methods share roateEuler, roteIsActive
 * and roleRoateSpeed, and a footstep coroutine runs while isWalking is true.
 */
using UnityEngine;
using System.Collections;
[RequireComponent(typeof(NavMeshAgent))]
public class PlayerNavigation : MonoBehaviour {
    private NavMeshAgent agent;
    public static PlayerNavigation Instance = null;
    bool isMoveToTargetPoint = false;
	bool isBeginNavigation = false;
    public Vector3 currentLookAtPosition;
    public Vector3 shootPoint;
	vp_FPCamera cameraControl;
	public GameObject m_ZoomButton;
	public Transform playerCameraTransform;
	Quaternion lookAtRot;
	private float roleRoateSpeed = 0.3f;
	private Vector3 roateEuler = Vector3.zero;
	private bool roteIsActive = true;
	public AudioClip footStepClip;
	private bool isWalking;
	int footStepNum = 0;
	void Awake () {
        agent = GetComponent<NavMeshAgent>();
		cameraControl = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<vp_FPCamera> ();
		m_ZoomButton = GameObject.FindGameObjectWithTag("ZoomButton");
        Instance = this;
    }

    /// <summary>
    /// 设置移动位置
    /// </summary>
    /// <param name="point"></param>
    public void SetTargetPosition(Vector3 point, Vector3 tartgetLookPosition)
    {
        this.currentLookAtPosition = tartgetLookPosition;
        this.shootPoint = point;
        agent.enabled = true;
        StartCoroutine(beginNavgation_Revise());
    }
    /// <summary>
    /// 启动移动程序
    /// </summary>
    /// <returns></returns>
    IEnumerator beginNavgation_Revise()
    {
        // Everything, enemy creation included, starts one second after SetTargetPosition.
        yield return new WaitForSeconds(1);
        // In sniper battles the walk and turn are skipped and only enemy creation runs.
        if (Guider.Type != Guider.BattleType.SNIPER)
        {
            agent.enabled = true;
            agent.Resume();
            agent.SetDestination(shootPoint);
			isWalking = true;
			StartCoroutine(WalkStateSimulate());
			if(m_ZoomButton != null){
				m_ZoomButton.SetActive (false);
			}
            // Gives the agent two seconds to get its path under way before arrival is polled.
            yield return new WaitForSeconds(2);
            // Polled once per frame; arrival means less than 0.1 units of path remain.
            while (Mathf.Abs(agent.remainingDistance) >= 0.1F)
            {
                yield return null;
            }
            agent.Stop();
            agent.enabled = false;
            // Setting isWalking false ends WalkStateSimulate at its next 0.4 second check.
            isWalking = false;
            NormalPlayer_BeginRoation(this.currentLookAtPosition);
        }
        SmallLevelControl.Instance.BeginToCreateEnemy();
    }
    /// <summary>
    /// SNIPER狙击手角色开始旋转
    /// </summary>
    /// <param name="currentLookAtPosition"></param>
    public void SniperPlayer_BeginRoation(Vector3 currentLookAtPosition)
    {
        roateEuler = GetLookAtEuler(this.playerCameraTransform, currentLookAtPosition);
        float ang = roateEuler.y - playerCameraTransform.eulerAngles.y;
        // Picks the shorter turn direction from the yaw difference: current 350, target 10 gives
        // -340, so a positive 20 degree turn; current 10, target 350 gives 340, so negative.
        if ((ang > 0 && ang < 180) || (ang < 0 && Mathf.Abs(ang) > 180))
        {
            roteIsActive = true;
        }
        else
        {
            roteIsActive = false;
        }
        StartCoroutine(Sniper_checkToTargetAngle());
    }
    /// <summary>
    /// 普通角色开始旋转
    /// </summary>
    /// <param name="currentLookAtPosition"></param>
    public void NormalPlayer_BeginRoation(Vector3 currentLookAtPosition)
    {
        roateEuler = GetLookAtEuler(this.transform, currentLookAtPosition);
        float ang = roateEuler.y - transform.eulerAngles.y;
        if ((ang > 0 && ang < 180) || (ang < 0 && Mathf.Abs(ang) > 180))
        {
            roteIsActive = true;
        }
        else
        {
            roteIsActive = false;
        }
        // Look control is suspended so the synthetic mouse input written below drives the camera,
        // and it is resumed once the target yaw is reached.
        PlayerManager.Instance.GetPlayerCamera().UnUseLookControl();
        StartCoroutine(Normal_checkToTargetAngle());
    }
    /// <summary>
    /// 普通角色检查当前角度与即将旋转的角度值
    /// </summary>
    /// <returns></returns>
    IEnumerator Normal_checkToTargetAngle()
    {
        while (!isRange(transform.eulerAngles.y, roateEuler.y))
        {
            // Speed grows 0.8 per second and caps at 0.5, so from 0.3 the cap is reached after
            // 0.25 s; it is never reset and is shared with the sniper turn, so later turns start
            // at 0.5.
            roleRoateSpeed = roleRoateSpeed + Time.deltaTime * 0.8f;
            if (roleRoateSpeed > 0.5f)
            {
                roleRoateSpeed = 0.5f;
            }
            if (roteIsActive)
            {
                PlayerManager.Instance.GetPlayerCamera().m_MouseMove.x = roleRoateSpeed;
            }
            else
            {
                PlayerManager.Instance.GetPlayerCamera().m_MouseMove.x = -roleRoateSpeed;
            }
            yield return null;
        }
        PlayerManager.Instance.GetPlayerCamera().ResumeLookControl();
        // Shows the zoom button hidden during the walk, through the static Instance.
        Instance.m_ZoomButton.SetActive(true);
		Teach.instance.ShowTeach();
    }
    /// <summary>
    /// 狙击手角色 检查当前角度与即将旋转的角度值
    /// </summary>
    /// <returns></returns>
    IEnumerator Sniper_checkToTargetAngle()
    {
        while (!isRange(playerCameraTransform.eulerAngles.y, roateEuler.y))
        {
            roleRoateSpeed = roleRoateSpeed + Time.deltaTime * 0.8f;
            if (roleRoateSpeed > 0.5f)
            {
                roleRoateSpeed = 0.5f;
            }
            if (roteIsActive)
            {
                JoyStickController.instance.SetJoyStickMove(new Vector2(roleRoateSpeed, 0));
            }
            else
            {
                JoyStickController.instance.SetJoyStickMove(new Vector2(-roleRoateSpeed, 0));
            }
            yield return null;
        }
        // Zeroes the joystick so the camera stops turning.
        JoyStickController.instance.SetJoyStickMove(new Vector2(0, 0));
    }
    /// <summary>
    /// 是否朝向某个角度
    /// </summary>
    private bool isRange(float x, float targetVule)
    {
        float abs = Mathf.Abs(targetVule - x);
        // Wraps the difference into 0 to 180: 359 against 1 gives 358, then 2, which is not under
        // 2; 359.5 against 1 gives 1.5 and counts as facing.
        abs = abs > 180 ? 360 - abs : abs;
        if (abs < 2f)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 得到旋转角度
    /// </summary>
    public Vector3 GetLookAtEuler(Transform originalObj, Vector3 targetPoint)
    {
        // Uses the full 3D direction, so height changes the pitch, but callers read only the y
        // component.
        Vector3 dirLook = targetPoint - originalObj.position;
        lookAtRot = Quaternion.LookRotation(dirLook);
        Vector3 lookEuler = lookAtRot.eulerAngles;
        return lookEuler;
    }

	IEnumerator WalkStateSimulate(){
		while (isWalking) {
			footStepNum++;
			// Requires a NormalPlayerManager and, for the clip, an AudioSource on this GameObject.
			NormalPlayerManager player = gameObject.GetComponent<NormalPlayerManager>();
			Vector3 force;
			// Odd steps push the weapon -0.002 on x and even steps +0.002, both with +0.001 on y,
			// once every 0.4 s.
			if(footStepNum % 2 == 0){
				force = new Vector3(0.002F,0.001F,0);
			}else{
				force = new Vector3(-0.002F,0.001F,0);
			}
			
			if(player.GetWeaponHandler().CurrentWeapon != null){
				player.GetWeaponHandler().CurrentWeapon.AddSoftForce(force,15);
			}
			if(footStepClip != null){
				audio.clip = footStepClip;
				audio.Play();
			}
			yield return new WaitForSeconds(0.4F);
		}
	}
}
