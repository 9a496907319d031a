// The shop's packages as the scene's Inspector sets them on IAPManager.
public static class ShopPackages
{
	/// <summary>
	/// The free package, the starter pack, the three combo packs and the six diamond packs of the
	/// diamond tab (amounts as in Config/ConfigDiamonds, ids 0..5).
	/// </summary>
	public static void Fill(IAPManager iap)
	{
		long[] diamonds = { 100, 300, 550, 1200, 2500, 6500 };
		var packages = new System.Collections.Generic.List<IAPManager.IAPPackageInfo>();
		packages.Add(Package(IAPManager.FreePackageID, "Free Package", 0));
		packages.Add(Package("shop.starterpack", "Starter Pack", 0, IAPManager.IAPRewardType.IAPRewardType_StarterPack1));
		packages.Add(Package("shop.combopack1", "Combo Pack 1", 0, IAPManager.IAPRewardType.IAPRewardType_PromoPack1));
		packages.Add(Package("shop.combopack2", "Combo Pack 2", 0, IAPManager.IAPRewardType.IAPRewardType_PromoPack2));
		packages.Add(Package("shop.combopack3", "Combo Pack 3", 0, IAPManager.IAPRewardType.IAPRewardType_PromoPack3));
		for (int i = 0; i < diamonds.Length; i++)
		{
			packages.Add(Package("shop.diamonds" + (i + 1), diamonds[i] + " Diamonds", (int)diamonds[i], IAPManager.IAPRewardType.IAPRewardType_Gem));
		}
		iap.Packages = packages.ToArray();
	}

	/// <summary>
	/// A package with one reward of the given type, or none; a gem reward carries the gems.
	/// </summary>
	static IAPManager.IAPPackageInfo Package(string id, string name, int gems, params IAPManager.IAPRewardType[] rewards)
	{
		var package = new IAPManager.IAPPackageInfo();
		package.PackageID = id;
		package.PackageName = name;
		package.NormalGem = gems;
		package.Rewards = System.Array.ConvertAll(rewards, t => new IAPManager.IAPReward { Type = t, Quality = t == IAPManager.IAPRewardType.IAPRewardType_Gem ? gems : 0 });
		return package;
	}
}
