using UnityEngine;

/// <summary>
/// 时间减慢（肾上腺素道具）
/// Go(seconds) slows the whole game down to SlowScale for that many seconds of real time, then puts the
/// normal speed back. The seconds do not run while the game is paused (time scale 0), and a pause or
/// any other change of the time scale made meanwhile is left alone. The slower lives in the battle
/// scene, so leaving the battle ends the slow motion too.
/// </summary>
public class TimeSlower : MonoBehaviour
{
    private static TimeSlower m_Instance;

    public float SlowScale = 0.5f;

    private float m_RemainTime;
    private bool m_IsSlowing;

    public static TimeSlower Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new GameObject("TimeSlower").AddComponent<TimeSlower>();
            }
            return m_Instance;
        }
    }

    public void Go(int seconds)
    {
        if (seconds <= 0)
        {
            return;
        }
        m_RemainTime = seconds;
        m_IsSlowing = true;
        Time.timeScale = SlowScale;
    }

    void Update()
    {
        if (!m_IsSlowing || Time.timeScale == 0)
        {
            return;
        }
        m_RemainTime -= Time.unscaledDeltaTime;
        if (m_RemainTime <= 0)
        {
            Restore();
        }
    }

    private void Restore()
    {
        m_IsSlowing = false;
        if (Time.timeScale == SlowScale)
        {
            Time.timeScale = 1f;
        }
    }

    void OnDestroy()
    {
        if (m_IsSlowing)
        {
            Restore();
        }
    }
}
