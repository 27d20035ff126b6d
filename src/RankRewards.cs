/*
 * Shows a rank reward with coins in slot 0 and cash in slot 1. A slot whose amount is zero is
 * hidden.
 */
using UnityEngine;

public class RankRewards : MonoBehaviour {
    public UISprite[] icons;
    public UILabel[] nums;
    public GameObject[] parents;
    public void SetRewards(PVPConfig.MoneyReward rwd) {
        SetCoins(rwd.coins);
        SetCash(rwd.cash);
    }

    /// <summary>
    /// For example, 150 coins shows "X150" and turns the coin slot on.
    /// </summary>
    void SetCoins(int coinsnum) {
        if (coinsnum == 0)
            parents[0].SetActive(false);
        else {
            nums[0].text = "X" + coinsnum;
            parents[0].SetActive(true);
        }
    }
    void SetCash(int cashnum) {
        if (cashnum == 0)
            parents[1].SetActive(false);
        else {
            nums[1].text = "X" + cashnum;
            parents[1].SetActive(true);
        }
    }
}
