/*
 * Holds gold, diamond and timer widgets and formats seconds as a zero-padded minutes:seconds
 * string.
 */
using UnityEngine;




public class BuyContainer : MonoBehaviour {

    public GameObject goldButton;
    public UILabel goldValue;
    public UILabel DiamondValue;
    public GameObject diamondButton;
    public UILabel goldTimer;
    public UILabel WaitingTimer;
    public GameObject waintingBtn;
    public GameObject useCashBtn;
    public UILabel cdcashLabel;
    

    /// <summary>
    /// Example: 125 seconds gives "02:05"; minutes of 100 or more keep all their digits.
    /// </summary>
    public string GetFormatTimer(int second)
    {
        int minute = second / 60;
        int sec = second % 60;
        string minStr = minute >= 10 ? minute + "" : "0" + minute;
        string secStr = sec >= 10 ? sec + "" : "0" + sec;
        return minStr + ":" + secStr;
    }
}
