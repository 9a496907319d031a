/// <summary>
/// One event reward: candy threshold, reward type, amount, text and image path.
/// </summary>
public class HalloweenReward
{
	public int mNumCandy2GetReward;

	public string mRewardType;

	public int mNumReward;

	public string mDescription;

	public string mImagePath;
}
