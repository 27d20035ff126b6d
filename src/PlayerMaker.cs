/*
 * Sets up a freshly spawned fighter model. It registers animation clips under the names PVPPlayer
 * plays and turns on the one gun model chosen by type and id. That gun's muzzle flash goes to the
 * PvPGun, and its bullet spawn point goes to the PVPPlayer, both found on this object or its
 * parents.
 */
using UnityEngine;

public class PlayerMaker : MonoBehaviour {
	public const int HandGun = 0;
	public const int MachineGun = 1;
	public const int SnipGun = 2;
	public const int OtherGun = 3;

	public GameObject[] HandGuns;
	public GameObject[] MachineGuns;
	public GameObject[] SnipGuns;
	public GameObject[] OtherGuns;
    public AnimationClip[] FirstType;
    public AnimationClip[] SecondType;
    public AnimationClip[] ThirdType;
    public AnimationClip[] ForthType;
    public AnimationClip Run, Death, Idle;

	int AnimationType;
	
	public void SetGun(int GunType, int id){
        // AnimationType is set to 1 here, so getAnimations returns SecondType; that array needs at
        // least three clips, for Enter, Attack and EnterEnd.
        AnimationType = 1;
        Animation animTion = GetComponent<Animation>();
        AnimationClip[] animations = getAnimations();

        animTion.AddClip(animations[0], "Enter");
		animTion.AddClip(animations[1], "Attack");
		animTion.AddClip(animations[2], "EnterEnd");
		animTion.AddClip(Run, "Run");
		animTion.AddClip(Death, "Death");
        animTion.AddClip(Idle, "Idle");
		
		animTion.clip = animTion.GetClip("Idle");
        animTion.Play("Idle");
		// Types 0 to 3 are checked. A GunType outside that range hides all four sets and sets
		// neither flash nor bullet.
		for(int i = 0; i <= 3; ++ i){
			if(i != GunType){
				HideGuns(i);
			}else{
				GameObject[] tmpAccount = GetGuns(i);
                for (int j = 0; j < tmpAccount.Length; j++)
                {
					tmpAccount[j].SetActive(j == id);
				}
                // id must be a valid index into the chosen set, and that gun needs children named
                // muzzleFlash and bulletPosition.
                GetComponentInParent<PvPGun>().flash = tmpAccount[id].transform.Find("muzzleFlash").gameObject;
                GetComponentInParent<PVPPlayer>().bullet = tmpAccount[id].transform.Find("bulletPosition");
			}
		}
	}

    AnimationClip[] getAnimations()
    {
        switch (AnimationType)
        { 
            case 0:return FirstType;
            case 1:return SecondType;
            case 2: return ThirdType;
            default:return ForthType;
        }
    }

	public void SetPosition(Vector3 pos){
		transform.position = pos;
	}
	
	/// <summary>
	/// An unknown type falls back to the machine-gun set.
	/// </summary>
	public GameObject[] GetGuns(int gunType){
		switch(gunType){
			case HandGun: return HandGuns;
			case MachineGun: return MachineGuns;
			case SnipGun: return SnipGuns;
			case OtherGun: return OtherGuns;
			default: return MachineGuns;
		}
	}
	
	public void HideGuns(int type){
		GameObject[] allGuns = GetGuns(type);
		foreach(GameObject t in allGuns){
			t.SetActive(false);
		}
	}

}
