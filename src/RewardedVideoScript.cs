/*
 * Shows a rewarded-video button only when the ads manager reports a video available, starts the
 * video on click, and relays the finish result through its own static event. While enabled it
 * listens to the ads manager's start and finish events. It mutes audio during playback and
 * restores it afterward from the sound setting. Analytics events are tagged with the location
 * passed to the last click.
 */
using UnityEngine;

using System;
using QUADETRA.QUADETRAUtils;

public class RewardedVideoScript : MonoBehaviour
{
    private const string secureKey = "YOUR_SECURE_PREFS_KEY";

    public GameObject videoButton;
    AdsManager adsManager;
    string location = "default";

    public static event Action<bool> RewardedVideoFinishedEvent;

    void OnEnable()
    {
        // Requires an object tagged AdsManager with that component in the scene whenever this is
        // enabled.
        adsManager = GameObject.FindGameObjectWithTag("AdsManager").GetComponent<AdsManager>();
        AdsManager.RewardedVideoFinishedEvent += VideoFinished;
        AdsManager.RewardedVideoStartedEvent += VideoStarted;
        ShowVideoButton();
    }

    void OnDisable()
    {
        // Mirrors the subscriptions in OnEnable so a disabled instance stops receiving the static
        // events and is no longer referenced by them.
        AdsManager.RewardedVideoFinishedEvent -= VideoFinished;
        AdsManager.RewardedVideoStartedEvent -= VideoStarted;
    }

    public void ShowVideoButton()
    {
        if (adsManager.IsRewardedVideoAvailable())
            videoButton.SetActive(true);
        else
            videoButton.SetActive(false);
    }

    public void HideVideoButton()
    {
        videoButton.SetActive(false);
    }

    public void ButtonClicked(string newLocation)
    {
        // The location persists until the next click, so VideoFinished reports under the same
        // name.
        location = newLocation;
        FlurryAnalytics.Instance().LogEvent("Rewarded Video for " + location + " clicked");
        adsManager.ShowRewardedVideo();
    }

    void VideoFinished(bool finished)
    {
        if (finished)
            FlurryAnalytics.Instance().LogEvent("Rewarded Video for " + location + " completed");

        // Volume is restored from the sound setting whether or not the video finished, undoing the
        // mute in VideoStarted.
        AudioListener.volume = SingletonGO<SoundManager>.Instance.isOn ? 1f : 0f;

        if (RewardedVideoFinishedEvent != null)
            RewardedVideoFinishedEvent(finished);
    }

    void VideoStarted(bool started)
    {
        // A failed start leaves audio unchanged but still hides the button.
        if (started)
            AudioListener.volume = 0f;

        HideVideoButton();
    }
}
