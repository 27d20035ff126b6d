// Stand-in for the sniper kit's Gun (the game's copy, with GunID): one sniper gun. Its clip holds Clip
// rounds and, once spent, takes ReloadTime seconds to fill again (GunHanddle.InitGun sets both from the
// game's gun config); a shot while it reloads fires nothing. Zooming narrows the main camera's view to
// ZoomFieldOfView and gives it back its own when off. Bullets holds the bullet it fires. Shoot casts
// the bullet from the camera straight ahead; the part it hits (an AS_BulletHiter) is told.
using UnityEngine;

[StandIn]
public class Gun : MonoBehaviour
{
    public int GunID;
    public GameObject Bullets;
    public float Range = 500f;
    public int Clip = 5;
    public float ReloadTime = 2f;
    public float ZoomFieldOfView = 20f;

    int shots;          // fired from the clip in the gun
    float reloaded;     // when the reload of a spent clip ends
    bool zooming;
    float fieldOfView;  // the view's own, kept while zooming

    public bool Zooming
    {
        get { return zooming; }
        set
        {
            Camera view = Camera.main;
            if (value != zooming && view != null)
            {
                if (value) fieldOfView = view.fieldOfView;
                view.fieldOfView = value ? ZoomFieldOfView : fieldOfView;
            }
            zooming = value;
        }
    }

    public void Shoot()
    {
        if (shots >= Clip)
        {
            if (Time.time < reloaded) return;
            shots = 0;
        }
        if (++shots == Clip) reloaded = Time.time + ReloadTime;
        Transform aim = Camera.main != null ? Camera.main.transform : transform;
        RaycastHit hit;
        if (!Physics.Raycast(new Ray(aim.position, aim.forward), out hit, Range) || hit.collider == null) return;
        AS_BulletHiter part = hit.collider.GetComponent<AS_BulletHiter>();
        if (part != null)
            part.OnHit(hit, Bullets != null ? Bullets.GetComponent<AS_Bullet>() : null);
    }
}
