/*
 * Drives the hostage Animator: a trigger contact sets IsHited, and Hit_End clears it. Once the
 * vp_DamageHandler health reaches zero, the hostageIsDie parameter is set a single time and
 * latched.
 */
using UnityEngine;

public class HostageAnimation : MonoBehaviour {

    private Animator hostageAnimator;
    private vp_DamageHandler damageHander;
    private bool hostageIsDie = false;

    void Awake () {
        hostageAnimator = GetComponent<Animator>();
        damageHander = GetComponent<vp_DamageHandler>();
    }

    void Update () {
        if (!hostageIsDie)
        {
            // The flag stops this block from running again after death, even if health changes
            // later.
            if (damageHander.m_CurrentHealth <= 0)
            {
                hostageAnimator.SetBool("hostageIsDie", true);
                hostageIsDie = true;
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        // Any collider entering the trigger counts as a hit, whatever its tag.
        Hit_Start();
    }

    public void Hit_Start()
    {
        hostageAnimator.SetBool("IsHited", true);
    }

    public void Hit_End()
    {
        hostageAnimator.SetBool("IsHited", false);
    }
}
