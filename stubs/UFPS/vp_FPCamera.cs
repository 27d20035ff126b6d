// Stand-in for UFPS's vp_FPCamera (the game's copy, with m_MouseMove public and the look-control
// switches it added): the first-person camera under the hero. Each frame the look input (m_MouseMove,
// in mouse units) turns the hero's body around the vertical axis and tilts the camera. While look
// control is on, the input is the mouse axes or what game code (the aiming stick) put in m_MouseMove
// that frame, used once; UnUseLookControl hands m_MouseMove over to game code for good (the walk-in
// turn writes it each frame and it stays as written), ResumeLookControl takes it back. The camera
// keeps its place on the body: a push (a shot's shake) lasts for the frame it was made in.
using UnityEngine;

[StandIn]
public class vp_FPCamera : MonoBehaviour
{
    public Vector2 m_MouseMove;

    // degrees turned per mouse unit
    const float LookSensitivity = 5f;
    const float PitchLimit = 80f;

    bool lookControl = true;
    float pitch;
    Vector3 place;

    void Awake()
    {
        place = transform.localPosition;
    }

    public void UnUseLookControl()
    {
        lookControl = false;
    }

    public void ResumeLookControl()
    {
        lookControl = true;
        m_MouseMove = Vector2.zero;
    }

    /// <summary>
    /// Takes the body's present facing as the starting one (after game code turned the body itself)
    /// and levels the camera.
    /// </summary>
    public void ReSetInitialRotation()
    {
        pitch = 0f;
        m_MouseMove = Vector2.zero;
        transform.localRotation = Quaternion.identity;
    }

    Transform Body()
    {
        return transform.parent != null ? transform.parent : transform;
    }

    void Update()
    {
        if (!lookControl) return;
        Vector2 mouse = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
        if (mouse != Vector2.zero) m_MouseMove = mouse;
    }

    void LateUpdate()
    {
        if (m_MouseMove != Vector2.zero)
        {
            Body().Rotate(0f, m_MouseMove.x * LookSensitivity, 0f, Space.World);
            if (Body() != transform)
            {
                pitch = Mathf.Clamp(pitch - m_MouseMove.y * LookSensitivity, -PitchLimit, PitchLimit);
                transform.localRotation = Quaternion.Euler(pitch, 0f, 0f);
            }
        }
        if (lookControl) m_MouseMove = Vector2.zero;
        if (Body() != transform) transform.localPosition = place;
    }
}
