/*
 * Shows the round number between rounds and tells the caller, who polls ActivateNewRound, when the
 * next round may begin. The first call shows a label and the number scaling in and sets a 0.5 s
 * timer. Calls return false until the timer fires; the next call after that starts a fade-out and
 * returns true. When the fade-out completes it calls InitRoundHolder, which hides both texts again
 * and resets the flags. In frenzy mode the method returns true at once and shows nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using QUADETRA.QUADETRAUtils;

public class RoundHolder : MonoBehaviour {
	
	private Text round;
	private Text roundText;
	
	private bool canStartRound;
	private bool showRound;
	
	private int counter;
	
	void Awake(){
		// Both children must exist under these exact names when Awake runs.
		round = transform.FindChild("Round").GetComponent<Text>();
		roundText = transform.FindChild("RoundText").GetComponent<Text>();
	}
	
	public void InitRoundHolder(){
		round.rectTransform.localScale = Vector3.zero;
		roundText.rectTransform.localScale = Vector3.zero;
		
		round.enabled = false;
		roundText.enabled = false;
		
		canStartRound = false;
		showRound = false;
	}
	
	public bool ActivateNewRound(){
		if(SingletonGO<GameManager>.Instance.isFrenzy){
			return true;
		}else{
			if(!showRound){
				ShowRound();
				// Cleared here and set again only by the delayed CanStartNextRound, so every shown
				// round stays on screen for at least 0.5 s.
				canStartRound = false;
				Invoke("CanStartNextRound", 0.5f);
			}
			
			if(canStartRound){
				DisableRound();
				return true;
			}else{
				return false;
			}
		}
	}
	
	private void ShowRound(){
		showRound = true;
		round.enabled = true;
		roundText.enabled = true;
		
		round.rectTransform.localScale = Vector3.zero;
		roundText.rectTransform.localScale = Vector3.zero;
		
		// Rounds of two or more digits get a smaller, centred number: round 12 uses size 225 at x
		// 0, while round 9 uses 300 at x 50.
		if(SingletonGO<GameManager>.Instance.roundsCounter > 9){
			roundText.fontSize = 225;
			roundText.rectTransform.localPosition = new Vector3(0f, 100f, 0f);
		}else{
			roundText.fontSize = 300;
			roundText.rectTransform.localPosition = new Vector3(50f, 100f, 0f);
		}
		roundText.text = SingletonGO<GameManager>.Instance.roundsCounter.ToString();
		
		// Round 1 is shown in white; later rounds take their colour from ColorManager.
		if(SingletonGO<GameManager>.Instance.roundsCounter == 1){
			round.color = Color.white;
			roundText.color = Color.white;
		}else{
			round.color = ColorManager.GetShowRoundColor();
			roundText.color = ColorManager.GetShowRoundColor();
		}
		
		round.transform.DOScale(1f, 0.3f);
		// The number grows to three times its scale and the label to normal size.
		roundText.transform.DOScale(3f, 0.3f);
	}
	
	private void CanStartNextRound(){
		canStartRound = true;
	}
	
	private void DisableRound(){
		if(canStartRound){
			round.DOColor(new Color(round.color.r, round.color.g, round.color.b, 0), 0.5f);
			roundText.DOColor(new Color(roundText.color.r, roundText.color.g, roundText.color.b, 0), 0.5f).OnComplete (() => {
				InitRoundHolder();
			});
		}
	}
}
