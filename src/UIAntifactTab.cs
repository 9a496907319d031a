/*
 * Drives the artifact tab. Init binds the buy element's button to ArtifactManager.OnBuyArtifactBtn
 * and calls RefreshUI, which shows the buy element only while the relic cost from
 * GetRelic2BuyArtifact is above zero and prints that cost. RefreshUIByGold swaps the enabled and
 * disabled button images by comparing GoldManager's current relics with the same cost.
 * AddNewArtifact and RemoveArtifact create and destroy artifact rows under the scroll view
 * content.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;
using GFramework;

public class UIAntifactTab : MonoBehaviour
{
	public GameObject mScrollViewContent;
	public GameObject mUIArtifactElePrefab;
	public UIBuyArtifactElement mUIBuyArtifactElement;
	public Button mCloseBtn;
	public Text mAllDamageIncrTxt;
	public Text mCurRelicTxt;
	public GameObject mStage80Txt;


	public void Init()
	{
		
		// Listeners are cleared first so calling Init again does not stack handlers and buy
		// several times per click.
		mUIBuyArtifactElement.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
		mUIBuyArtifactElement.gameObject.GetComponent<Button>().onClick.AddListener(()=> {
			Singleton<ArtifactManager>.instance.OnBuyArtifactBtn();
		});
		RefreshUI();
	}

	public void RefreshUI()
	{
		mUIBuyArtifactElement.gameObject.SetActive(Singleton<ArtifactManager>.instance.GetRelic2BuyArtifact() > 0); 
		
		mUIBuyArtifactElement.mRelic2BuyArtifact.text = Singleton<ArtifactManager>.instance.GetRelic2BuyArtifact().ToString();
	}

	public void RefreshUIByGold()
	{
		// Having exactly the cost counts as affordable.
		if (SingletonMono<GoldManager>.instance.CurrentRelic >= Singleton<ArtifactManager>.instance.GetRelic2BuyArtifact())
		{
			mUIBuyArtifactElement.mEnableBtnImage.gameObject.SetActive(true);
			mUIBuyArtifactElement.mDisableBtnImage.gameObject.SetActive(false);
		}
		else
		{
			mUIBuyArtifactElement.mEnableBtnImage.gameObject.SetActive(false);
			mUIBuyArtifactElement.mDisableBtnImage.gameObject.SetActive(true);
		}
	}

	public UIArtifactElement AddNewArtifact()
	{
		UIArtifactElement comp = GameObject.Instantiate(mUIArtifactElePrefab).GetComponent<UIArtifactElement>();
		// Passing false keeps the prefab's local layout instead of its world position under the
		// new parent.
		comp.gameObject.transform.SetParent(mScrollViewContent.transform, false);
		
		return comp;
	}

	public void RemoveArtifact(UIArtifactElement ui)
	{
		GameObject.Destroy(ui.gameObject);
	}
}
