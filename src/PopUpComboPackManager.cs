/*
 * Fills the combo-pack popup's reward labels on Start, then picks which packs are offered from the
 * saved payment flag. Each pack's gold label adds a rain-gold amount from GoldManager to a fixed
 * amount. The first-purchase labels take their amounts from the PopUpFirstPurchasePack held by
 * PopupManager. ProcessComboPack runs at the end of Start, and GotoShop hides the popup before
 * switching the canvas tab.
 */
using UnityEngine;
using UnityEngine.UI;
using TapOrcUtility;
using GFramework;

[System.Serializable]
public class ComboPack
{
	/// <summary>
	/// ValueFixGold times ValuePerFixGold is the fixed gold part, computed as a long. For example,
	/// 1000 times 3 adds 3000 to the rain-gold part that ValuePerGold yields.
	/// </summary>
	public long ValueFixGold;
	public int ValuePerFixGold;
	public int ValuePerGold;
	public int ValueDiamond;
	public int ValueRelic;
	public Text TxtValueGold;
	public Text TxtValueDiamond;
	public Text TxtValueRelic;

}

public class PopUpComboPackManager : PopupBase {

	public ComboPack[] comboPack;
	public GameObject[] ListItemComboPack;
	public GameObject ItemFirstPurchase;
	public Text txtGoldsFirstPurchase;
	public Text txtDiamondsFirstPurchase;

	void Start()
	{
		// Exactly four packs are filled, so comboPack and its Text references need at least four
		// entries.
		for (int i =0; i< 4; i++)
		{
			comboPack[i].TxtValueGold.text = "+"+(SingletonMono<GoldManager>.instance.GetRainGold(comboPack[i].ValuePerGold)+(TapOrcNumber)(comboPack[i].ValueFixGold*comboPack[i].ValuePerFixGold));
			comboPack[i].TxtValueDiamond.text = "+" + comboPack[i].ValueDiamond.ToString();
			comboPack[i].TxtValueRelic.text = "+" + comboPack[i].ValueRelic.ToString();
		}

		// Shows the larger of the rain-gold amount and the fixed amount; only the fixed branch
		// gets a '+' prefix.
		if (SingletonMono<GoldManager>.instance.GetRainGold(SingletonMono<PopupManager>.instance.popUpFirstPurchasePack.GoldsFirstPurchase) > (TapOrcNumber)SingletonMono<PopupManager>.instance.popUpFirstPurchasePack.GoldsFixFirstPurchase)
		{
			txtGoldsFirstPurchase.text = SingletonMono<GoldManager>.instance.GetRainGold(SingletonMono<PopupManager>.instance.popUpFirstPurchasePack.GoldsFirstPurchase).ToString();
		}
		else 
		{
			txtGoldsFirstPurchase.text = "+" + new TapOrcNumber((long)SingletonMono<PopupManager>.instance.popUpFirstPurchasePack.GoldsFixFirstPurchase).ToString();
		}

		txtDiamondsFirstPurchase.text = "+" + SingletonMono<PopupManager>.instance.popUpFirstPurchasePack.DiamondsFirstPurchase;

		ProcessComboPack();
	}

	public void SetActivePopUp(bool isShow)
	{
		gameObject.SetActive(isShow);
	}

    public void ButtonClose()
    {
        SetActivePopUp(false);
    }

	public void ProcessComboPack()
	{
		// With a payment saved, packs 1 to 3 are shown. Without one, pack 0 and the first-purchase
		// item are shown instead.
		if (Singleton<SaveGameManager>.instance.LoadIsPayment())
		{
			ListItemComboPack[0].gameObject.SetActive(false);
			ItemFirstPurchase.gameObject.SetActive(false);
			ListItemComboPack[1].gameObject.SetActive(true);
			ListItemComboPack[2].gameObject.SetActive(true);
			ListItemComboPack[3].gameObject.SetActive(true);
		}
		else 
		{
			ListItemComboPack[0].gameObject.SetActive(true);
			ItemFirstPurchase.gameObject.SetActive(true);
			ListItemComboPack[1].gameObject.SetActive(false);
			ListItemComboPack[2].gameObject.SetActive(false);
			ListItemComboPack[3].gameObject.SetActive(false);
		}
	}

	public void GotoShop()
	{
		SetActivePopUp(false);
		SingletonMono<CanvasManager>.instance.OnTabBtn(3);
	}
}
