/*
 * Holds the level HUD's labels and tweens behind a static Instance set in Awake, which also blanks
 * four labels; callers go through Instance to show the timer and monster indicator and to set the
 * tip text.
 */
using UnityEngine;
//界面的标记，
public class YY_LevelHUD : MonoBehaviour {
    public UILabel remainLabel;
    public UILabel ShootPointLabel;
    public UILabel turnLable;
    public UILabel Tips;
    public UILabel Times;
    public UILabel ClipsNumber;
    public UILabel AmmoNuber;
    public UILabel MonsterIndicatorInfo;
    public TweenScale TimesTween;
    public TweenScale tween;
    public static YY_LevelHUD Instance = null;
    void Awake() {
        Instance = this;
        // Each of the four labels cleared here must be assigned, or Awake throws.
        remainLabel.text = string.Empty;
        ShootPointLabel.text = string.Empty;
        Tips.text = string.Empty;
        turnLable.text = string.Empty;
    }
    public void SetRemainEnemy(int number)
    {
    }

    public void SetShootPoint(int current,int max)
    {
    }

    public void SetTurn(int current,int max)
    {
    }
    
    public void SetTips(string tips)
    {
    }

    public void SetTimes(float time)
    {
        // Truncates toward zero and prints only seconds after a fixed 00 minute field: 7.9 shows
        // 00:07, and 75 shows 00:75.
        int seconds = (int)time;
        Times.text = string.Format("00:{0:00}", seconds);
    }

    public void SetTimesView()
    {
        Times.gameObject.SetActive(true);
    }

    public void SetMonsterIndicatorText(string txt)
    {
        MonsterIndicatorInfo.text = txt;
    }

    public void SetMonsterIndicatorView(bool show)
    {
        MonsterIndicatorInfo.gameObject.SetActive(show);
    }

    public void PlayTimesAnimation()
    {
    }
    
    public void ChangeTimeColor()
    {
    }

    public void playTisAnimation(string tips)
    {
        // Only sets the Tips text; neither tween is touched.
        Tips.text = tips;
    }
    public void SetClipsNumber(int mumber) {
    }
    public void SetAmmoNumber(int number) {
    }
}
