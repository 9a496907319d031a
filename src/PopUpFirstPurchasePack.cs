/*
 * Shows the first-purchase pack's gold and diamond rewards on Start. Closing it also switches the
 * canvas to tab 3.
 */
using UnityEngine;
using UnityEngine.UI;
using TapOrcUtility;
using GFramework;

public class PopUpFirstPurchasePack : PopupBase {

	/// <summary>
	/// GoldsFixFirstPurchase is a fixed amount and GoldsFirstPurchase is the input to GetRainGold;
	/// PopUpComboPackManager reads all three amounts too.
	/// </summary>
	public int GoldsFixFirstPurchase;
	public int GoldsFirstPurchase;
	public int DiamondsFirstPurchase;
	public Text textGolds;
	public Text textDiamonds;

	void Start()
	{
		// The label shows whichever of the two gold amounts is larger.
		if (SingletonMono<GoldManager>.instance.GetRainGold(GoldsFirstPurchase) > (TapOrcNumber)GoldsFixFirstPurchase)
		{
			textGolds.text = "+"+SingletonMono<GoldManager>.instance.GetRainGold(GoldsFirstPurchase).ToString();
		}
		else 
		{
			textGolds.text = "+" + new TapOrcNumber((long)GoldsFixFirstPurchase).ToString();
		}

		textDiamonds.text = "+" + DiamondsFirstPurchase.ToString();
	}

	public void SetActivePopUp(bool isShow)
	{
		gameObject.SetActive(isShow);
	}

    public void ClickButtonClose()
    {
        SetActivePopUp(false);
        SingletonMono<CanvasManager>.instance.OnTabBtn(3);
    }

}
