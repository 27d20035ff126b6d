/*
 * Opens the win or lose panel by using the result code as an index into resultPanels (0 lose, 1
 * win). For a loss it fills the lost-reward label; for a win it fills the rank and reward labels.
 * Any other code is ignored.
 */
using UnityEngine;

public class PVPResult : MonoBehaviour {
    public const int LOSE = 0;
    public const int WIN = 1;
    public UILabel newrank, reward, lostReward;
    public GameObject[] resultPanels;
    public void ShowResult(int id, int nrank, int rwd) {
        if (id != LOSE && id != WIN)
            return;
        resultPanels[id].SetActive(true);
        if(id == LOSE) {
            lostReward.text = "X" + rwd;
        }
        else {
            newrank.text = nrank.ToString();
            reward.text = "X" + rwd;
        }
    }

}
