/*
 * Logs each of Awake, OnEnable and Start, which shows the order Unity calls them in.
 */
using UnityEngine;

public class Test3 : MonoBehaviour
{

    void Awake()
    {
        Debug.Log("Test3----Awake");
    }

    void OnEnable()
    {
        Debug.Log("Test3----Enable");
    }

    // Use this for initialization
    void Start()
    {
        Debug.Log("Test3----Start");
    }
}
