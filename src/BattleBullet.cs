/*
 * A projectile that flies 80 units per second once SetTargetPosition aims it. It is destroyed on
 * any trigger contact or after 0.5 seconds.
 */
using UnityEngine;

public class BattleBullet : MonoBehaviour
{
    bool hasTarget = false;

    void Start()
    {
        Destroy(gameObject, 0.5f);
    }

    void OnTriggerEnter(Collider col)
    {
        Destroy(gameObject);
    }

    void Update()
    {
        if (hasTarget)
        {
            transform.position += transform.forward * 80 * Time.deltaTime;
        }
    }

    public void SetTargetPosition(Vector3 position)
    {
        transform.LookAt(position);
        hasTarget = true;
    }
}
