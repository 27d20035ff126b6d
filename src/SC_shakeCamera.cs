using UnityEngine;

public class SC_shakeCamera : MonoBehaviour
{
    public static bool isshakeCamera=false;//flag to shake camera

    float shakeTime;	//how long to shake
    public Camera cam;	//which camera is the player looking thru

    private float shakeDelta = 0.01f;	//intensity of camera shake

    void Start()
    {
        shakeTime = 0.4f;
        shakeDelta = 0.01f;
    }

    void Update()
    {
        // A shake lasts 0.4 s; each frame the viewport is offset by up to ±0.01 on x and y, e.g.
        // Random.value 0.75 gives +0.005.
        if (isshakeCamera && shakeTime > 0)
        {
            shakeTime -= Time.deltaTime;
            if (shakeTime <= 0f)
            {	
                // Restores the full viewport and resets the timer so the next shakeCamera call
                // gets a full 0.4 s.
                cam.rect = new Rect(0f, 0f, 1f, 1f);
                isshakeCamera = false;
                shakeTime = 0.4f;
            }
            else
            {
                cam.rect = new Rect(shakeDelta * (-1.0f + 2.0f * Random.value), shakeDelta * (-1.0f + 2.0f * Random.value), 1f, 1f);	//get random value for x and y
            }
        }
    }

    /// <summary>
    /// Only raises the flag; the shake runs in Update of whichever instance is active.
    /// </summary>
    public static void shakeCamera()
    {
        isshakeCamera = true;
    }
}
