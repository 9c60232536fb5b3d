/*
 * Drives the pause overlay: a dim background fades in, the digits three, two and one count down,
 * and on completion the game clock returns to normal speed and everything is hidden again.
 * ActivateTapToContinue instead shows a fully opaque background with a tap prompt. The
 * isTapToContinueActive flag lets the next ActivatePause remove that prompt before the countdown
 * starts. DisablePause, which also runs on Awake, resets every element to hidden and transparent.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Pause : MonoBehaviour {
	public GameObject pauseHolder;
	public RawImage background;
	public Text one;
	public Text two;
	public Text three;
	public Text tapToContinue;
	public Button tapToContinue_clickArea;
	Sequence pauseSeq;
	bool isTapToContinueActive;
	
	void Awake(){
		DisablePause ();
	}
	
	public void DisablePause(){
		background.enabled = false;
		one.enabled = false;
		two.enabled = false;
		three.enabled = false;
		tapToContinue.enabled = false;
		tapToContinue_clickArea.enabled = false;
		isTapToContinueActive = false;
		
		background.color = new Color(background.color.r, background.color.g, background.color.b, 0f);
		one.color = new Color (1, 1, 1, 0);
		two.color = new Color (1, 1, 1, 0);
		three.color = new Color (1, 1, 1, 0);
		// The prompt is left opaque while it is hidden, so only its enabled flag decides whether
		// it shows.
		tapToContinue.color = new Color(1,1,1,1f);
		
		pauseHolder.SetActive (false);
	}
	
	public void ActivatePause(){
		if (isTapToContinueActive) {
				tapToContinue.enabled = false;
				tapToContinue_clickArea.enabled = false;
				isTapToContinueActive = false;
		}
		
		// A second call during a running countdown resets the alphas and replays the existing
		// sequence from the start instead of building another one.
		if (pauseSeq != null && pauseSeq.IsPlaying ()) {
			
			background.color = new Color(background.color.r, background.color.g, background.color.b, 0f);
			one.color = new Color (1, 1, 1, 0);
			two.color = new Color (1, 1, 1, 0);
			three.color = new Color (1, 1, 1, 0);
			
			background.enabled = true; 
			one.enabled = true;
			two.enabled = true;
			three.enabled = true;
			
			pauseSeq.Restart ();
			
		} else {
			if(!pauseHolder.activeSelf){
				pauseHolder.SetActive (true);
			}
			
			background.color = new Color(background.color.r, background.color.g, background.color.b, 0f);
			one.color = new Color (1, 1, 1, 0);
			two.color = new Color (1, 1, 1, 0);
			three.color = new Color (1, 1, 1, 0);
			
			background.enabled = true; 
			one.enabled = true;
			two.enabled = true;
			three.enabled = true;
			
			// Total length in sequence time is 0.25 + 3 × 0.5 = 1.75 s.
			pauseSeq = DOTween.Sequence ();
			// A timeScale of 10000 on this sequence alone makes it play in real time while the game
			// is paused at a Time.timeScale of 0.0001.
			pauseSeq.timeScale = 10000;
			pauseSeq.Append (background.DOFade (0.8f, 0.25f));
			// Each digit fades in over 0.5 s and is hidden the moment it is fully visible, so the
			// next digit appears on its own.
			pauseSeq.Append (three.DOFade (1, 0.5f).OnComplete (() => {
				three.enabled = false; 
			}));
			pauseSeq.Append (two.DOFade (1, 0.5f).OnComplete (() => {
				two.enabled = false;
			}));
			pauseSeq.Append (one.DOFade (1, 0.5f).OnComplete (() => {
				one.enabled = false;
			}));
			
			
			// This is the only place the game resumes; it runs after the last digit, and
			// DisablePause then also deactivates the holder.
			pauseSeq.OnComplete (() => {
				Time.timeScale = 1.0F;
				DisablePause ();
			});
		}		
	}
	
	/// <summary>
	/// The countdown digits are not touched here; ActivatePause later clears the prompt because
	/// isTapToContinueActive is set.
	/// </summary>
	public void ActivateTapToContinue(){
		if(!pauseHolder.activeSelf){
			pauseHolder.SetActive (true);
		}
		
		background.color = new Color(background.color.r, background.color.g, background.color.b, 1f);
		background.enabled = true;
		
		isTapToContinueActive = true;
		tapToContinue.enabled = true;
		tapToContinue_clickArea.enabled = true;
	}
}
