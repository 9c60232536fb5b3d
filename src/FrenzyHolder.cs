/*
 * Shows one group of child objects, one element at a time, as the player registers hits. Each
 * direct child of this object is a group, and its name carries the group's type and its minimum
 * hit count as the second and third underscore-separated parts. An Init method picks a group,
 * parses its name, hides the group's children and collects them. Each ActivateRandomFrenzySequence
 * call counts as one hit and may reveal the next child. DisableRandomFrenzySequence hides
 * everything and clears the list, and it is the only place the list is emptied.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using DG.Tweening;

public class FrenzyHolder : MonoBehaviour 
{
	/// <summary>
	/// These values are matched against the second part of a group's name.
	/// </summary>
	private const string BLINKY = "blinky";
	private const string ONE_BY_ONE = "1by1";
	private const string BUILDS = "builds";

	private List<GameObject>	stringHoldersList;
	private GameObject 			currentFrenzySequence;
	private List<GameObject> 	currentFrenzySequenceStringList;
	private int 				currentFrenzySequenceCounter;
	/// <summary>
	/// Number of calls between reveals: with 2, a reveal is followed by two counted calls before
	/// the next one.
	/// </summary>
	private int 				currentFrenzySequenceMinHits;
	private int 				currentFrenzySequenceMinHitsCounter;
	private string 				currentFrenzySequenceType;

	private Tweener 			blinkyTweener;

	void Awake()
	{
		stringHoldersList = new List<GameObject>();
		currentFrenzySequenceStringList = new List<GameObject>();
		//
		foreach(Transform child in transform){
			stringHoldersList.Add(child.gameObject);
			child.gameObject.SetActive(false);
		}
	}

	public void InitRandomFrenzySequence()
	{
		int rand = Random.Range(0, stringHoldersList.Count);
		//
		currentFrenzySequence = stringHoldersList[rand];
		currentFrenzySequence.SetActive(true);
		//
		currentFrenzySequenceCounter = 0;
		//
		currentFrenzySequenceMinHits = int.Parse(currentFrenzySequence.name.Split('_')[2]);
		// For a name like X_1by1_3, the type is "1by1" and the minimum hit count is 3; a name with
		// fewer than three parts, or a non-integer third part, throws here.
		currentFrenzySequenceType = currentFrenzySequence.name.Split('_')[1];
		//
		foreach(Transform child in currentFrenzySequence.transform){
			child.gameObject.SetActive(false);
			currentFrenzySequenceStringList.Add(child.gameObject);
		}
	}

	public void InitImageFrenzySequence()
	{
		List<GameObject> imagesList = new List<GameObject>();
		foreach(GameObject stringHolder in stringHoldersList){
			// Only groups whose names contain "Troll" are candidates; Random.Range with int
			// arguments never returns the upper bound.
			if(stringHolder.name.Contains("Troll")){
				imagesList.Add(stringHolder);
			}
		}
		//
		int rand = Random.Range(0, imagesList.Count);
		//
		currentFrenzySequence = imagesList[rand];
		currentFrenzySequence.SetActive(true);
		//
		currentFrenzySequenceCounter = 0;
		//
		currentFrenzySequenceMinHits = int.Parse(currentFrenzySequence.name.Split('_')[2]);
		currentFrenzySequenceType = currentFrenzySequence.name.Split('_')[1];
		//
		foreach(Transform child in currentFrenzySequence.transform){
			child.gameObject.SetActive(false);
			currentFrenzySequenceStringList.Add(child.gameObject);
		}		
	}

	public void DisableRandomFrenzySequence()
	{
		// The blinky loop on the current element is stored in the field, so it is killed by
		// reference first.
		if(currentFrenzySequenceType == BLINKY){
			blinkyTweener.Kill();
			blinkyTweener = null;
		}
		//
		foreach(GameObject child in currentFrenzySequenceStringList){
			child.SetActive(false);
			if(currentFrenzySequenceType == BLINKY){
				child.GetComponent<Image>().DOKill();
			}
		}
		//
		currentFrenzySequenceStringList.Clear();
		if(currentFrenzySequence != null){
			currentFrenzySequence.SetActive(false);
			currentFrenzySequence = null;
		}
	}

	public void ActivateRandomFrenzySequence()
	{
		if(currentFrenzySequence == null){
			return;
		}
		//	
		if(currentFrenzySequenceMinHitsCounter == currentFrenzySequenceMinHits && 
		   currentFrenzySequenceCounter == currentFrenzySequenceStringList.Count){
			// This is the end state: it is reached once the last child is shown and another
			// minimum-hit count of calls has passed. Later calls land here again with no further
			// effect, and blinky elements keep showing.
			if(currentFrenzySequenceType == ONE_BY_ONE){
				currentFrenzySequenceStringList[currentFrenzySequenceCounter - 1].SetActive(false);
			}
			//
			if(currentFrenzySequenceType == BUILDS){
				foreach(GameObject child in currentFrenzySequenceStringList){
					child.SetActive(false);
				}
			}
			//
			return;
		}
		//
		if(currentFrenzySequenceCounter != 0 && currentFrenzySequenceMinHitsCounter < currentFrenzySequenceMinHits){
			currentFrenzySequenceMinHitsCounter++;
			return;
		}
		//
		if(currentFrenzySequenceType == ONE_BY_ONE && 
		   currentFrenzySequenceCounter != 0){
			// In 1by1 mode only one element is visible at a time, so the previous one is hidden
			// before the next is shown.
			currentFrenzySequenceStringList[currentFrenzySequenceCounter - 1].SetActive(false);
		}
		//
		currentFrenzySequenceStringList[currentFrenzySequenceCounter].SetActive(true);
		//
		if(currentFrenzySequenceType == BLINKY){
			// Each blinky step replaces the field; disable also stops the fades of earlier steps.
			blinkyTweener = currentFrenzySequenceStringList[currentFrenzySequenceCounter].GetComponent<Image>()
				.DOColor(new Color(1.0f, 1.0f, 1.0f, 0.0f), 0.3f).SetLoops(-1, LoopType.Yoyo);
		}
		//
		currentFrenzySequenceMinHitsCounter = 0;
		currentFrenzySequenceCounter++;
	}
}
