// Stand-in for the sniper kit's AS_Bullet: the bullet a sniper gun fires, with its damage and the hit
// particle it shows where it strikes.
using UnityEngine;

[StandIn]
public class AS_Bullet : MonoBehaviour
{
    public float Damage = 1f;
    public GameObject ParticleHit;
}
