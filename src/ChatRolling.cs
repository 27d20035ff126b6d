/*
 * Shows chat messages one at a time in a scrolling banner. While no message is moving, Update
 * pulls the next one from ChatMrg's rolling list, shows the banner and starts a position tween, or
 * hides the banner if the list is empty. EndMoving must be called when the scroll finishes,
 * otherwise no further messages are taken.
 */
using UnityEngine;

public class ChatRolling : MonoBehaviour {
    public GameObject Rolling;
    public GameObject RollLabel;

    private UILabel m_Label;
    private TweenPosition m_TweenPosition;
    private bool m_IsMoving = false;
    private float m_Width = 0;

	void Awake () 
    {
        if (RollLabel != null) {
            m_Label = RollLabel.GetComponent<UILabel>();
            m_TweenPosition = RollLabel.GetComponent<TweenPosition>();
        }

        SetVisible(false);
	}

    void Update() {
        if (m_IsMoving) {
             return;
         }

        UpdateMsg();
    }

    void UpdateMsg() {
        string msg = ChatMrg.GetInstance().GetRollingMsg();

        if (msg.Length > 0) {
            m_Label.text = msg;
            SetVisible(true); 
            BeginMoving();
         }
         else {
             SetVisible(false);
         }
    }
    //设置rolling是否可见
    void SetVisible(bool v) {
         if (Rolling != null) {
             Rolling.SetActive(v);
         }
    }

    public void BeginMoving() {
        m_IsMoving = true;

        // 调整偏移
        float label_w = m_Label.localSize.x;

        // The target x mirrors the start and subtracts the label width, with m_Width staying 0
        // here. Starting at x 300 with a 200-wide label, the tween ends at -500.
        m_TweenPosition.to = new Vector3(-m_TweenPosition.from.x - m_Width - label_w, m_TweenPosition.from.y);

        // The tween is rewound to its start before playing, so each message scrolls from the same
        // origin.
        m_TweenPosition.ResetToBeginning();

        m_TweenPosition.PlayForward();
    }

    public void EndMoving() {
        m_IsMoving = false;
    }
}
