/*
 * Starts the lottery module from a scene object: Start fetches the LotteryFacade singleton and
 * calls Startup, which also opens the lottery panel.
 */
using UnityEngine;

using Fentedor.LotteryMoudle;

public class LoadLottery : MonoBehaviour
{
    private LotteryFacade facade;

    private void Start()
    {
        loadLotteryMoudle();
    }

    private void loadLotteryMoudle()
    {
        facade = LotteryFacade.Instance as LotteryFacade;
        facade.Startup();   
    }
}
