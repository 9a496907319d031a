/*
 * Runs the pet tab. Init binds the extra-slot buy button to PetManager.BuySlot and the summon row
 * button to open the summon popup. AddPetElement instantiates a pet row under the scroll content
 * and returns it for the caller to fill.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;
using GFramework;

public class UIPetTab : MonoBehaviour
{
	public Button mCloseBtn;
	public GameObject mScrollViewContent;
	public GameObject mUIPetElementPrefab;
	public Text mCurrentDiamond;
	public UIPetSummon mUIPetSummon;
	public UIPetExtraSlotPet mUIPetExtraSlotPet;
	
	public void Init()
	{
		// Listeners are cleared before adding so repeated Init calls leave one handler per button.
		mUIPetExtraSlotPet.mBuyExtraSlotBtn.onClick.RemoveAllListeners();
		mUIPetExtraSlotPet.mBuyExtraSlotBtn.onClick.AddListener(()=>
		{
			SingletonMono<PetManager>.instance.BuySlot();
		});
		mUIPetSummon.mRowBtn.onClick.RemoveAllListeners();
		mUIPetSummon.mRowBtn.onClick.AddListener(()=>
		{
			SingletonMono<PopupManager>.instance.mPopUpSummonPet.gameObject.SetActive(true);
		});
	}

	public UIPetElement AddPetElement()
	{
		UIPetElement ui = GameObject.Instantiate(mUIPetElementPrefab).GetComponent<UIPetElement>();
		ui.gameObject.transform.SetParent(mScrollViewContent.transform, false);
		// New rows land at the end, so the extra-slot entry is moved back to last place, keeping
		// it below every pet row while it shares the content parent.
		mUIPetExtraSlotPet.transform.SetAsLastSibling();
		return ui; 
	}
}
