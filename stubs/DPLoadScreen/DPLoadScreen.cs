// Stand-in for the DPLoadScreen loading-screen asset: LoadLevelProgressSmooth first shows the loading
// scene, then lets its progress run smoothly up to full over a few frames and loads the scene asked
// for, both through Application.LoadLevel. It runs on a hidden object kept across level loads.
using System.Collections;
using UnityEngine;

public class DPLoadScreen : MonoBehaviour
{
    // progress gained per frame while the loading scene shows
    const float ProgressStep = 0.25f;

    static DPLoadScreen instance;

    float progress;

    public static DPLoadScreen Instance
    {
        get
        {
            if (instance == null)
            {
                var go = new GameObject("DPLoadScreen") { hideFlags = HideFlags.HideInHierarchy };
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DPLoadScreen>();
            }
            return instance;
        }
    }

    public void LoadLevelProgressSmooth(string levelName, string loadScreenName)
    {
        StopAllCoroutines();
        StartCoroutine(Load(levelName, loadScreenName));
    }

    IEnumerator Load(string levelName, string loadScreenName)
    {
        progress = 0f;
        if (!string.IsNullOrEmpty(loadScreenName))
        {
            Application.LoadLevel(loadScreenName);
            // the loading scene is built at the end of this frame
            yield return null;
        }
        while (progress < 1f)
        {
            progress = Mathf.Min(1f, progress + ProgressStep);
            yield return null;
        }
        Application.LoadLevel(levelName);
    }
}
