/*
 * Drives in-app purchases through OpenIAB against the Google store: Start launches a coroutine
 * that waits for network access and then retries initialization every ten seconds until the
 * inventory has loaded. Billing support triggers an inventory query. A successful query copies
 * store titles and prices into the matching Packages entries, grants rewards for purchases still
 * owned, consumes them and sets IsItemLoaded. Purchases started through PurchaseItem come back
 * through the purchase-succeeded event, which grants and consumes the same way. mOnIniting keeps a
 * new init attempt from starting until the previous one has reported billing supported or not
 * supported.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using OnePF;
using TapOrcUtility;
using GFramework;

public class IAPManager : SingletonMono<IAPManager>
{
    /// <summary>
    /// Selects which grant ClaimRewards applies; only the gem type reads IAPReward.Quality, while
    /// each pack type adds a fixed bundle.
    /// </summary>
    public enum IAPRewardType
    {
        IAPRewardType_Gem,
        IAPRewardType_StarterPack1,
        IAPRewardType_PromoPack1,
        IAPRewardType_PromoPack2,
        IAPRewardType_PromoPack3,
    }

    [Serializable]
    public class IAPReward
    {
        public IAPRewardType Type;
        /// <summary>
        /// Gem amount for IAPRewardType_Gem; the pack types ignore it.
        /// </summary>
        public int Quality;
    }

    [Serializable]
    public class IAPPackageInfo
    {
        /// <summary>
        /// Serves as the store SKU, the key for FindPackage and the id matched against inventory
        /// SKUs and purchases.
        /// </summary>
        public string PackageID;
        public string PackageName;
        public IAPReward[] Rewards;
        public int NormalGem;
        public Sprite PackageIcon;

        /// <summary>
        /// Overwritten with the store's values by a successful inventory query.
        /// </summary>
        public string LocalPrice;
        public string LocalCurrency;

        /// <summary>
        /// Marks the save as a paying one before granting anything, then applies every entry in
        /// Rewards in order, so a package with several rewards grants each of them.
        /// </summary>
        public void ClaimRewards()
        {
            Singleton<SaveGameManager>.instance.SetSaveIsPayment();
            foreach( IAPReward r in Rewards )
            {
                switch( r.Type )
                {
                    case IAPRewardType.IAPRewardType_Gem:
                        // Gem rewards double while VeteranManager.IsVeteranDay is set, e.g.
                        // Quality 100 grants 200 gems on a veteran day and 100 otherwise.
                        SingletonMono<GoldManager>.instance.AddDiamond(Singleton<VeteranManager>.instance.IsVeteranDay ? r.Quality * 2 : r.Quality);
                        break;

					// Pack rewards grant fixed amounts of diamonds, gold and rain gold, plus
					// relics for the promo packs, regardless of Quality.
					case IAPRewardType.IAPRewardType_StarterPack1:
						SingletonMono<GoldManager>.instance.AddDiamond(120);
						SingletonMono<GoldManager>.instance.AddGold(new TapOrcNumber(9000000));
                        SingletonMono<GoldManager>.instance.AddRainGold(10);
                    break;

                    case IAPRewardType.IAPRewardType_PromoPack1:
						SingletonMono<GoldManager>.instance.AddDiamond(500);
						SingletonMono<GoldManager>.instance.AddGold(new TapOrcNumber(18000000));
                        SingletonMono<GoldManager>.instance.AddRainGold(100);
                        SingletonMono<GoldManager>.instance.AddRelic(25);
                        break;

                    case IAPRewardType.IAPRewardType_PromoPack2:
						SingletonMono<GoldManager>.instance.AddDiamond(3000);
						SingletonMono<GoldManager>.instance.AddGold(new TapOrcNumber(45000000));
                        SingletonMono<GoldManager>.instance.AddRainGold(400);
                        SingletonMono<GoldManager>.instance.AddRelic(100);
                        break;

                    case IAPRewardType.IAPRewardType_PromoPack3:
						SingletonMono<GoldManager>.instance.AddDiamond(5000);
						SingletonMono<GoldManager>.instance.AddGold(new TapOrcNumber(90000000));
                        SingletonMono<GoldManager>.instance.AddRainGold(750);
                        SingletonMono<GoldManager>.instance.AddRelic(200);
                        break;
                }
            }
        }
    }

    public IAPPackageInfo[] Packages;
    /// <summary>
    /// Passed to OpenIAB as the Google store key used to verify purchases.
    /// </summary>
    public string GoogleKeyStore;


    public static string sFreePackageID = "freepackage";
    public static string FreePackageID = "legacygrimm.grimm.free";

    /// <summary>
    /// Set when billing is reported supported; PurchaseItem does nothing until then.
    /// </summary>
    private bool IsInited = false;
    /// <summary>
    /// True from InitIAP until a billing-supported or billing-not-supported callback arrives; the
    /// retry loop waits on it so init attempts do not overlap.
    /// </summary>
    private bool mOnIniting;
    /// <summary>
    /// Set only after a successful inventory query; it ends the retry loop and releases PurchaseIAP
    /// price labels waiting on it.
    /// </summary>
    public bool IsItemLoaded { get; private set; }

    private Inventory mInventory;

    public IAPPackageInfo FindPackage(string packageID)
    {
        return Array.Find(Packages,x =>x.PackageID == packageID);
    }

    void Start() {
		IsItemLoaded = false;
		StartCoroutine(CRInitIAP());
    }

	IEnumerator CRInitIAP() {
		//Wait for start Internet
        yield return new WaitUntil( () => Application.internetReachability != NetworkReachability.NotReachable);
        // Each pass waits for any attempt in flight, starts a new one and sleeps ten seconds
        // before checking IsItemLoaded, so unsupported billing or a failed inventory query leads
        // to another init on a later pass.
        while (!IsItemLoaded) {
            yield return new WaitUntil( () => !mOnIniting);
            InitIAP();
            yield return new WaitForSeconds(10f);
		}
	}

    /// <summary>
    /// Inits the IAP.
    /// </summary>
    private void InitIAP()
    {
		mOnIniting = true;
		foreach( IAPPackageInfo pack in Packages )
        {
            // Maps each PackageID to the identical SKU on the Google store so OpenIAB accepts the
            // ids used throughout this class.
            OpenIAB.mapSku(pack.PackageID, OpenIAB_Android.STORE_GOOGLE, pack.PackageID);
        }

        Options options = new Options();
		options.checkInventoryTimeoutMs = 20 * 1000;
		options.discoveryTimeoutMs = 10 * 1000;
		// Inventory is not checked during init; OnBillingSupportedEvent queries it explicitly with
		// the package ids.
		options.checkInventory = false;
        options.availableStoreNames = new string[] { OpenIAB_Android.STORE_GOOGLE };
        options.prefferedStoreNames = new string[] { OpenIAB_Android.STORE_GOOGLE };
        options.verifyMode = OptionsVerifyMode.VERIFY_ONLY_KNOWN;
        options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
        options.storeKeys = new Dictionary<string, string> {{OpenIAB_Android.STORE_GOOGLE, GoogleKeyStore} };
        OpenIAB.init(options);
    }

    #region EventHandler
    /// <summary>
    /// Handlers are attached while enabled and removed in OnDisable, so OpenIAB callbacks are
    /// handled only while this component is enabled.
    /// </summary>
    private void OnEnable()
    {
        OpenIABEventManager.billingSupportedEvent += OnBillingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent += OnBillingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent += OnQueryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent += OnQueryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent += OnConsumeSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent += OnConsumeFailedEvent;
    }

    private void OnDisable()
    {
		OpenIABEventManager.billingSupportedEvent -= OnBillingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent -= OnBillingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent -= OnQueryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent -= OnQueryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent -= OnConsumeSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent -= OnConsumeFailedEvent;
    }

    /// <summary>
    /// Clears mOnIniting so the retry loop can continue, then queries inventory for every PackageID
    /// in Packages.
    /// </summary>
    private void OnBillingSupportedEvent()
    {
        IsInited = true;
		mOnIniting = false;
        Debug.Log( string.Format("IAPManager::OnBillingSupportedEvent") );

        List<string> ids = new List<string>();
        foreach ( IAPPackageInfo pack in Packages )
        {
            ids.Add(pack.PackageID);
        }
        OpenIAB.queryInventory(ids.ToArray());
    }

    /// <summary>
    /// Only releases the retry loop; IsInited is left unchanged, so purchases stay blocked.
    /// </summary>
    private void OnBillingNotSupportedEvent(string _message)
    {
		mOnIniting = false;
		Debug.LogError( string.Format("IAPManager::OnBillingNotSupportedEvent {0}", _message) );
    }

    /// <summary>
    /// Purchases still listed in the inventory were not consumed earlier, so their rewards are
    /// granted here and the products consumed, after which IsItemLoaded stops the retry loop.
    /// </summary>
    private void OnQueryInventorySucceededEvent(Inventory _inventory)
    {
        mInventory = _inventory;
        
        //Update IAP information
        foreach( var sku in mInventory.GetAllAvailableSkus() )
        {
            // Store title, price and currency code replace the serialized values so the UI shows
            // the store's localized data.
            IAPPackageInfo iapPackage = Array.Find(Packages,x =>x.PackageID == sku.Sku);
            iapPackage.PackageName = sku.Title;
            iapPackage.LocalPrice = sku.PriceValue;
            iapPackage.LocalCurrency = sku.CurrencyCode;
        }

        //Remove pending purchases
        foreach (var p in mInventory.GetAllPurchases())
        {
            // Purchases whose SKU matches no package are neither claimed nor consumed.
            IAPPackageInfo iap = Array.Find(Packages, x => x.PackageID == p.Sku);
            if(iap!=null)
            {
                iap.ClaimRewards();
                OpenIAB.consumeProduct( p ); //Consume
            }
        }
        IsItemLoaded = true;
    }

    private void OnQueryInventoryFailedEvent(string _message)
    {
        Debug.LogError( string.Format("IAPManager::OnQueryInventoryFailedEvent {0}", _message) );
    }

    private void OnPurchaseSucceededEvent(Purchase _purchase)
    {
        // Rewards are granted before consumption is requested; the consume callbacks grant
        // nothing.
        IAPPackageInfo iap = Array.Find(Packages, x => x.PackageID == _purchase.Sku);
        if(iap!=null)
        {
            iap.ClaimRewards();
            OpenIAB.consumeProduct(_purchase);
        }
    }

    private void OnPurchaseFailedEvent(int _error, string _message)
    {
        Debug.LogError( string.Format("IAPManager::OnPurchaseFailedEvent {0}", _message) );
    }

    private void OnConsumeSucceededEvent(Purchase _purchase)
    {
    }

    private void OnConsumeFailedEvent(string _message)
    {
        Debug.LogError(string.Format("IAPManager::OnConsumeFailedEvent {0}", _message));
    }
    #endregion

    /// <summary>
    /// The outcome arrives later through OnPurchaseSucceededEvent or OnPurchaseFailedEvent; an
    /// empty developer payload is sent.
    /// </summary>
    public void PurchaseItem( string packageID )
    {
        if(!IsInited)
        {
            return;
        }

        OpenIAB.purchaseProduct(packageID, string.Empty);
    }



}
