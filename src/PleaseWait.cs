/*
 * Shows a "please wait" overlay. ActivatePleaseWait enables the background and text and fades both
 * in over 0.25 s. ClosePleaseWait fades them out over 0.5 s and deactivates the holder when the
 * text fade ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PleaseWait : MonoBehaviour {
	public GameObject pleaseWait_holder;
	public RawImage bg;
	public Text pleaseWait_text;
	
	void Awake(){
		DisablePleaseWait ();
	}
	
	void DisablePleaseWait(){
		bg.enabled = false;
		pleaseWait_text.enabled = false;
		
		pleaseWait_holder.SetActive (false);
	}
	
	public void ActivatePleaseWait(){
		pleaseWait_holder.SetActive (true);
		
		bg.enabled = true;
		pleaseWait_text.enabled = true;
		
		bg.DOFade (1f, 0.25f);
		pleaseWait_text.DOFade (1, 0.25f);
	}
	
	public void ClosePleaseWait(){
		bg.DOFade (0f, 0.5f);
		pleaseWait_text.DOFade (0, 0.5f).OnComplete (() => {
			DisablePleaseWait();		
		});
	}
}
