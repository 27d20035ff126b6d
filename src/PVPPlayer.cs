/*
 * Controls one fighter in the PvP scene: its entrance animation, forward run, shooting loop, HP
 * and health bar. Shots go through PvPGun, which damages the opposing PVPPlayer directly. When a
 * fighter's HP reaches zero, it calls ReleaseBullet on the opponent held by its own PvPGun, so the
 * winning side fires a slow kill bullet that the camera follows. End writes the match result to
 * PVPController and moves it to End.
 */
using UnityEngine;
using System.Collections;

public class PVPPlayer : MonoBehaviour {
	public const int MAINROLE = 0;
	public const int OPPONENT = 1;
	
	Animation animController;
    public Transform AimBulletpos;
    public UILabel name;
    public GameObject lightBullet;
    bool stopShoot = false;
    
	[HideInInspector]
	public Transform bullet, bulletPoint;
	
	public UISprite Flood;
    public UILabel bloodLabel;
    public UILabel fireLabel;
	
	public GameObject bulletPrefabs;
	GameObject killBullet;
	public GameObject pvpBullet;
	
	public float Shootrate;
	float floodvalue = 1;
	float HP;
	float totalHp;
	public PvPGun gun;
    public int roleType;
	
	/// <summary>
	/// Must be called before Run, Wait or StartShoot, since animController is only assigned here.
	/// </summary>
	public void RoleEnter(){
		animController = GetComponentInChildren<Animation>();
		StartCoroutine(ShowPower());
	}
	
	private IEnumerator ShowPower(){
		yield return new WaitForSeconds(0.1f);
		animController.Play("Enter", PlayMode.StopAll);
		yield return new WaitForSeconds(0.8f);
		animController.Play("EnterEnd", PlayMode.StopAll);
	}
	
	/// <summary>
	/// Moves forward at 3 units/s only while the Run clip is playing. The health bar is redrawn
	/// every frame.
	/// </summary>
	void Update () {
        if (animController != null && animController.IsPlaying("Run")) {
			transform.position += transform.forward * Time.deltaTime * 3;
		}
		SetFlood();
	}
	
	public void Run(){
        animController.CrossFade("Run");
	}
	
	public void Wait(){
        animController.CrossFade("Idle");
	}

	/// <summary>
	/// Refills HP to the new total and labels it full, for example 500 gives "500/500".
	/// </summary>
	public float TotalHP{
		set{
			totalHp = value;
			HP = totalHp;
            bloodLabel.text = totalHp + "/" + totalHp;
		}
	}
	
	public float Damage{
		set{
			gun.damage = value;
		}
	}
	
	void Start () {
	}
	
	public void StartShoot(){
		StartCoroutine(ShootMode());
	}


	/// <summary>
	/// The shown HP is rounded down, so a fill of 0.333 with a total of 300 gives 99.9 and is shown
	/// as "99/300".
	/// </summary>
	void SetFlood(){
		Flood.fillAmount =  floodvalue;
        bloodLabel.text = ((int)(floodvalue * totalHp)) + "/" + totalHp;
	}
	
	public void ShowBlood(){

		Instantiate(bulletPrefabs, bulletPoint.position, bulletPoint.rotation);
	}
	
	/// <summary>
	/// Hits after death are ignored, and HP is clamped at zero. For example, HP 30 hit for 50
	/// becomes 0 with an empty bar. That stops this fighter shooting and makes its opponent fire
	/// the kill bullet.
	/// </summary>
	public void SufferDamage(float damage){
		if(HP <= 0){
			return;
		}
		HP -= damage;
		HP = HP < 0?0:HP;
		floodvalue = HP / totalHp;

		if(HP == 0){
            stopShoot = true;
			GetComponent<PvPGun>().opponent.ReleaseBullet();
		}
	}
	
	public void PlayDeath(){
		StartCoroutine(End());
	}
	
	/// <summary>
	/// bullet is the spawn point that PlayerMaker.SetGun took from the active gun. The camera
	/// follows the new bullet from AimBulletpos, and PreEnd takes over after one second.
	/// </summary>
	public void ReleaseBullet(){
		killBullet = Instantiate(pvpBullet, bullet.position, bullet.rotation) as GameObject;
		CameraController cController = GameObject.FindObjectOfType<CameraController>();
		cController.FollowTarget(AimBulletpos, killBullet.transform, null, 0.5f);
		
		stopShoot = true;
		StartCoroutine(PreEnd(cController));
	}

	public void ReleaseLightBullet(){
        Instantiate(lightBullet, bullet.position, bullet.rotation);
    }
	
	private IEnumerator PreEnd(CameraController cController){
		yield return new WaitForSeconds(1.0f);
		cController.FinishFollow();
		// Moves the camera to the bullet's AimPos child, then multiplies the bullet's speed by
		// four through BulletAddSpeed.
		cController.CrossFadePosition(killBullet.transform.Find("AimPos"), new Callback(BulletAddSpeed), 0.5f, 0f);
	}
		
	private void BulletAddSpeed(){
		killBullet.GetComponent<PvpBullet>().AddSpeed(4);
	}
	
    IEnumerator End() {
        animController.CrossFade("Death");
		yield return new WaitForSeconds(1.0f);
        // If the dying fighter is the main role, the result is 0 (loss); otherwise it is 1 (win).
        // It must be set before State so that End reads it.
        PVPController.instance.gameresult = (roleType == PVPPlayer.MAINROLE ? 0 : 1);
		PVPController.instance.State = PvPState.End;
	}
	
	private IEnumerator ShootMode(){
        // The first pass only starts the Attack clip, so the first shot comes one Shootrate after
        // shooting starts. The loop ends when the match reaches End or this fighter stops
        // shooting.
        int shootflag = 0;
		while(PVPController.instance.State != PvPState.End && !stopShoot){
            if(!animController.IsPlaying("Attack"))
				animController.Play("Attack");
            if(shootflag == 1)
				Shoot();
            yield return new WaitForSeconds(Shootrate);
            shootflag = 1;
		}
	}
	

	public void Shoot(){
        gun.Shoot();
	}
}
