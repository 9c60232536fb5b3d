/*
 * Shows the saved high score with a short intro animation. Awake records the image's rest position
 * and the text's rest scale. ActivateBest starts the image transparent, one unit below its rest
 * position, then fades and slides it into place over 0.2 s. After 0.2 s the best-score text grows
 * from zero to its rest scale. InitBest hides the object, and DisableBest kills the three stored
 * tweens.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class BestAnimator : MonoBehaviour 
{
	public Image highscore;
	public Text bestScore;

	private Vector3		bestScore_originalScale;
	private Vector3		highscore_originalPosition;

	private Tweener highscoreFadeTween;
	private Tweener highscoreMoveTween;
	private Tweener bestscoreScaleTween;

	/// <summary>
	/// These are captured before any animation runs, so each activation restarts from the same
	/// values.
	/// </summary>
	void Awake()
	{
		bestScore_originalScale = bestScore.transform.localScale;
		highscore_originalPosition = highscore.transform.localPosition;
	}

	public void InitBest()
	{
		gameObject.SetActive(false);
	}

	public void ActivateBest()
	{
		gameObject.SetActive(true);
		//
		highscore.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		highscore.transform.localPosition = new Vector3 (highscore_originalPosition.x, highscore_originalPosition.y - 1.0f, highscore_originalPosition.z);
		highscoreFadeTween = highscore.DOFade(1.0f, 0.2f);
		highscoreMoveTween = highscore.transform.DOLocalMoveY( highscore_originalPosition.y, 0.2f );
		//
		bestScore.transform.localScale = Vector3.zero;
		bestScore.text = SavedParameters.GetInt("Highscore").ToString();
		bestscoreScaleTween = bestScore.transform.DOScale(bestScore_originalScale, 0.2f).SetDelay(0.2f);
	}

	public void DisableBest()
	{
		highscoreFadeTween.Kill();
		highscoreMoveTween.Kill();
		bestscoreScaleTween.Kill();
	}
}
