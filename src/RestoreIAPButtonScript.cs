using System;

public class RestoreIAPButtonScript : BaseInternetButtonScript
{
    public static event Action<string> OnProductRestored;

    protected override void ButtonClickAction()
    {
        // The store calls back once for each product the player owns.
        QUADETRA.POAIAP.IAP.RestoreIAP((string productId) =>
        {
            if (OnProductRestored != null)
            {
                OnProductRestored(productId);
            }
        });
    }
}
