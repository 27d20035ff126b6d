// Stand-in for UFPS's vp_PlayerDamageHandler (the game's copy): the hero's health. Each hit moves the
// battle HUD's blood bar; at zero health the hero is not switched off, the battle is told that the
// hero died (once).
using UnityEngine;

[StandIn]
public class vp_PlayerDamageHandler : vp_DamageHandler
{
    bool dead;

    public override void Damage(float damage)
    {
        base.Damage(damage);
        if (UIControl.Instance != null && MaxHealth > 0f)
            UIControl.Instance.SetBloodSliderStatus(Mathf.Clamp01(m_CurrentHealth / MaxHealth));
    }

    public override void Die()
    {
        if (dead || m_CurrentHealth > 0f) return;
        dead = true;
        if (SmallLevelControl.Instance != null)
            SmallLevelControl.Instance.PlayerIsDie();
    }
}
