/*
 * Replays the TweenScale on every enable, and rewinds it on disable so each opening animates
 * again.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour 
{
    private TweenScale ts;

    void Awake()
    {
        ts = GetComponent<TweenScale>();
    }

    void OnDisable()
    {
        ts.ResetToBeginning();
    }

    void OnEnable()
    {
        ts.Play();
    }
}
