// Stand-in for the maker's ads plugin (a component on the object tagged AdsManager): prints what it is asked and plays a rewarded video at once.
using System;
using UnityEngine;
using QUADETRA.QUADETRACockpit;

public class AdsManager : MonoBehaviour {
	public static event Action<bool> RewardedVideoStartedEvent;
	public static event Action<bool> RewardedVideoFinishedEvent;

	public void ShowInterstitial(POPs placement) {
		Debug.Log("[AdsManager] ShowInterstitial: " + placement);
	}

	public void ShowBanner() {
		Debug.Log("[AdsManager] ShowBanner");
	}

	public bool IsRewardedVideoAvailable() {
		return true;
	}

	/// <summary>
	/// The video starts and finishes at once.
	/// </summary>
	public void ShowRewardedVideo() {
		Debug.Log("[AdsManager] ShowRewardedVideo");
		if (RewardedVideoStartedEvent != null) {
			RewardedVideoStartedEvent(true);
		}
		if (RewardedVideoFinishedEvent != null) {
			RewardedVideoFinishedEvent(true);
		}
	}
}
