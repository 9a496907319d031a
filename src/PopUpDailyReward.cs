/*
 * Holds references for the daily-reward popup: reward images and counts, collected markers and the
 * collect button.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpDailyReward : PopupBase 
{
    public Image[] mRewardImages;
    public Text[] mRewardNumTxts;
    public GameObject[] mCollectedImage;
    public Button mCollectBtn;
}
