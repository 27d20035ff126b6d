// Stand-in for the sniper kit's AS_BulletHiter: the part of an object that sniper bullets hit.
// RootObject is the object the part belongs to (its topmost parent unless set). A hit moves the
// bullet's hit particle to the hit point, if the particle is still on; AddAudio plays one of the hit
// sounds there.
using UnityEngine;

[StandIn]
public class AS_BulletHiter : MonoBehaviour
{
    public GameObject RootObject;
    public AudioClip[] Sounds = new AudioClip[0];

    void Awake()
    {
        if (RootObject == null) RootObject = transform.root.gameObject;
    }

    public virtual void OnHit(RaycastHit hit, AS_Bullet bullet)
    {
        if (bullet != null && bullet.ParticleHit != null && bullet.ParticleHit.activeSelf)
            bullet.ParticleHit.transform.position = hit.point;
    }

    public void AddAudio(Vector3 point)
    {
        if (Sounds != null && Sounds.Length > 0)
            AudioSource.PlayClipAtPoint(Sounds[Random.Range(0, Sounds.Length)], point);
    }
}
