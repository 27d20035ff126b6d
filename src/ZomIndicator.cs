/*
 * Gives each enemy an edge-of-screen arrow. On enable, the enemy claims an inactive child sprite
 * under the object tagged MonsterIndicator, and it releases that sprite on disable or death. Each
 * frame while the enemy is alive, outside sniper mode, the sprite is hidden when the enemy is
 * roughly in view. Otherwise it is placed on a circle around the indicator root, pointing toward
 * the enemy relative to the player's facing.
 */
using UnityEngine;
using System;

/// <summary>
/// 僵尸追踪指示
/// </summary>
public class ZomIndicator : MonoBehaviour {

    private UISprite uiTips;
    private GameObject uiTipsParent;
    private vp_DamageHandler damageHander;
    private Vector3 cameraPosition = Vector3.zero;
    private Camera mainCamera;
    private GameObject player;

    public bool inSight;

    void Awake()
    {
        uiTipsParent = GameObject.FindGameObjectWithTag("MonsterIndicator");
        damageHander = GetComponent<vp_DamageHandler>();
    }

    void Start()
    {
        mainCamera = PlayerManager.Instance.getMainCamera();
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void OnEnable() {
        uiTips = FindNoUseTipsSprite();
    }

    void OnDisable()
    {
        if (null != uiTips)
        {
            uiTips.gameObject.SetActive(false);
            uiTips = null;
        }
    }

    /// <summary>
    /// Returns the first inactive child's sprite, or null if there is no parent or no free child.
    /// With null, Update does nothing for this enemy.
    /// </summary>
    private UISprite FindNoUseTipsSprite()
    {
        UISprite uiSprite = null;
        if (uiTipsParent != null)
        {
            foreach (Transform child in uiTipsParent.gameObject.transform)
            {
                if (!child.gameObject.activeInHierarchy)
                {
                    uiSprite = child.GetComponent<UISprite>();
                    break;
                }
            }
        }
        return uiSprite;
    }

    void Update()
    {
        if (null != uiTips)
        {
            if (damageHander.m_CurrentHealth > 0f)
            {
                CheckUpInSight();
            }
            else
            {
                uiTips.gameObject.SetActive(false);
                uiTips = null;
            }
        }
    }

    private void CheckUpInSight() {
        if (null == mainCamera || Guider.Type == Guider.BattleType.SNIPER)
        {
            return;
        }
        Vector3 vpPos = mainCamera.WorldToViewportPoint(transform.position);
        // In view means viewport x between -0.2 and 1.2 and in front of the camera (z > 0); y is
        // not checked.
        if (vpPos.x < 1.2 && vpPos.x > -0.2 && vpPos.z > 0)
        {
            // Only the sprite component is turned off, not its GameObject. The active GameObject
            // keeps the slot claimed, so FindNoUseTipsSprite won't hand it to another enemy.
            uiTips.gameObject.SetActive(true);
            uiTips.enabled = false;
            inSight = true;
        }
        else
        {
            inSight = false;
            uiTips.gameObject.SetActive(true);
            uiTips.enabled = true;
            UIControl.Instance.ShowFastTurnBtn(true);
            if (player == null) {
                player = GameObject.FindGameObjectWithTag("Player");
            }
            var v1 = this.transform.position - player.transform.position;
            v1.y = 0;
            var forward = player.transform.forward;
            forward.y = 0;
            // Vector3.Angle is unsigned (0 to 180), so the sign comes from the side of the
            // player's flattened right vector.
            float a = Vector3.Angle(forward, v1);
            var right = player.transform.right;
            right.y = 0;
            bool isRight = Vector3.Dot(right, v1) >= 0;
            a = isRight ? a : -a;
            // An enemy directly to the right gives a = 90, placing the arrow at (150, 0) with a z
            // rotation of -90. An enemy directly behind gives 180, which places it at (0, -150).
            uiTips.transform.localPosition = new Vector3(150 * Mathf.Sin(Mathf.Deg2Rad * a), 150 * Mathf.Cos(Mathf.Deg2Rad * a));
            uiTips.transform.localEulerAngles = new Vector3(0, 0, -a);
            UIControl.Instance.ShowFastTurnBtn(true);
        }
    }


    /// <summary>
    /// Rotates the given transform so that lookAxis points along dir. The parameter shadows this
    /// component's own transform.
    /// </summary>
    public void UILookAt(Transform transform, Vector3 dir, Vector3 lookAxis)
    {
        Quaternion quat = Quaternion.identity;
        quat.SetFromToRotation(lookAxis, dir);
        transform.rotation = quat;
        return;
    }
}
