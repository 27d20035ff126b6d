/*
 * Keeps one persistent instance and draws the current frames per second in the bottom-right
 * corner.
 */
using UnityEngine;

public class ShowFps : MonoBehaviour
{
    private static ShowFps _instance;
    public float lastTime;
    public int fps = 0;
    public int frame = 0;
    public float timeInterval = 0.5f;

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Any later copy destroys itself, so only the first one counts frames.
            DestroyImmediate(gameObject);
        }
    }

    void Start()
    {
        lastTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        frame++;
        // Every timeInterval of real time, fps is frames divided by elapsed time; for example, 30
        // frames in 0.5 s gives 60.
        if (Time.realtimeSinceStartup >= (lastTime + timeInterval))
        {
            fps = (int)(frame / (Time.realtimeSinceStartup - lastTime));
            lastTime = Time.realtimeSinceStartup;
            frame = 0;
        }
    }

    void OnGUI()
    {
        GUI.Label(new Rect(Screen.width - 100, Screen.height - 50, 100, 50), fps.ToString());
    }
}
