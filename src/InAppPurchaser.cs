/*
 * Each buy method hands Buy a store product id, its thank-you text and a grant action. Buy asks
 * AppStore.Purchase, and it runs the grant only when the answer reports paid. The grant updates
 * Configuration and calls AnalysticHelper, and then the thank-you popup opens. Any unpaid answer
 * shows an error popup and grants nothing.
 */
using System;
using UnityEngine;

/// <summary>
/// Buys through the app store; the goods and a thank-you come only with a paid answer.
/// </summary>
public class InAppPurchaser : MonoBehaviour
{
    public void Buy50Lives()
    {
        Buy("lives_50", MessageText.Purchased50Lives, () =>
        {
            Configuration.instance.AddLives(50);
            AnalysticHelper.Buy50Lifes();
        });
    }

    public void Buy24hInfinite()
    {
        Buy("infinite_24h", MessageText.Purchased24hInfinite, () =>
        {
            Configuration.instance.Add24hInfinite();
            AnalysticHelper.Buy24hInfinity();
        });
    }

    public void BuyAdsRemoving()
    {
        Buy("remove_ads", MessageText.PurchasedAdsRemoving, () =>
        {
            Configuration.instance.AddNoAds();
            AnalysticHelper.Buy24hRemoveAds();
        });
    }

    void Buy(string product, string thanks, Action grant)
    {
        AppStore.Purchase(product, paid =>
        {
            if (paid)
            {
                grant();
                Helper.OpenMessagePopup(MessageText.ThankYou, thanks);
            }
            else
            {
                Helper.OpenMessagePopup(MessageText.Error, "The purchase was not completed.");
            }
        });
    }
}
