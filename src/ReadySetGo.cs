/*
 * Runs a ready-set-go intro chosen at random from this object's children and advanced one step per
 * ActivateState call. Awake collects and hides each child holder; a holder's own children are the
 * images shown in order. Steps 0 to 2 animate the first three images, and step 0 also picks the
 * holder. Step 3 fades them all out, and the call that completes it returns true and clears
 * GameManager.isFirstRound. In frenzy mode the steps still count up but nothing is shown.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using QUADETRA.QUADETRAUtils;

public class ReadySetGo : MonoBehaviour {
	
	private List<GameObject> startStringHoldersList;
	private List<GameObject> currentStartStringHolderStringList;
	private GameObject currentStartStringHolder;
	private GameObject currentTextTarget;
	private int currentStartStringCounter;
	private int counter;
	private bool canChangeState;
	
	void Awake(){
		startStringHoldersList = new List<GameObject>();
		currentStartStringHolderStringList = new List<GameObject>();
		
		foreach(Transform sth in transform){
			startStringHoldersList.Add(sth.gameObject);
			sth.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Returns false on steps 0 to 2. Example: with the counter at 3, the call fades the intro out,
	/// raises the counter to 4, wraps it to 0 and returns true.
	/// </summary>
	public bool ActivateState(){
		if(currentStartStringCounter == 0){
			canChangeState = true;
		}
		
		if(canChangeState){
			if(!SingletonGO<GameManager>.Instance.isFrenzy){
				switch(currentStartStringCounter){
				case 0:
					ChooseStartSequence();
					AnimateStartString();
					break;
				case 1:
					AnimateStartString();
					break;
				case 2:
					AnimateStartString();
					break;
				case 3:
					DisableStartSequence();
					break;
				}
			}
			
			currentStartStringCounter++;
			if(currentStartStringCounter == 4){
				currentStartStringCounter = 0;
				SingletonGO<GameManager>.Instance.isFirstRound = false;
				return true;
			}else{
				return false;
			}
		}else{
			return false;
		}
	}
	
	private void CanChangeState(){
		canChangeState = true;
	}
	
	private void AnimateStartString(){
		if(currentStartStringHolder != null && currentStartStringHolderStringList != null){
			// The image index equals the step, so each holder needs at least three child images.
			currentTextTarget = currentStartStringHolderStringList[currentStartStringCounter];
			
			currentTextTarget.SetActive(true);
			
			Vector3 originalPosition = currentTextTarget.transform.localPosition;
			// The image starts at y = -500 and, after a 0.3 s delay, slides back to its original
			// place, while its scale and alpha grow over the first 0.3 s.
			currentTextTarget.transform.localPosition = new Vector3(currentTextTarget.transform.localPosition.x, -500, currentTextTarget.transform.localPosition.z);
			currentTextTarget.transform.DOLocalMove(originalPosition, 0.3f).SetDelay(0.3f);
			
			// Only the x scale is kept; DOScale with a single float restores the same value on
			// every axis.
			float originalScale = currentTextTarget.transform.localScale.x;
			currentTextTarget.transform.localScale = Vector3.zero;
			currentTextTarget.transform.DOScale(originalScale, 0.3f);
			
			currentTextTarget.GetComponent<Image>().color = new Color(1,1,1,0);
			currentTextTarget.GetComponent<Image>().DOColor(new Color(1,1,1,1), 0.3f);
		}
	}	
	
	private void ChooseStartSequence(){
		if(currentStartStringHolder != null){
			// Fades out and clears the previous holder's images, so the list holds only the new
			// holder's children.
			DisableStartSequence();
		}
		
		// The integer Random.Range excludes its upper bound, so indices run from 0 to Count - 1.
		int random = Random.Range(0, startStringHoldersList.Count);
		currentStartStringHolder = startStringHoldersList[random];
		currentStartStringHolder.SetActive(true);
		
		currentStartStringCounter = 0;
		
		foreach(Transform child in currentStartStringHolder.transform){
			child.gameObject.SetActive(false);
			currentStartStringHolderStringList.Add(child.gameObject);
		}
	}
	
	private void DisableStartSequence(){
		if(currentStartStringHolderStringList != null){
			foreach(GameObject stringObject in currentStartStringHolderStringList){
				// Each image fades over 0.5 s and deactivates itself when done; the list is
				// cleared at once, but each callback keeps its own reference to its image.
				stringObject.GetComponent<Image>().DOColor(new Color(1,1,1,0), 0.5f).OnComplete(()=>{
					stringObject.SetActive(false);
				});
			}
			
			currentStartStringHolderStringList.Clear();
		}
		
		if(currentStartStringHolder != null){
			// Invoke finds DisableStringHolder by name and runs it after 0.31 s; it deactivates
			// the holder and drops the reference.
			Invoke("DisableStringHolder", 0.31f);
		}
	}
	
	private void DisableStringHolder(){
		if(currentStartStringHolder != null){
			currentStartStringHolder.SetActive(false);
			currentStartStringHolder = null;
		}
	}
	
	/// <summary>
	/// Hides any intro still showing and restarts at step 0.
	/// </summary>
	public void InitReadySetGo(){
		DisableStartSequence();
		currentStartStringCounter = 0;
	}
}
