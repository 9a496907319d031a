using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds Inspector-assigned references for one trophy entry: reward button and image, trophy image,
/// texts and star objects.
/// </summary>
public class UIPopUpInfoTrophiesElement : MonoBehaviour
{
	public Button mRewardBtn;

	public Image mRewardBtnImage;

	public Image mTrophyImage;

	public Text mTrophyNameTxt;

	public Text mDiamondRewardTxt;

	public Text mCurrentValueTxt;

	public GameObject[] mStarList;
}
