// The shop as the scene's Inspector sets it: IAPManager's packages, the values the pack popups show, and the buy buttons.
using GFramework;
using UnityEngine;
using UnityEngine.UI;

public static class ShopPackages
{
	/// <summary>Diamonds of the diamond tab's packs, as in Config/ConfigDiamonds (ids 0..5).</summary>
	static readonly int[] Diamonds = { 100, 300, 550, 1200, 2500, 6500 };

	public const string StarterPackID = "shop.starterpack";
	public static readonly string[] ComboPackIDs = { "shop.combopack1", "shop.combopack2", "shop.combopack3" };

	public static string DiamondPackID(int i)
	{
		return "shop.diamonds" + (i + 1);
	}

	/// <summary>The free package, the starter pack, the three combo packs and the six diamond packs.</summary>
	public static void Fill(IAPManager iap)
	{
		iap.Packages = new IAPManager.IAPPackageInfo[5 + Diamonds.Length];
		iap.Packages[0] = Package(IAPManager.FreePackageID, "Free Package", 0);
		iap.Packages[1] = Package(StarterPackID, "Starter Pack", 0, IAPManager.IAPRewardType.IAPRewardType_StarterPack1);
		iap.Packages[2] = Package(ComboPackIDs[0], "Combo Pack 1", 0, IAPManager.IAPRewardType.IAPRewardType_PromoPack1);
		iap.Packages[3] = Package(ComboPackIDs[1], "Combo Pack 2", 0, IAPManager.IAPRewardType.IAPRewardType_PromoPack2);
		iap.Packages[4] = Package(ComboPackIDs[2], "Combo Pack 3", 0, IAPManager.IAPRewardType.IAPRewardType_PromoPack3);
		for (int i = 0; i < Diamonds.Length; i++)
		{
			iap.Packages[5 + i] = Package(DiamondPackID(i), Diamonds[i] + " Diamonds", Diamonds[i], IAPManager.IAPRewardType.IAPRewardType_Gem);
		}
	}

	/// <summary>
	/// Called once the scene's objects and their fields are made: sets what the starter and combo
	/// pack popups show (the amounts IAPPackageInfo.ClaimRewards grants) and puts a buy button with
	/// its price text on each pack.
	/// </summary>
	public static void Wire()
	{
		PopupManager popups = SingletonMono<PopupManager>.instance;
		PopUpFirstPurchasePack first = popups.popUpFirstPurchasePack;
		first.DiamondsFirstPurchase = 120;
		first.GoldsFixFirstPurchase = 9000000;
		first.GoldsFirstPurchase = 10;
		BuyButton("BuyStarterPack", StarterPackID, first.transform);

		// Item 0 is the starter pack, shown until the first payment; items 1..3 the combo packs after it.
		PopUpComboPackManager combo = popups.mPopUpComboPackManager;
		SetCombo(combo.comboPack[0], 120, 9000000, 10, 0);
		SetCombo(combo.comboPack[1], 500, 18000000, 100, 25);
		SetCombo(combo.comboPack[2], 3000, 45000000, 400, 100);
		SetCombo(combo.comboPack[3], 5000, 90000000, 750, 200);
		BuyButton("BuyStarterPack", StarterPackID, combo.ListItemComboPack[0].transform);
		BuyButton("BuyStarterPack", StarterPackID, combo.ItemFirstPurchase.transform);
		for (int i = 0; i < ComboPackIDs.Length; i++)
		{
			BuyButton("BuyComboPack" + (i + 1), ComboPackIDs[i], combo.ListItemComboPack[i + 1].transform);
		}

		UIDiamondTab tab = SingletonMono<CanvasManager>.instance.mUIDiamondTab;
		for (int i = 0; i < Diamonds.Length; i++)
		{
			BuyButton("BuyDiamonds" + (i + 1), DiamondPackID(i), tab.transform);
		}
	}

	/// <summary>A package with one reward of the given type, or none; a gem reward carries the gems.</summary>
	static IAPManager.IAPPackageInfo Package(string id, string name, int gems, params IAPManager.IAPRewardType[] rewards)
	{
		IAPManager.IAPPackageInfo package = new IAPManager.IAPPackageInfo();
		package.PackageID = id;
		package.PackageName = name;
		package.NormalGem = gems;
		package.Rewards = System.Array.ConvertAll(rewards, t => new IAPManager.IAPReward { Type = t, Quality = gems });
		return package;
	}

	static void SetCombo(ComboPack pack, int diamonds, long fixGold, int rainGold, int relics)
	{
		pack.ValueDiamond = diamonds;
		pack.ValueFixGold = fixGold;
		pack.ValuePerFixGold = 1;
		pack.ValuePerGold = rainGold;
		pack.ValueRelic = relics;
	}

	/// <summary>A button that buys the package, with its price text, as the scene wires PurchaseIAP.</summary>
	static void BuyButton(string name, string packageID, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		PurchaseIAP purchase = go.AddComponent<PurchaseIAP>();
		purchase.itemID = packageID;
		GameObject price = new GameObject("Price");
		price.transform.SetParent(go.transform, false);
		purchase.PriceText = price.AddComponent<Text>();
		go.AddComponent<Button>().onClick.AddListener(purchase.PurchaseItem);
	}
}
