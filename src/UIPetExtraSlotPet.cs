/*
 * Widgets of the extra pet slot entry, whose buy button UIPetTab.Init binds to PetManager.BuySlot.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;

public class UIPetExtraSlotPet : MonoBehaviour
{
	public Text mCurrentNumSlotTxt;
	public Text mSlotPriceTxt;
	public Button mBuyExtraSlotBtn;
	public Text mMaxSlotTxt;
	public GameObject mDiamondIcon;
}
