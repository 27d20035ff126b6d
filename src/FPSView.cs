/*
 * Shows a frames-per-second counter on screen. Update counts frames, and each time real time
 * passes the next one-second mark it copies that count into fps. OnGUI then draws fps as a green
 * label.
 */
using UnityEngine;

/// <summary>
/// 用于统计当前帧率FPS
/// </summary>
public class FPSView : MonoBehaviour
{
    float nextTime = 0;
    int frameCount = 0;
    int fps = 0;
    GUIStyle fontStyle;
    void Awake()
    {
        Application.targetFrameRate = 60;
    }

    void Start()
    {
        nextTime = Time.realtimeSinceStartup + 1; //1秒后展示 
        frameCount = 0;
        fontStyle = new GUIStyle();
        fontStyle.fontSize = 20;
        fontStyle.normal.textColor = Color.green;
    }

    void Update()
    {
        frameCount++;
        // realtimeSinceStartup is not affected by timeScale. For example, 58 Update calls before
        // the mark give a shown value of 58.
        if (Time.realtimeSinceStartup > nextTime)
        {
            fps = frameCount;
            frameCount = 0;
            nextTime = Time.realtimeSinceStartup + 1;
        }
    }

    void OnGUI()
    {
        string text = "FPS:" + fps.ToString();
        GUI.Label(new Rect(100, 30, 400, 200), text, fontStyle);
    }
}
