/*
 * Base for state machines: Start calls Initialize, each Update runs FSMUpdate and then
 * AnimationUpdate, and FixedUpdate runs FSMFixedUpdate, so subclasses override only the hooks they
 * need.
 */
using UnityEngine;

public class FSM : MonoBehaviour {
    protected Transform playerTransform;
    virtual protected void Initialize() { }
    virtual protected void FSMUpdate() { }
    virtual protected void FSMFixedUpdate() { }
    virtual protected void AnimationUpdate() { }
    void Start()
    {
        Initialize();
    }
    void Update()
    {
        FSMUpdate();
        AnimationUpdate();
    }
    void FixedUpdate()
    {
        FSMFixedUpdate();
    }
}
