/*
 * Runs the in-battle tutorial. InitComponent chooses which tip objects apply from Guider.round and
 * Guider.Type. The component is disabled in Start until ShowTeach() turns it on at the saved step.
 * From then on, Update shows one tip per cycle, hides all tips every Interval seconds, and saves
 * progress under the PlayerPrefs key "Teach". ShowTeach(0) is a separate path that flashes the
 * first tip for 3 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 战斗教学
/// </summary>
public class Teach:MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so callers that run before this Start see no instance from this object.
    /// </summary>
    public static Teach instance;
    public GameObject[] TipsObj;                                 //多个Tips
    private List<GameObject> m_Tips;                               //这次障碍要显示的教程列表

    private int m_TeachStep;                                        //当前显示的教程步骤    
    /// <summary>
    /// HideTips arms this flag and ShowTips clears it, so each cycle shows exactly one tip even
    /// though Update calls ShowTips every frame.
    /// </summary>
    private bool m_IsShow;                                          //Update：是否允许调用Show()与Hide()，如果是则调用，否则不调用，达到调用一次的功能
    private float dt;
    private float Interval = 5f;                                                       //存储时间间隔

    void Start()
    {
        instance = this;
        m_TeachStep = 0;
        m_IsShow = false;
        dt = 0;
        // Keeps Update from running until ShowTeach() enables the component.
        enabled = false;
        InitComponent();   
    }

    void Update()
    {
        ShowTips();
        dt += Time.deltaTime;
        // Every 5 seconds all tips are hidden and the flag is re-armed, so the next frame shows
        // the next step.
        if (dt > Interval)
        {
            HideTips();
            dt = 0;
        }
    }

    /// <summary>
    /// 组件初始化
    /// </summary>
    private void InitComponent()
    {
        m_Tips = new List<GameObject>();
        int _round = Guider.round;
        // NORMAL round 0 gets tips 0 to 2, and round 1 gets 0 to 3. SNIPER round 0 gets only tip
        // 4, which then sits at index 0.
        if(_round <= 1 && Guider.Type == Guider.BattleType.NORMAL){//第1局，并且第1、2关
            m_Tips.Add(TipsObj[0]);
            m_Tips.Add(TipsObj[1]);
            m_Tips.Add(TipsObj[2]);

            if (_round == 1) {
                m_Tips.Add(TipsObj[3]);
                
            }
        }
        //显示射击提示
        if (Guider.Type == Guider.BattleType.SNIPER && Guider.round == 0)
        {
            m_Tips.Add(TipsObj[4]);
        }

       
        HideTips();        
    }

    /// <summary>
    /// 显示教程
    /// </summary>
    private void ShowTips()
    {
        // Once the step passes the last tip, nothing more is shown, though Update keeps running.
        if (m_TeachStep > m_Tips.Count - 1 || m_IsShow == false) { return; }
        m_IsShow = false;
        // Post-increment shows the current step and then advances. After step 0 is shown, 1 is
        // saved.
        m_Tips[m_TeachStep++].SetActive(true);
        PlayerPrefs.SetInt("Teach", m_TeachStep);
    }

    /// <summary>
    /// 隐藏教程
    /// </summary>
    private void HideTips()
    {
        m_IsShow = true;
        for (int i = 0; i < m_Tips.Count;i++ )
        {
            m_Tips[i].SetActive (false);
        }
    }

    /// <summary>
    /// 尝试射击
    /// </summary>
    private void TryFire()
    {
        JoyStickController.instance.AttackStart();
        // Holds attack for 0.35 seconds before releasing it.
        StartCoroutine(StopFire(0.35f));
    }

    IEnumerator StopFire(float dt) {

        yield return new WaitForSeconds(dt);
        JoyStickController.instance.AttackStop();
    }
    /// <summary>
    /// 尝试换弹
    /// </summary>
    private void TryReLoad()
    {
        JoyStickController.instance.Reload();        
    }

    /// <summary>
    /// 切换枪支
    /// </summary>
    private void TryChange()
    {
        JoyStickController.instance.SwitchGun();
    }


    /// <summary>
    /// 获取教程步骤
    /// </summary>
    private int GetTeachStep()
    {
        if (PlayerPrefs.HasKey("Teach"))
        {
            return PlayerPrefs.GetInt("Teach");
        }
        return 0;
    }


    public void ShowTeach(int which) {
        if(which != 0) {
            return;
        }
        // Requires m_Tips to be non-empty. In a SNIPER round 0 this is TipsObj[4].
        m_Tips[0].SetActive(true);

        Invoke("HideZoom", 3f);
    }

    void HideZoom() {
        m_Tips[0].SetActive(false);
    }

    /// <summary>
    /// 开启教学
    /// </summary>
    public void ShowTeach()
    {
        // Resumes from the saved step. A saved value at or beyond the tip count leaves the
        // tutorial disabled.
        m_TeachStep = GetTeachStep();

        if (m_TeachStep < 0 || m_TeachStep > m_Tips.Count - 1) { return; }
        enabled = true;
        m_IsShow = true;
        ShowTips();
    }
}
