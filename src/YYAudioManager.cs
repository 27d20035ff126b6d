using UnityEngine;

/// <summary>
/// 音效播放
/// Plays one-shot sound effects through one AudioSource on a hidden object kept across level loads.
/// Nothing plays while the player has switched sound effects off (PlayerPrefs Music_Effect_Choosed).
/// </summary>
public class YYAudioManager : MonoBehaviour
{
    private static YYAudioManager m_Instance;
    private AudioSource m_AudioSource;

    public static YYAudioManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                GameObject go = new GameObject("YYAudioManager");
                go.hideFlags = HideFlags.HideInHierarchy;
                DontDestroyOnLoad(go);
                m_Instance = go.AddComponent<YYAudioManager>();
            }
            return m_Instance;
        }
    }

    void Awake()
    {
        m_AudioSource = GetComponent<AudioSource>();
        if (m_AudioSource == null)
        {
            m_AudioSource = gameObject.AddComponent<AudioSource>();
        }
        m_AudioSource.playOnAwake = false;
    }

    public void PlayOneShot(AudioClip clip)
    {
        if (clip == null || PlayerPrefs.GetInt(Const.MUSIC_EFFECT_CHOOSED, 1) == 0)
        {
            return;
        }
        m_AudioSource.PlayOneShot(clip);
    }
}
