/*
 * Plays a looping animation on four letter images and a repeating particle burst, started by
 * ActivateBallAnimator and stopped by DisableBallAnimator. B and L2 loop by building a fresh
 * DOTween sequence from the previous one's completion callback. A and L1 loop through infinite
 * yoyo tweeners. The particle system first plays after 1.5 s, then reschedules itself every 2 to 4
 * s. The sequence and tweener fields hold what DisableBallAnimator kills.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

using QUADETRA.QUADETRAUtils;
using QUADETRA.QUADETRACockpit;

public class BallAnimator : MonoBehaviour
{
	public Image 		letter_B;
	public Image 		letter_A;
	public Image 		letter_L_1;
	public Image 		letter_L_2;
	public ParticleSystem	lParticleSystem;

	/// <summary>
	/// bSeq and l2Seq are replaced on every loop pass, so they always point at the sequence
	/// currently running.
	/// </summary>
	private Sequence	bSeq;
	private Sequence 	l2Seq;

	private Tweener		aMoveTweener;
	private Tweener 	aScaleTweener;
	private Tweener 	l1MoveTweener;
	private Tweener 	l1ScaleTweener;

	public void ActivateBallAnimator()
	{
		AnimateB();
		AnimateA();
		AnimateL1();
		AnimateL2();
		//
		Invoke("ActivateParticleSystem", 1.5f);
	}

	void AnimateB()
	{
		letter_B.transform.localScale = new Vector3(1.0f, 1.2f, 1.0f);
		Vector3 pos = letter_B.transform.localPosition;
		//
		bSeq = DOTween.Sequence();
		// The sequence ends back at pos.y with scale 1.2, so re-reading the position on the next
		// pass keeps the same base. Timeline: drop 0–0.3 s, squash to 0.6 from 0.2 to 0.35 s (this
		// extends the sequence to 0.35 s), rise 0.35–0.65 s with a stretch to 1.35 until 0.45 s,
		// then ease back to 1.2 from 0.65 to 0.85 s.
		bSeq.Append(letter_B.transform.DOLocalMoveY(pos.y - 100.0f, 0.3f)).SetEase(Ease.Linear);
		bSeq.Insert(0.2f, letter_B.transform.DOScaleY(0.6f, 0.15f)).SetEase(Ease.Linear);
		bSeq.Append(letter_B.transform.DOLocalMoveY(pos.y, 0.3f)).SetEase(Ease.Linear);
		bSeq.Join(letter_B.transform.DOScaleY(1.35f, 0.1f)).SetEase(Ease.Linear);
		bSeq.Append(letter_B.transform.DOScaleY(1.2f, 0.2f)).SetEase(Ease.Linear);
		//
		bSeq.OnComplete(()=>{AnimateB();});
	}

	void AnimateA()
	{
		// Movement (0.3 s each way) and squash (0.1 s each way) run as separate infinite yoyos, so
		// the scale cycles three times per bounce leg.
		letter_A.transform.localScale = new Vector3(1.0f, 1.5f, 1.0f);
		Vector3 pos = letter_A.transform.localPosition;
		//
		aMoveTweener = letter_A.transform.DOLocalMoveY(pos.y + 100f, 0.3f).SetLoops(-1, LoopType.Yoyo);
		aScaleTweener = letter_A.transform.DOScaleY(0.8f, 0.1f).SetLoops(-1, LoopType.Yoyo);
	}

	void AnimateL1()
	{
		letter_L_1.transform.localScale = new Vector3(1.0f, 1.4f, 1.0f);
		Vector3 pos = letter_L_1.transform.localPosition;
		//
		l1MoveTweener = letter_L_1.transform.DOLocalMoveY(pos.y + 100, 0.4f).SetLoops(-1, LoopType.Yoyo);
		l1ScaleTweener = letter_L_1.transform.DOScaleY(0.8f, 0.2f).SetLoops(-1, LoopType.Yoyo);
	}

	void AnimateL2()
	{
		// New random values are drawn on each pass, so every flicker dips to a different alpha and
		// lasts 0.1–0.2 s in total.
		float fadeAlpha = Random.Range(0.4f, 0.8f);
		float fadeDuration = Random.Range(0.05f, 0.1f);
		//
		l2Seq = DOTween.Sequence();
		l2Seq.Append(letter_L_2.DOFade(fadeAlpha, fadeDuration).SetEase(Ease.Linear));
		l2Seq.Append(letter_L_2.DOFade(1.0f, fadeDuration).SetEase(Ease.Linear));
		//
		l2Seq.OnComplete(()=>{AnimateL2();});
	}

	void ActivateParticleSystem()
	{
		lParticleSystem.Play();
		//
		float nextDelay = Random.Range(2.0f, 4.0f);
		// Rescheduling by method name is what lets CancelInvoke with the same name stop the chain.
		Invoke("ActivateParticleSystem", nextDelay);
	}

	public void DisableBallAnimator()
	{
		CancelInvoke("ActivateParticleSystem");
		//
		bSeq.Kill();
		l2Seq.Kill();
		//
		aMoveTweener.Kill();
		aScaleTweener.Kill();
		l1MoveTweener.Kill();
		l1ScaleTweener.Kill();
	}
}
