using UnityEngine;

public class AutoRotate : MonoBehaviour {
    public bool _world = false;
    public int RoteSpeed = 100;
    // Use this for initialization
    void Start () {
	}
    // Update is called once per frame
    void Update () {
        // When time is paused in world mode, deltaTime no longer drives the turn, so a fixed -1.6
        // degrees per frame keeps the model spinning.
        float a = Time.timeScale == 0f && _world ? -1.6f : -RoteSpeed * Time.deltaTime;
        if (!_world)
        {
            transform.Rotate(0.0f, 0.0f, a);
        }
        else
        {
            transform.Rotate(0.0f, a, 0.0f);
        }
	}
}
