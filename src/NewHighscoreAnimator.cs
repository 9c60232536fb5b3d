/*
 * Plays a staggered reveal of a new-highscore banner: three letter images pop in one after
 * another, then a highscore image fades in while rising by one unit. InitNewHighscore has to run
 * first, because it records each letter's scale as the size the pop-in grows back to, and then
 * hides the object. ActivateNewHighscore shows the object and starts five tweens, which
 * DisableNewHighscore kills.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NewHighscoreAnimator : MonoBehaviour {
	public Image letter_N;
	public Image letter_E;
	public Image letter_W;
	public Image highscore;
	
	private Vector3 letter_N_OriginalScale;
	private Vector3 letter_E_OriginalScale;
	private Vector3 letter_W_OriginalScale;
	
	private Tweener letter_N_scaleTween;
	private Tweener letter_E_scaleTween;
	private Tweener letter_W_scaleTween;
	private Tweener highscore_fadeTween;
	private Tweener highscore_moveTween;
	
	/// <summary>
	/// If this runs while the letters are still shrunk, the recorded scales are too small and the
	/// letters never grow back to full size.
	/// </summary>
	public void InitNewHighscore(){
		letter_N_OriginalScale = letter_N.transform.localScale;
		letter_E_OriginalScale = letter_E.transform.localScale;
		letter_W_OriginalScale = letter_W.transform.localScale;
		
		gameObject.SetActive(false);
	}
	
	public void ActivateNewHighscore(){
		gameObject.SetActive(true);
		
		letter_N.transform.localScale = Vector3.zero;
		letter_E.transform.localScale = Vector3.zero;
		letter_W.transform.localScale = Vector3.zero;
		highscore.color = new Color(1,1,1,0);
		// Lowers the image by one unit; the move tween below targets this lowered y plus one, so
		// it lifts the image back to where it started.
		highscore.transform.localPosition = new Vector3(
			highscore.transform.localPosition.x,
			highscore.transform.localPosition.y - 1,
			highscore.transform.localPosition.z
			);
		
		// Timing: N grows over 0 to 0.2 s, E over 0.2 to 0.4 s and W over 0.4 to 0.6 s; then the
		// fade and the rise run together from 0.6 to 0.8 s.
		letter_N_scaleTween = letter_N.transform.DOScale(letter_N_OriginalScale, 0.2f);
		letter_E_scaleTween = letter_E.transform.DOScale(letter_E_OriginalScale, 0.2f).SetDelay(0.2f);
		letter_W_scaleTween = letter_W.transform.DOScale(letter_W_OriginalScale, 0.2f).SetDelay(0.4f);
		highscore_fadeTween = highscore.DOFade(1f, 0.2f).SetDelay(0.6f);
		highscore_moveTween = highscore.transform.DOLocalMoveY(highscore.transform.localPosition.y + 1, 0.2f).SetDelay(0.6f);
	}
	
	/// <summary>
	/// Killing stops each tween where it is, so letters and image can keep a partial scale, alpha
	/// or offset until the next ActivateNewHighscore resets them.
	/// </summary>
	public void DisableNewHighscore(){
		letter_N_scaleTween.Kill();
		letter_E_scaleTween.Kill();
		letter_W_scaleTween.Kill();
		highscore_fadeTween.Kill();
		highscore_moveTween.Kill();
	}
}
