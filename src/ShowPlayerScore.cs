/*
 * Counts a UILabel up from zero to a target score in fixed steps, one step per wait interval,
 * using a coroutine.
 */
using UnityEngine;
using System.Collections;

public class ShowPlayerScore : MonoBehaviour
{

    UILabel lable;

    int EveryTimeAddValue = 0;
    /// <summary>
    /// This field hides UnityEngine.Time inside the class.
    /// </summary>
    float Time = 0f;

    // Use this for initialization
    void Start()
    {
        lable = GetComponent<UILabel>();
        // On start it counts to 500 in steps of 10, one every 0.1 s.
        ShowScoreAnimation(500, 10, 0.1f);
    }

	/// <summary>
	/// 动画显示积分
	/// </summary>
	/// <param name="score">积分</param>
	/// <param name="everyTimeAddValue">每次增加值</param>
	/// <param name="time">增加间隔时间</param>
    public void ShowScoreAnimation(int score,int everyTimeAddValue = 10,float time = 0.1f)
    {
        EveryTimeAddValue = everyTimeAddValue;
        Time = time;
        StartCoroutine(ChangeScore(score));
    }

	/// <summary>
	/// 重载动画显示积分
	/// </summary>
	/// <param name="score">Score.</param>
    public void ShowScoreAnimation(int score)
    {
        EveryTimeAddValue = 10;
        Time = 0.1f;
        StartCoroutine(ChangeScore(score));
    }

    /// <summary>
    /// Each step adds EveryTimeAddValue and clamps at score; score 25 with step 10 shows 10, 20,
    /// 25. A score of zero or less leaves the label untouched.
    /// </summary>
    IEnumerator ChangeScore(int score)
    {
        int NowShowScore = 0;
        while (score > NowShowScore)
        {
            NowShowScore += EveryTimeAddValue;
            if (NowShowScore > score)
            {
                NowShowScore = score;
            }
            lable.text = NowShowScore.ToString();
            Debug.Log(lable.text);
			yield return new WaitForSeconds(Time);
        }
    }
}
