/*
 * On a click, raises OnRemoveAdsButtonClicked, then starts the RemoveAds purchase through IAP and
 * passes its success flag to OnRemoveAdsPurchased; either event is skipped when nobody listens.
 */
using System;
using QUADETRA.POAIAP;

public class RemoveAdsButtonScript : BaseInternetButtonScript
{
    public static event Action OnRemoveAdsButtonClicked;
    public static event Action<bool> OnRemoveAdsPurchased;

    protected override void ButtonClickAction()
    {
        if (OnRemoveAdsButtonClicked != null)
        {
            OnRemoveAdsButtonClicked();
        }
        IAP.Purchase(IAPProductEnum.RemoveAds, (bool success) =>
        {
            if (OnRemoveAdsPurchased != null)
            {
                OnRemoveAdsPurchased(success);
            }
        });
    }
}
