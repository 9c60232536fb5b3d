/*
 * Shares the given text through the first FacebookManager found, and does nothing when none
 * exists.
 */
using UnityEngine;

public static class FrenzyProductUtils
{
    public static void ShowInviteView(string text)
    {
        FacebookManager facebookManager = Object.FindObjectOfType<FacebookManager>();
        if (facebookManager != null)
        {
            facebookManager.Share(text);
        }
    }
}
