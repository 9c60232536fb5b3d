// Stand-in for the Flurry analytics plugin: events are printed.
using UnityEngine;

public class FlurryAnalytics {
	private static FlurryAnalytics instance;

	public static FlurryAnalytics Instance() {
		if (instance == null) {
			instance = new FlurryAnalytics();
		}
		return instance;
	}

	public void LogEvent(string eventName) {
		Debug.Log("[Flurry] LogEvent: " + eventName);
	}
}
