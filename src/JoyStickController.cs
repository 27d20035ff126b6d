using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 战斗操作
/// The battle controls: the fire, reload, switch-gun and zoom buttons (JoyStickButton sends their
/// presses here by method name) and the aiming stick. In a normal battle they drive the hero's UFPS
/// weapon handler and activities; in a sniper battle the sniper gun handle, and the stick turns the
/// sniper. The crosshair follows: it spreads while firing, counts down a reload, hides while zoomed
/// and takes the spread settings of the gun in hand. The HUD's ammo numbers are kept up to date.
/// </summary>
public class JoyStickController : MonoBehaviour
{
    public static JoyStickController instance;

    public UICrosshair crosshar;                        //准星

    /// <summary>
    /// At full stick and the default sensitivity the multiplier in Turn is 1, so this is the whole
    /// per-frame turn.
    /// </summary>
    private const float TurnSpeed = 4f;                 //摇杆推满时每帧转动的角度（灵敏度0.5）

    private Vector2 m_JoyStickMove;                     //摇杆偏移
    private float m_Sense = 0.5f;                       //灵敏度 0~1
    private bool m_Attacking;
    private int m_AttackCount;                          //连续开火次数，准星随之张开
    private float m_NextCrossOpen;
    private bool m_Reloading;
    private float m_ReloadStart;
    private float m_ReloadDuration;
    private bool m_Zoomed;
    private bool m_ScopeShown;
    private int m_CrossGunId;                           //准星参数所属的枪

    void Awake()
    {
        instance = this;
        // A sensitivity saved earlier under this key wins; without one the stick starts at 0.5.
        m_Sense = PlayerPrefs.GetFloat("sensitive_parcent", 0.5f);
    }

    /* 开火 */
    public void AttackStart()
    {
        // A sniper battle fires one shot per press and keeps no attack state, so the crosshair
        // never spreads here (Update returns before FollowFire).
        if (IsSniper())
        {
            Gun gun = SniperGun();
            if (gun != null)
            {
                gun.Shoot();
            }
            return;
        }
        vp_FPPlayerEventHandler events = vp_FPPlayerEventHandler.Instance;
        // a grenade throw holds the attack itself
        if (events == null || UIControl.onThrowing)
        {
            return;
        }
        events.Attack.TryStart(true);
        m_Attacking = true;
        // Spreading starts again from its first step, and a zero next-time lets the first step
        // happen on the next Update.
        m_AttackCount = 0;
        m_NextCrossOpen = 0;
    }

    /* 停火 */
    public void AttackStop()
    {
        m_Attacking = false;
        m_AttackCount = 0;
        // The crosshair closes even in a sniper battle or during a throw, before the early return
        // below.
        if (CrossReady())
        {
            crosshar.StopFireCrosshairResume();
        }
        // During a grenade throw the attack belongs to the throw, so it is left running.
        if (IsSniper() || UIControl.onThrowing)
        {
            return;
        }
        vp_FPPlayerEventHandler events = vp_FPPlayerEventHandler.Instance;
        if (events != null)
        {
            events.Attack.TryStop(true);
        }
    }

    /* 换弹，狙击枪每发自动上膛 */
    public void Reload()
    {
        vp_FPPlayerEventHandler events = vp_FPPlayerEventHandler.Instance;
        if (IsSniper() || events == null || UIControl.onThrowing)
        {
            return;
        }
        events.Reload.TryStart(true);
    }

    /* 换到本关带的下一把枪 */
    public void SwitchGun()
    {
        if (SmallLevelControl.Instance == null || UIControl.onThrowing)
        {
            return;
        }
        List<int> guns = SmallLevelControl.Instance.getEquipGunDic();
        if (IsSniper())
        {
            GunHanddle handle = SniperHandle();
            if (handle == null)
            {
                return;
            }
            // NextGun wraps, so the last gun in the list leads back to the first.
            handle.SwitchGunById(NextGun(guns, handle.GetCurGunID()));
        }
        else
        {
            vp_FPWeaponHandler handler = WeaponHandler();
            if (handler == null)
            {
                return;
            }
            WieldGun(NextGun(guns, handler.CurrentWeaponID));
        }
        // Set only after a gun was actually wielded; the early returns above skip it.
        SmallLevelControl.Instance.playerHaveSwitchGun = true;
    }

    /* 换上试用的枪 */
    public void SwitchGunFromTrial(int gunId)
    {
        if (IsSniper())
        {
            GunHanddle handle = SniperHandle();
            if (handle != null)
            {
                handle.SwitchGunById(gunId);
            }
        }
        else
        {
            WieldGun(gunId);
        }
        if (SmallLevelControl.Instance != null)
        {
            SmallLevelControl.Instance.playerHaveSwitchGun = true;
        }
    }

    /* 开镜/关镜：开镜时隐藏准星，带瞄准镜的枪(m_ZoomType 1)显示镜内画面 */
    public void Zoom()
    {
        if (IsSniper())
        {
            Gun gun = SniperGun();
            if (gun != null)
            {
                gun.Zooming = !gun.Zooming;
            }
            return;
        }
        vp_FPPlayerEventHandler events = vp_FPPlayerEventHandler.Instance;
        if (events == null)
        {
            return;
        }
        // A second press closes the zoom and brings the crosshair back.
        if (events.Zoom.Active)
        {
            events.Zoom.TryStop(true);
            ZoomEnded();
            return;
        }
        // If the weapon refuses to zoom, the crosshair and scope stay as they were.
        if (!events.Zoom.TryStart(true))
        {
            return;
        }
        m_Zoomed = true;
        if (crosshar != null)
        {
            crosshar.CrosshairShow(false);
        }
        vp_FPWeaponHandler handler = WeaponHandler();
        // Only scoped guns show the scope overlay; m_ScopeShown records it so ZoomEnded hides only
        // what was shown.
        if (handler != null && handler.CurrentWeapon != null && handler.CurrentWeapon.m_ZoomType == 1 && UIControl.Instance != null)
        {
            UIControl.Instance.SetZoomCrosshair(true);
            m_ScopeShown = true;
        }
    }

    public void SetJoyStickMove(Vector2 move)
    {
        m_JoyStickMove = move;
    }

    public void SetSense(float sense)
    {
        m_Sense = sense;
    }

    void Update()
    {
        // Turning runs in both modes, before the sniper return.
        Turn();
        if (IsSniper())
        {
            return;
        }
        vp_FPPlayerEventHandler events = vp_FPPlayerEventHandler.Instance;
        if (events == null)
        {
            return;
        }
        // The zoom can stop without Zoom() being called; this still restores the crosshair and
        // scope.
        if (m_Zoomed && !events.Zoom.Active)
        {
            ZoomEnded();
        }
        FollowFire(events);
        FollowReload(events);
        FollowGun();
        ShowAmmo();
    }

    /* 摇杆转向：狙击手整个转身，普通模式交给第一人称相机 */
    private void Turn()
    {
        if (m_JoyStickMove == Vector2.zero)
        {
            return;
        }
        PlayerManager player = Player();
        if (player == null)
        {
            return;
        }
        // Sensitivity 0..1 gives a multiplier of 0.5..1.5. At full stick: sensitivity 0.5 turns 4
        // × 1 = 4 degrees a frame, sensitivity 1 turns 6.
        float speed = 0.5f + m_Sense;
        if (IsSniper())
        {
            player.transform.Rotate(0, m_JoyStickMove.x * TurnSpeed * speed, 0, Space.World);
            return;
        }
        vp_FPCamera cam = player.GetPlayerCamera();
        if (cam != null)
        {
            cam.m_MouseMove = m_JoyStickMove * speed;
        }
    }

    /* 连续开火时准星逐发张开 */
    private void FollowFire(vp_FPPlayerEventHandler events)
    {
        // At most one spread step per firing interval, and none while reloading or before the
        // crosshair is ready.
        if (!m_Attacking || !events.Attack.Active || events.Reload.Active || !CrossReady() || Time.time < m_NextCrossOpen)
        {
            return;
        }
        // The step index rises 0, 1, 2… for each shot in a burst; AttackStart and AttackStop reset
        // it.
        crosshar.OpenFireCrosshairOpen(m_AttackCount++);
        vp_FPWeaponHandler handler = WeaponHandler();
        // Without a shooter the step comes every 0.1 s, ten steps a second.
        float rate = 0.1f;
        if (handler != null && handler.CurrentWeapon != null && handler.CurrentWeapon.weaponShooter != null)
        {
            rate = handler.CurrentWeapon.weaponShooter.ProjectileFiringRate;
        }
        m_NextCrossOpen = Time.time + rate;
    }

    /* 换弹时准星显示倒计时 */
    private void FollowReload(vp_FPPlayerEventHandler events)
    {
        bool reloading = events.Reload.Active;
        if (crosshar != null)
        {
            // Three cases: the reload has just started, it is running, or it has just ended.
            if (reloading && !m_Reloading)
            {
                vp_FPWeaponHandler handler = WeaponHandler();
                // A gun without a reloader counts down 1 second.
                m_ReloadDuration = 1f;
                if (handler != null && handler.CurrentWeapon != null && handler.CurrentWeapon.weaponReloader != null)
                {
                    m_ReloadDuration = handler.CurrentWeapon.weaponReloader.ReloadDuration;
                }
                m_ReloadStart = Time.time;
                crosshar.OnReloading(true, m_ReloadDuration);
            }
            else if (reloading && m_ReloadDuration > 0)
            {
                // For example 0.6 s into a 1.5 s reload shows 0.4.
                crosshar.SetProgress(Mathf.Clamp01((Time.time - m_ReloadStart) / m_ReloadDuration));
            }
            else if (!reloading && m_Reloading)
            {
                crosshar.OnReloading(false);
            }
        }
        // Stored after the checks so the next frame sees the transition; it is kept even without a
        // crosshair.
        m_Reloading = reloading;
    }

    /* 准星用手里这把枪的参数 */
    private void FollowGun()
    {
        vp_FPWeaponHandler handler = WeaponHandler();
        // Runs once per gun change. m_CrossGunId moves on only when the crosshair is ready, so a
        // change seen earlier is applied once it is.
        if (handler == null || UIControl.onThrowing || handler.CurrentWeaponID == m_CrossGunId || !CrossReady())
        {
            return;
        }
        m_CrossGunId = handler.CurrentWeaponID;
        Dictionary<int, GunConfig> gunDic = SmallLevelControl.Instance != null ? SmallLevelControl.Instance.GetGunDic() : null;
        if (gunDic == null || !gunDic.ContainsKey(m_CrossGunId))
        {
            return;
        }
        GunConfig config = gunDic[m_CrossGunId];
        // A value of zero or less keeps the crosshair's own setting; aim is always copied.
        if (config.stacha > 0) crosshar.StaCha = config.stacha;
        if (config.backup > 0) crosshar.BackUp = config.backup;
        if (config.backmax > 0) crosshar.Backmax = config.backmax;
        if (config.backfree > 0) crosshar.BackFree = config.backfree;
        crosshar.InitAim = config.aim;
    }

    private void ShowAmmo()
    {
        PlayerManager player = Player();
        vp_SimpleInventory inventory = player != null ? player.GetSimpleInventory() : null;
        // Guns whose maximum ammo is zero or less leave the HUD numbers as they are.
        if (inventory == null || UIControl.Instance == null || inventory.GetCurrentWeaponMaxAmmo() <= 0)
        {
            return;
        }
        UIControl.Instance.SetLoadAmmoNumber(inventory.GetCurrentWeaponLoadedAmmo());
        UIControl.Instance.SetRemainAmmoNumber(inventory.CurrentWeaponRemainAmmo);
    }

    private void ZoomEnded()
    {
        m_Zoomed = false;
        if (crosshar != null)
        {
            crosshar.CrosshairShow(true);
        }
        if (m_ScopeShown && UIControl.Instance != null)
        {
            UIControl.Instance.SetZoomCrosshair(false);
        }
        m_ScopeShown = false;
    }

    private void WieldGun(int gunId)
    {
        vp_FPWeaponHandler handler = WeaponHandler();
        if (handler == null)
        {
            return;
        }
        vp_FPPlayerEventHandler events = vp_FPPlayerEventHandler.Instance;
        // Switching while zoomed first closes the zoom, so the crosshair and scope overlay come
        // back.
        if (events != null && events.Zoom.Active)
        {
            events.Zoom.TryStop(true);
            ZoomEnded();
        }
        handler.SetStartWeapon(gunId);
        if (UIControl.Instance != null)
        {
            UIControl.Instance.SetGunIcon(gunId);
        }
    }

    private static int NextGun(List<int> guns, int current)
    {
        if (guns == null || guns.Count == 0)
        {
            return current;
        }
        int index = guns.IndexOf(current);
        // IndexOf gives -1 for a gun not in the list, so that case lands on the first gun. With
        // [3, 7, 9]: 9 gives 3, 5 gives 3.
        return guns[(index + 1) % guns.Count];
    }

    /* 准星的Start已运行（之前它的参数为0，张开会除零） */
    private bool CrossReady()
    {
        // StaCha and BackFree divide the spread, so both must be nonzero.
        return crosshar != null && crosshar.StaCha != 0 && crosshar.BackFree != 0;
    }

    private bool IsSniper()
    {
        return Guider.Type == Guider.BattleType.SNIPER;
    }

    private PlayerManager Player()
    {
        // The level's player comes first; the global instance is the fallback.
        if (SmallLevelControl.Instance != null && SmallLevelControl.Instance.getPlayerManager() != null)
        {
            return SmallLevelControl.Instance.getPlayerManager();
        }
        return PlayerManager.Instance;
    }

    private vp_FPWeaponHandler WeaponHandler()
    {
        PlayerManager player = Player();
        vp_FPWeaponHandler handler = player != null ? player.GetWeaponHandler() : null;
        return handler != null ? handler : vp_FPWeaponHandler.Instance;
    }

    private GunHanddle SniperHandle()
    {
        PlayerManager player = Player();
        GunHanddle handle = player != null ? player.GetGunHanddle() : null;
        // Falls back to the mobile input controller's handle when the player has none.
        if (handle == null && FPSInputControllerMobile.Instance != null)
        {
            handle = FPSInputControllerMobile.Instance.GetGunHandle();
        }
        return handle;
    }

    private Gun SniperGun()
    {
        GunHanddle handle = SniperHandle();
        return handle != null ? handle.CurrentGun : null;
    }
}
