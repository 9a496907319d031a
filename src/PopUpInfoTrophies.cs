/*
 * Runs the trophy popup. It creates trophy rows under the scroll content and sends diamond effects
 * toward the diamond icon, and it opens only after the tutorial is done. Spawned diamonds are
 * tracked in mDiamondList so that closing the popup can hide them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TapOrcUtility;
using GFramework;

public class PopUpInfoTrophies : PopupBase
{
    public Text mCurrentDiamondTxt;
    public GameObject mScrollViewContent;
    public GameObject mUIPopUpInfoTrophiesElePrefab;
    public GameObject mDiamondPrefab;
    public Image mDiamondIconImage;
    public GameObject mNewIcon;
    private List<GameObject> mDiamondList = new List<GameObject>();

    public Text mDiamondValueTxt;

    public UIPopUpInfoTrophiesElement AddItemTrophy()
    {
        UIPopUpInfoTrophiesElement uiTrophy = Instantiate(mUIPopUpInfoTrophiesElePrefab).GetComponent<UIPopUpInfoTrophiesElement>();
        // Passing false keeps the prefab's local layout under the content instead of its world
        // position.
        uiTrophy.gameObject.transform.SetParent(mScrollViewContent.transform, false);
        return uiTrophy;
    }

    public void OnBtnClose()
    {		
		gameObject.SetActive(false);

        foreach (GameObject go in mDiamondList)
		{
            // Destroyed entries and entries without a renderer are skipped; the rest are only
            // hidden, not destroyed.
            if (go != null && go.GetComponent<SpriteRenderer>())
            {
			    go.GetComponent<SpriteRenderer>().enabled = false;
            }
		}

		mDiamondList.Clear();
	}

    public void OnBtnTrophy()
    {	
		if (!Singleton<SaveGameManager>.instance.mSGDoneTutorial)
			return;
			
	    gameObject.SetActive(true);
	}

    public void AddDiamondEfx(Vector3 pos, int totalDiamonds)
    {
		// Five diamonds share the total by integer division: 23 gives 4 each.
		for (int i = 0; i < 5; i++)
		{
			var diamond = Instantiate(mDiamondPrefab);

			mDiamondList.Add(diamond);
			
			DiamondController effect = diamond.GetComponent<DiamondController>();
			effect.mAutoTween = true;
			// Start and target share one fixed depth, so the tween moves only in x and y.
			effect.mStartPos = new Vector3(pos.x, pos.y, -19.9f);
			effect.mTargetPos = new Vector3(
				mDiamondIconImage.gameObject.transform.position.x, 
				mDiamondIconImage.gameObject.transform.position.y,
				-19.9f);
			effect.mDiamondValue = totalDiamonds / 5;
		}
	}
}
