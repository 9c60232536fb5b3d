// Replacement for the SecurePlayerPrefs script: the values are kept in PlayerPrefs under their own keys, without encryption.
using UnityEngine;

public static class SecurePlayerPrefs {
	public static int GetInt(string key, int defaultValue, string secureKey) {
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value, string secureKey) {
		PlayerPrefs.SetInt(key, value);
	}
}
