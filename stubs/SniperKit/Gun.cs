// Stand-in for the sniper kit's Gun (the game's copy, with GunID): one sniper gun; Zooming while
// looking through the scope; Bullets holds the bullet it fires. Shoot casts the bullet from the
// camera straight ahead; the part it hits (an AS_BulletHiter) is told.
using UnityEngine;

[StandIn]
public class Gun : MonoBehaviour
{
    public int GunID;
    public bool Zooming;
    public GameObject Bullets;
    public float Range = 500f;

    public void Shoot()
    {
        Transform aim = Camera.main != null ? Camera.main.transform : transform;
        RaycastHit hit;
        if (!Physics.Raycast(new Ray(aim.position, aim.forward), out hit, Range) || hit.collider == null) return;
        AS_BulletHiter part = hit.collider.GetComponent<AS_BulletHiter>();
        if (part != null)
            part.OnHit(hit, Bullets != null ? Bullets.GetComponent<AS_Bullet>() : null);
    }
}
