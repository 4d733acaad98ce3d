/*
 * Accepts in-app purchase callbacks: IsValidPurchase passes a purchase only when its SKU exactly
 * matches an entry in validSkus, and ProcessCompletedInAppPurchase finishes the purchase, then
 * posts a success message to Publicidad.OutputMessage.
 */
using UnityEngine;
using GoogleMobileAds.Api;

// Sample InApp Billing processor that verifies whether or not
// the AdMob SDK receives purchase events.
public class GoogleMobileAdsDemoHandler : IDefaultInAppPurchaseProcessor
{
    private readonly string[] validSkus = { "android.test.purchased" };

    public GoogleMobileAdsDemoHandler() { }

    public void ProcessCompletedInAppPurchase(IInAppPurchaseResult result)
    {
        result.FinishPurchase();
        Publicidad.OutputMessage = "Purchase Succeeded! Credit user here.";
    }

    public bool IsValidPurchase(string sku)
    {
        // The match is a case-sensitive linear scan, so any other SKU, including null, returns
        // false.
        foreach (string validSku in this.validSkus) {
            if (sku == validSku) {
                return true;
            }
        }

        return false;
    }

    public string AndroidPublicKey {
        get { return null; }
    }
}
