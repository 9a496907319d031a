/*
 * Drives one flying fairy. StartFairy sends it along a 15-second curved route, and the first tap
 * drops a treasure, hides the treasure it carries and sends it on a 3.5-second straight flight to
 * x = 10. When either route ends, the object is destroyed.
 */
using UnityEngine;
using DG.Tweening;
using GFramework;

public class FairyController : MonoBehaviour
{
    public GameObject mTreasurePrefab;
    public GameObject mTreasureOnFairy;
    private bool mIsTouched;

    public void OnTouch()
    {
        // Only the first tap counts, so one fairy never drops two treasures or repeats the trophy,
        // sound and mission updates.
        if (mIsTouched)
            return;

        mIsTouched = true;
        Instantiate(mTreasurePrefab, gameObject.transform.position, Quaternion.identity);

        if (mTreasureOnFairy)
        {
            mTreasureOnFairy.SetActive(false);
        }
        else
        {
            GetComponent<SkeletonAnimation>().skeleton.FindSlot("treasure_close").a = 0;
        }
        
        Vector3[] path = {gameObject.transform.position, new Vector3(10, gameObject.transform.position.y, gameObject.transform.position.z)};
        // The curved tween is killed without completing, so its OnComplete does not fire and
        // OnDone runs once, from the new straight path.
        gameObject.transform.DOKill();
        gameObject.transform.DOPath(path, 3.5f, PathType.Linear, PathMode.Full3D, 10)
            .OnComplete(() => OnDone());

        Singleton<TrophyManager>.instance.AddTrophyRecord("FAIRY");
		SingletonMono<TOSoundManager>.instance.PlaySFX("FairyTap");
		SingletonMono<PopupManager>.instance.popUpDailyMissionManager.UpdateActionDLMission ((int)DailyMissionManager.ActionDLMission.TAP_FAIRY);
    }

    public void StartFairy(Vector3[] path)
    {
        // The path needs at least one point, because the fairy is placed on the first point before
        // the tween starts.
        gameObject.transform.position = path[0];
        gameObject.transform.DOPath(path, 15f, PathType.CatmullRom, PathMode.Full3D, 10)
            .OnComplete(() => OnDone());
    }

    private void OnDone()
    {
        Destroy(gameObject);
    }
}
