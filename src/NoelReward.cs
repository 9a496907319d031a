/*
 * Plain data for one reward unlocked by a candy count, with its description and image path.
 */
using UnityEngine;

public class NoelReward   {
	public int mNumCandy2GetReward;
	public string mRewardType;
	public int mNumReward;
	public string mDescription;
	public string mImagePath;
}
