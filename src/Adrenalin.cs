/*
 * Keeps a single adrenalin effect object, looked up or created by the name Item_Adrenalin. Use
 * reads the duration from prop config entry 103, starts TimeSlower and sets SmallLevelControl's
 * adrenalin flag. Update then counts the duration down; once it drops below zero, the object
 * clears that flag and destroys itself.
 */
using UnityEngine;

/// <summary>
/// 机甲:肾上腺素功能脚本
/// </summary>
public class Adrenalin : MonoBehaviour {

    private static Adrenalin m_Instance;

    private float m_DurationTime;
    private bool m_IsUse;

    public static Adrenalin GetInstance()
    {
        lock (m_Lock)
        {
            GameObject go = GameObject.Find("Item_Adrenalin");
            if (null == go)
            {
                go = new GameObject("Item_Adrenalin");
                m_Instance = go.AddComponent<Adrenalin>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// 使用
    /// </summary>
    public bool Use()
    {
        // A second call while the effect is running returns true without resetting the timer or
        // starting TimeSlower again.
        if (!m_IsUse && SmallLevelControl.Instance != null)
        {
            SmallLevelControl.Instance.m_UseAdrenalin = true;
            m_DurationTime = SmallLevelControl.Instance.GetPropConfig()[103].lastTime;
            // TimeSlower gets whole seconds only. A lastTime of 5.8 starts it for 5, while the
            // countdown here still runs for 5.8.
            TimeSlower.Instance.Go((int)m_DurationTime);
            m_IsUse = true;
        }
        return m_IsUse;
    }

    /// <summary>
    /// 获取持续时间
    /// </summary>
    public float GetDurationTime()
    {
        return m_DurationTime;
    }

    /// <summary>
    /// 是否正使用中
    /// </summary>
    public bool IsUse()
    {
        return m_IsUse;
    }

    /// <summary>
    /// 移除自身
    /// </summary>
    private void RemoveSelft()
    {
        SmallLevelControl.Instance.m_UseAdrenalin = false; 
        Object.Destroy(this.gameObject);
    }


    void Update()
    {
        // The countdown starts at zero. If Use has not run before the first Update, the value goes
        // negative on that frame and the object removes itself.
        m_DurationTime -= Time.deltaTime;
        if (m_DurationTime < 0)
            RemoveSelft();
    }

    private static readonly System.Object m_Lock = new System.Object(); 

}
