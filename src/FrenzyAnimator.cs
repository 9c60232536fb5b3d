/*
 * Wiggles all six letter images through coroutines and makes letter E flicker with an infinite
 * yoyo fade.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;

using DG.Tweening;

public class FrenzyAnimator : MonoBehaviour
{
    public Image 		letter_F;
	public Image 		letter_R;
	public Image 		letter_E;
	public Image 		letter_N;
	public Image 		letter_Z;
	public Image 		letter_Y;

	private IEnumerator[]	wiggleEnumerators;
	private Tweener eFlickerTweener;
	
	void Awake()
	{
		// The same IEnumerator instances are started and stopped on each activation. StopCoroutine
		// needs the exact object given to StartCoroutine. A restarted iterator continues from
		// where it stopped rather than starting over. Each wiggle is centred on the position the
		// letter had during Awake.
		wiggleEnumerators = new IEnumerator[6];
		//
		wiggleEnumerators[0] = Utilities.Wiggle(letter_F.transform, letter_F.transform.localPosition, 10f, 0.1f);
		wiggleEnumerators[1] = Utilities.Wiggle(letter_R.transform, letter_R.transform.localPosition, 10f, 0.1f);
		wiggleEnumerators[2] = Utilities.Wiggle(letter_E.transform, letter_E.transform.localPosition, 10f, 0.1f);
		wiggleEnumerators[3] = Utilities.Wiggle(letter_N.transform, letter_N.transform.localPosition, 10f, 0.1f);
		wiggleEnumerators[4] = Utilities.Wiggle(letter_Z.transform, letter_Z.transform.localPosition, 10f, 0.1f);
		wiggleEnumerators[5] = Utilities.Wiggle(letter_Y.transform, letter_Y.transform.localPosition, 10f, 0.1f);
	}

	public void ActivateFrenzyAnimator()
	{
		foreach(IEnumerator inum in wiggleEnumerators){
			StartCoroutine(inum);
		}
		//
		letter_E.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		// Alpha is reset to 1 first, so the flicker always swings between 1 and 0.7.
		eFlickerTweener = letter_E.DOFade(0.7f, 0.2f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Flash);
	}

	public void DisableFrenzyAnimator()
	{
		eFlickerTweener.Kill();
		//
		foreach(IEnumerator inum in wiggleEnumerators){
			StopCoroutine(inum);
		}
	}
}
