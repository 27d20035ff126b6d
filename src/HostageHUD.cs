/*
 * Shows a health bar for this object. It instantiates the HpHUD prefab and, each frame, moves the
 * prefab's container to the projected position of the child named Hud and sets the slider to
 * current health divided by starting health.
 */
using UnityEngine;

public class HostageHUD : MonoBehaviour {


    // Hp
    public GameObject HpHUD;

    private Transform m_Hud;
    private GameObject m_HPObj;
    private UISlider m_Slider;
    private vp_DamageHandler m_DamageHandler;
    private float m_MaxHp;
    private Transform container;
    private Camera uiCam;

    void Start()
    {
        if (HpHUD != null)
        {
            m_Hud = transform.FindChild("Hud");
            m_HPObj = Instantiate(HpHUD) as GameObject;
            container = m_HPObj.transform.Find("container");

            uiCam = m_HPObj.GetComponentInChildren<Camera>();
            m_Slider = m_HPObj.GetComponentInChildren<UISlider>();

            m_DamageHandler = GetComponent<vp_DamageHandler>();
            // Starting health becomes the maximum, so the bar begins full: 40 out of 80 later
            // shows 0.5.
            m_MaxHp = m_DamageHandler.m_CurrentHealth;
        }

        if (Guider.Type == Guider.BattleType.SNIPER && Guider.round == 0)
        {
            
        }
    }

    void Update()
    {
        // If HpHUD was not assigned, the container, slider and handler stay null, and both updates
        // skip their work.
        UpdatePosition();
        UpdateHP();
    }

    private void UpdatePosition()
    {
        if (container != null && Camera.main)
        {
            // Maps the Hud child's world position, seen through the main camera, into the HUD
            // prefab's own camera space.
            container.position = WeaponUtils.World2UI(uiCam, Camera.main, m_Hud.transform.position);
        }
    }

    private void UpdateHP()
    {
        if (m_DamageHandler != null && m_Slider != null)
        {
            m_Slider.value = m_DamageHandler.m_CurrentHealth / m_MaxHp;
        }
    }

}
