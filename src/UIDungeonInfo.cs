/*
 * Widgets for one dungeon day entry: day, reward image, value, description, completion text,
 * background and fight images.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;

public class UIDungeonInfo : MonoBehaviour
{
	public Text mDayTxt;
	public Image mRewardImage;
	public Text mRewardValueTxt;
	public Text mRewardDescriptionTxt;
	public Text mCompleteTxt;
	public Image mBGImage;
	public Image mFightImage;
}
