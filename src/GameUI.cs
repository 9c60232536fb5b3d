/*
 * Drives the in-game HUD: score, level and best texts, a background, and a progress bar whose fill
 * is its X scale. InitGameUI hides everything, sizes the bar to the screen width and empties it.
 * ActivateGameUI enables the elements and fades them in. DisableGameUI fades them out, then runs
 * InitGameUI again. ShowNewHighScore and DisableNewHighScore swap the three texts for a high-score
 * message and back.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

using QUADETRA.QUADETRAUtils;
using QUADETRA.QUADETRACockpit;

public class GameUI : MonoBehaviour 
{
	private const float FIXEDBAR_HEIGHT = 20.0f;

	public RawImage fillerBarBG;
	public RawImage fillerBar;
	public RawImage background;

	public Text score;
	public Text level;
	public Text best;

	public Text newHighScore;
		
	public void InitGameUI()
	{
		fillerBarBG.enabled = false;
		fillerBar.enabled = false;
		//
		fillerBarBG.rectTransform.sizeDelta = new Vector2(SingletonGO<BoundariesManager>.Instance.screenWidth * 200.0f, FIXEDBAR_HEIGHT);
		fillerBar.rectTransform.sizeDelta = new Vector2(SingletonGO<BoundariesManager>.Instance.screenWidth * 200.0f, FIXEDBAR_HEIGHT);
		//
		fillerBarBG.transform.localPosition = new Vector3(-SingletonGO<BoundariesManager>.Instance.screenWidth * 100.0f, fillerBarBG.transform.localPosition.y, fillerBarBG.transform.localPosition.z);
		fillerBar.transform.localPosition = new Vector3(-SingletonGO<BoundariesManager>.Instance.screenWidth * 100.0f, fillerBar.transform.localPosition.y, fillerBar.transform.localPosition.z); 
		//
		fillerBar.rectTransform.localScale = new Vector3(0.0f, 1.0f, 1.0f);
		fillerBar.color = new Color(1.0f, 1.0f, 1.0f, 0.0f); 
		//
		background.enabled = false;
		score.text = "0";
		level.text = "LEVEL: 0";
		//
		score.enabled = false;
		best.enabled = false;
		level.enabled = false;
		//
		newHighScore.enabled = false;
	}

	public void ActivateGameUI()
	{
		fillerBarBG.enabled = true;
		fillerBar.enabled = true;
		background.enabled = true;
		score.enabled = true;
		level.enabled = true;
		best.enabled = true;
		//
		best.text = "BEST: " + SavedParameters.GetInt("Highscore").ToString();
		//
		fillerBarBG.DOFade(1.0f, 0.5f);
		fillerBar.DOFade(1.0f, 0.5f);
		background.DOFade(1.0f, 0.5f);
		score.DOFade(1.0f, 0.5f);
		level.DOFade(1.0f, 0.5f);
		best.DOFade(1.0f, 0.5f);
	}

	public void DisableGameUI()
	{
		if(newHighScore.enabled){
			newHighScore.DOKill();
			newHighScore.DOFade(0.0f, 0.5f);
		}
		//
		if(DOTween.IsTweening(fillerBar)){
			fillerBar.DOKill();
		}
		fillerBar.transform.DOKill();
		//
		fillerBarBG.DOFade(0.0f, 0.5f);
		fillerBar.DOFade(0.0f, 0.5f);
		background.DOFade(0.0f, 0.5f);
		score.DOFade(0.0f, 0.5f);
		level.DOFade(0.0f, 0.5f);
		// Every fade lasts 0.5 s, so the reset on best's completion runs once all the elements are
		// invisible.
		best.DOFade(0.0f, 0.5f).OnComplete(()=>{InitGameUI();});
	}

	public void AddScore(string scoreText)
	{
		score.text = scoreText;
	}
	
	public void SetLevel(string roundText)
	{
		level.text = "LEVEL: " + roundText;
	}

	public void SetFillerBarColor(int levelColorIndex, int round)
	{
		fillerBar.color = ColorManager.GetNextFillerBarColor(levelColorIndex, round);
		//
		if(SingletonGO<GameManager>.Instance.isFrenzy){
    		fillerBar.rectTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}else{
			fillerBar.transform.DOScaleX(1.0f, 1.0f);
		}
	}
		
	public void SetFillerBar(float xScale)
	{		
		fillerBar.rectTransform.localScale = new Vector3(xScale, 1.0f, 1.0f);
	}

	public void ShowNewHighScore()
	{
		level.DOFade(0.0f, 0.25f);
		best.DOFade(0.0f, 0.25f);
		score.DOFade(0.0f, 0.25f);
		//
		newHighScore.enabled = true;
		newHighScore.transform.localScale = Vector3.zero;
		// The 0.25 s delay matches the texts' fade-out, so the message grows in only after they
		// have disappeared.
		newHighScore.transform.DOScale(1.0f, 0.5f).SetDelay(0.25f);
		newHighScore.DOFade(1.0f, 0.5f).SetDelay(0.25f);
	}

	public void DisableNewHighScore()
	{
		// The three texts fade back after the same 0.25 s delay, and the message is disabled once
		// its fade finishes.
		newHighScore.DOFade(0.0f, 0.25f).OnComplete(()=>{newHighScore.enabled = false;});
		level.DOFade(1.0f, 0.5f).SetDelay(0.25f);
		best.DOFade(1.0f, 0.5f).SetDelay(0.25f);
		score.DOFade(1.0f, 0.5f).SetDelay(0.25f);
	}
}
