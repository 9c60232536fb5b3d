using UnityEngine;

/// <summary>
/// The game's saved values, kept in PlayerPrefs; bools are stored as 0 and 1.
/// </summary>
public static class SavedParameters
{
    public static void PrefsInit()
    {
        // FirstSession stays true until the first game ends (GameManager.ResetGame clears it), so
        // it is only set when the key does not exist yet.
        if (!PlayerPrefs.HasKey("FirstSession"))
        {
            SetBool(true, "FirstSession");
        }
    }

    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key);
    }

    public static bool GetBool(string key)
    {
        return PlayerPrefs.GetInt(key) == 1;
    }

    public static void SetInt(int value, string key)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static void SetBool(bool value, string key)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static void FlushParameters()
    {
        QUADETRA.QUADETRAExtendedPlayerPrefs.ExtendedPlayerPrefs.Flush();
    }
}
