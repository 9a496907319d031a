/*
 * Widgets of one reward row, as used by PopupNoel: background, candy count, reward image and
 * count, collected marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopupHalloweenElement : MonoBehaviour
{
    public Image     mBGImage;
    public Text mNumCandyTxt;
    public Image    mRewardImage;
    public Text mNumRewardTxt;
    public Image    mCollectedImage;
}
