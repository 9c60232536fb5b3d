/*
 * Shows the touch-controls tutorial overlay and starts the game when it is dismissed.
 * ActivateTutorial enables the images and fades them in over 0.5 s. canCloseTutorial becomes true
 * only when the last fade ends, so CloseTutorial ignores taps before then and ignores repeated
 * taps once closing has begun. Closing fades everything out, hides the overlay and calls
 * GameManager.DoGame. CheckFinishTutorial keeps a saved count of how often the tutorial has run
 * and sets the saved Tutorial flag once that count reaches four.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using QUADETRA.QUADETRAUtils;

public class Tutorial : MonoBehaviour {
	public GameObject tutorialHolder;
	public Image holdRight;
	public Image holdLeft;
	public Image left;
	public Image right;
	public Image fingerRight;
	public Image fingerLeft;
	public Image border;
	public Image arrowLeft;
	public Image arrowRight;
	
	public bool canCloseTutorial;
	
	void Awake(){
		DisableTutorial ();
	}
	
	void DisableTutorial(){
		canCloseTutorial = false;
		holdRight.enabled = false;
		left.enabled = false;
		right.enabled = false;
		fingerRight.enabled = false;
		fingerLeft.enabled = false;
		border.enabled = false;
		arrowLeft.enabled = false;
		arrowRight.enabled = false;
		
		tutorialHolder.gameObject.SetActive (false);
	}
	
	public void ActivateTutorial(){
		tutorialHolder.gameObject.SetActive (true);
		
		holdRight.enabled = true;
		left.enabled = true;
		right.enabled = true;
		fingerRight.enabled = true;
		fingerLeft.enabled = true;
		border.enabled = true;
		arrowLeft.enabled = true;
		arrowRight.enabled = true;
		
		fingerLeft.DOFade (1f, 0.5f);
		fingerRight.DOFade (1, 0.5f);
		holdRight.DOFade (1, 0.5f);
		holdLeft.DOFade (1, 0.5f);
		left.DOFade (1, 0.5f);
		right.DOFade (1, 0.5f);
		border.DOFade (1, 0.5f);
		arrowLeft.DOFade (1, 0.5f);
		// All the fades last 0.5 s, so waiting for this last one means every element has finished
		// fading in.
		arrowRight.DOFade (1, 0.5f).OnComplete (() => {
			canCloseTutorial = true;
		});
	}
	
	public void CloseTutorial(){
		if (!canCloseTutorial) {
			return;
		} 
		
		// Cleared before the fades start, so a second tap during the fade-out returns early and
		// DoGame runs only once per close.
		canCloseTutorial = false;
		
		fingerLeft.DOFade (0f, 0.5f);
		fingerRight.DOFade (0, 0.5f);
		holdRight.DOFade (0, 0.5f);
		holdLeft.DOFade (0, 0.5f);
		left.DOFade (0, 0.5f);
		right.DOFade (0, 0.5f);
		border.DOFade (0, 0.5f);
		arrowLeft.DOFade (0, 0.5f);
		arrowRight.DOFade (0, 0.5f).OnComplete (() => {
			DisableTutorial();
			SingletonGO<GameManager>.Instance.DoGame();
		});
	}
	
	/// <summary>
	/// From a stored count of 0, the first four calls raise it to 4 and save it, the fifth sets
	/// Tutorial to true, and every later call returns at once.
	/// </summary>
	public void CheckFinishTutorial(){
	
		if(SavedParameters.GetBool("Tutorial")){
			return;
		}
		
		if(SavedParameters.GetInt("TutorialShownCounter") < 4){
			SavedParameters.SetInt(SavedParameters.GetInt("TutorialShownCounter") + 1, "TutorialShownCounter");
			SavedParameters.FlushParameters();
		}
		else if(SavedParameters.GetInt("TutorialShownCounter") == 4){
			SavedParameters.SetBool(true, "Tutorial");
			SavedParameters.FlushParameters();	
		}
	}
	
}
