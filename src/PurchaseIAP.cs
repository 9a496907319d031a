/*
 * Button component that forwards its itemID to IAPManager.PurchaseItem and, once IAPManager has
 * loaded the store inventory, writes that package's local price followed by its currency code into
 * PriceText.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using GFramework;

public class PurchaseIAP : MonoBehaviour {

    public string itemID;
    public Text PriceText;

    public void PurchaseItem()
    {
        SingletonMono<IAPManager>.instance.PurchaseItem(itemID);
    }

    IEnumerator Start()
    {
        yield return new WaitUntil( () => SingletonMono<IAPManager>.instance.IsItemLoaded );
        if( PriceText != null )
        {
            IAPManager.IAPPackageInfo package = SingletonMono<IAPManager>.instance.FindPackage(itemID);
            if(package!= null)
            {
                PriceText.text = package.LocalPrice + package.LocalCurrency;
            }
        }
    }

}
