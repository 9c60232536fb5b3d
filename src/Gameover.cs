/*
 * Shows the game-over screen after a delay, animates the score and the tap-to-play and remove-ads
 * prompts, and tears the screen down by scattering its pieces with physics. ActivateGameover
 * starts the EnableGameover coroutine, which subscribes to the purchase, click and restore events
 * and lays the buttons out from the saved RemoveAds flag. DisableGameover removes those
 * subscriptions, hides the holder and restarts the game through GameManager. ExitGameover cuts
 * input, stops coroutines and loops, releases the child bodies and calls
 * TransitionManager.DoGameover. Purchase and restore results both go through RemoveAdsSucceeded,
 * which hides the remove-ads button and slides the leaderboard and more-games buttons 175 units
 * apart.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Gameover : MonoBehaviour
{
    /// <summary>
    /// Set on the restore button once ads are removed; restoreIAPSprite is set while a restore is
    /// still offered.
    /// </summary>
    public Sprite noAdsSprite;
    public Sprite restoreIAPSprite;
    public Transform gameoverHolder;
    public GameObject tapToPlay;
    public NewHighscoreAnimator newHighscoreAnimator;
    public BestAnimator bestAnimator;
    public ShareAnimator shareAnimator;

    public Text gameoverScore;
    public Button removeAds;
    public Text removeAdsText;

    public Button leaderboard;
    public Text leaderboardText;

    public Button moreGames;
    public Text moreGamesText;

    public RectTransform tapToPlay_center_area;

    public Button sound;
    public Button restoreIAP;

    /// <summary>
    /// Looping fade of the tap-to-play text, rebuilt on each showing and killed in ExitGameover.
    /// </summary>
    private Sequence tapToPlaySeq;
    /// <summary>
    /// Holds only the current wiggle cycle: each cycle's OnComplete builds a new sequence and
    /// stores it here, so killing this field ends the chain.
    /// </summary>
    private Sequence removeAdsSeq;
    /// <summary>
    /// Collected once in Awake; kept kinematic while the screen shows and given impulses on exit.
    /// </summary>
    private Rigidbody2D[] gameoverBodies;
    /// <summary>
    /// Flips every cycle, so the button turns -90 and then +90 degrees, returning to its start
    /// rotation every two cycles.
    /// </summary>
    private bool removeAdsAnimationDirection;
    /// <summary>
    /// Disabled to block UI clicks during exit and while a purchase is pending; ShowScore also
    /// checks it before starting the wiggle.
    /// </summary>
    private GraphicRaycaster graphicRaycaster;
    private SoundButton gameoverSoundButton;
    private MoreGamesFeaturing moreGamesFeaturingButton;

    void Awake()
    {
        gameoverBodies = GetComponentsInChildren<Rigidbody2D>();
        graphicRaycaster = GetComponent<GraphicRaycaster>();
        gameoverSoundButton = sound.GetComponent<SoundButton>();
        moreGamesFeaturingButton = moreGames.GetComponent<MoreGamesFeaturing>();
        // Starts hidden; EnableGameover shows it once its delay has passed.
        gameoverHolder.gameObject.SetActive(false);
    }

    /// <summary>
    /// waitTime is in seconds. score must be integer text because ShowScore passes it to int.Parse,
    /// which throws on anything else.
    /// </summary>
    public void ActivateGameover(float waitTime, string score, bool isHighscore = false)
    {
        StartCoroutine(EnableGameover(waitTime, score, isHighscore));
    }

    IEnumerator EnableGameover(float waitTime, string score, bool isHighscore = false)
    {
        yield return new WaitForSeconds(waitTime);

        // Added on every showing and removed only in DisableGameover, so each showing needs one
        // DisableGameover before the next to keep a single registration per handler.
        RemoveAdsButtonScript.OnRemoveAdsPurchased += RemoveAdsSucceeded;
        RemoveAdsButtonScript.OnRemoveAdsButtonClicked += BuyRemoveAds;
        RestoreIAPButtonScript.OnProductRestored += RestoreRemoveAds;
        // Re-enabled here because ExitGameover and BuyRemoveAds switch it off.
        graphicRaycaster.enabled = true;

        bestAnimator.InitBest();
        newHighscoreAnimator.InitNewHighscore();
        shareAnimator.InitShare();

        // Kinematic bodies ignore forces, so the pieces hold their layout until ExitGameover
        // releases them.
        foreach (Rigidbody2D body in gameoverBodies)
        {
            body.isKinematic = true;
        }
        gameoverHolder.gameObject.SetActive(true);

        // Resets the scale and rotation that the wiggle loop or the purchase tween (scale 0, plus
        // 180 degrees) may have left from an earlier showing.
        removeAds.transform.localScale = new Vector3(1f, 1f, 1f);
        removeAds.transform.localRotation = Quaternion.identity;

        // The score starts at zero scale and 200 units below its rest height; ShowScore grows it
        // and raises it by the same 200.
        gameoverScore.transform.localScale = Vector3.zero;
        gameoverScore.transform.localPosition = new Vector3(gameoverScore.transform.localPosition.x, gameoverScore.transform.localPosition.y - 200f, gameoverScore.transform.localPosition.z);
        TapToPlayAnimation();

        // The saved flag picks the layout. When it is set, the button is hidden and restore is
        // turned off. When it is not set, restore is offered and the wiggle loop starts.
        if (SavedParameters.GetBool("RemoveAds"))
        {
            SetRestoreIAP(false);
            // Buttons are shifted relative to their current position, not set absolutely:
            // leaderboard 175 left and more games 175 right, once, while the remove-ads button
            // still shows; it stays hidden after, so later showings keep the shifted layout.
            float shift = removeAds.gameObject.activeSelf ? 175f : 0f;
            removeAds.gameObject.SetActive(false);
            removeAdsText.gameObject.SetActive(false);
            leaderboard.transform.localPosition = new Vector3(leaderboard.transform.localPosition.x - shift, leaderboard.transform.localPosition.y, leaderboard.transform.localPosition.z);
            leaderboardText.transform.localPosition = new Vector3(leaderboardText.transform.localPosition.x - shift, leaderboardText.transform.localPosition.y, leaderboardText.transform.localPosition.z);
            moreGames.transform.localPosition = new Vector3(moreGames.transform.localPosition.x + shift, moreGames.transform.localPosition.y, moreGames.transform.localPosition.z);
            moreGamesText.transform.localPosition = new Vector3(moreGamesText.transform.localPosition.x + shift, moreGamesText.transform.localPosition.y, moreGamesText.transform.localPosition.z);
        }
        else
        {
            SetRestoreIAP(true);
            RemoveAdsAnimation();
        }

        ShowScore(score, isHighscore);

        // A new highscore gets its own banner; any other score shows the best-score display. Share
        // is told which case applies.
        if (isHighscore)
        {
            newHighscoreAnimator.ActivateNewHighscore();
            shareAnimator.ActivateShare(true);
        }
        else
        {
            bestAnimator.ActivateBest();
            shareAnimator.ActivateShare(false);
        }

        gameoverSoundButton.SetImage();
        moreGamesFeaturingButton.Generate(false);
    }

    /// <summary>
    /// Values above 999 get font size 225 instead of 300, so "1000" is drawn at 225 and "999" at
    /// 300.
    /// </summary>
    private void ShowScore(string score, bool isHighscore = false)
    {
        if (int.Parse(score) > 999)
        {
            gameoverScore.fontSize = 225;
        }
        else
        {
            gameoverScore.fontSize = 300;
        }
        gameoverScore.text = score;
        // Y scales to 2 over 0.6 s. X starts 0.2 s later and runs 0.4 s, so both reach 2 at 0.6 s
        // while X lags, which gives a stretch.
        gameoverScore.transform.DOScaleY(2f, .6f);
        gameoverScore.transform.DOScaleX(2f, .4f).SetDelay(0.2f);
        // The target is read while the score still sits 200 units low, so it ends at its rest
        // height. The wiggle starts only if the raycaster is still on, which ExitGameover turns
        // off first.
        gameoverScore.transform.DOLocalMoveY(gameoverScore.transform.localPosition.y + 200f, .6f).OnComplete(()=>{
            if(graphicRaycaster.enabled)
                StartCoroutine(Utilities.Wiggle(gameoverScore.transform, gameoverScore.transform.localPosition, 10f, 0.1f));

        });
    }

    /// <summary>
    /// Order matters: input is cut first, then pending coroutines (EnableGameover and the wiggle)
    /// and both loops are stopped before the bodies are released.
    /// </summary>
    public void ExitGameover()
    {
        graphicRaycaster.enabled = false;
        StopAllCoroutines();
        tapToPlaySeq.Kill();
        removeAdsSeq.Kill();
        bestAnimator.DisableBest();
        newHighscoreAnimator.DisableNewHighscore();
        shareAnimator.DisableShare();
        foreach (Rigidbody2D body in gameoverBodies)
        {
            body.isKinematic = false;
            // Integer Random.Range excludes its upper bound: the forces are 5 to 9, the torque is
            // 10 to 29, and the direction 0 or 1 becomes -1 or +1. For example, 7, 6 and -1 give
            // impulse (-7, 6) with negative torque, so a piece spins the way it flies.
            int randomForce = Random.Range(5, 10);
            int randomForceY = Random.Range(5, 10);
            int randomTorque = Random.Range(10, 30);
            int randomDirection = Random.Range(0, 2);
            if (randomDirection == 0)
            {
                randomDirection = -1;
            }
            body.AddForce(new Vector3(randomForce * randomDirection, randomForceY), ForceMode2D.Impulse);
            body.AddTorque(randomTorque * randomDirection);
        }
        QUADETRA.QUADETRAUtils.SingletonGO<TransitionManager>.Instance.DoGameover();
    }

    /// <summary>
    /// Undoes the subscriptions made in EnableGameover, then hides the screen and restarts the
    /// game.
    /// </summary>
    public void DisableGameover()
    {
        RemoveAdsButtonScript.OnRemoveAdsPurchased -= RemoveAdsSucceeded;
        RemoveAdsButtonScript.OnRemoveAdsButtonClicked -= BuyRemoveAds;
        RestoreIAPButtonScript.OnProductRestored -= RestoreRemoveAds;
        gameoverHolder.gameObject.SetActive(false);
        QUADETRA.QUADETRAUtils.SingletonGO<GameManager>.Instance.RestartGame();
    }
    
    /// <summary>
    /// The colour is reset to opaque white because a killed sequence leaves the text wherever its
    /// fade stopped. It then fades to alpha 0 over 0.4 s and yoyos forever after a 0.2 s delay.
    /// </summary>
    void TapToPlayAnimation()
    {
        tapToPlay.GetComponent<Text>().color = new Color(1, 1, 1, 1);
        tapToPlaySeq = DOTween.Sequence();
        tapToPlaySeq.Append(tapToPlay.GetComponent<Text>().DOColor(new Color(1f, 1f, 1f, 0f), 0.4f).SetEase(Ease.Linear));
        tapToPlaySeq.SetDelay(0.2f).SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// Each cycle waits 3 s, then grows the button to 1.5 and back to 1, turns it 90 degrees over
    /// 0.4 s and dips the text 75 units and back. The button is not clickable during the cycle, and
    /// OnComplete starts the next one.
    /// </summary>
    void RemoveAdsAnimation()
    {
        Vector3 endRotation = Vector3.zero;
        removeAdsAnimationDirection = !removeAdsAnimationDirection;

        if (removeAdsAnimationDirection)
        {
            endRotation = new Vector3(0f, 0f, -90f);
        }
        else
        {
            endRotation = new Vector3(0f, 0f, 90f);
        }
        removeAdsSeq = DOTween.Sequence();
        removeAdsSeq.AppendCallback(() => { removeAds.interactable = false; });
        removeAdsSeq.Append(removeAds.transform.DOScale(1.5f, 0.2f));
        removeAdsSeq.Join(removeAds.transform.DOBlendableLocalRotateBy(endRotation, 0.4f, RotateMode.LocalAxisAdd));
        removeAdsSeq.Join(removeAdsText.transform.DOLocalMoveY(removeAdsText.transform.localPosition.y - 75f, 0.2f, false));
        // Inserting at 0.2 s starts the shrink and the text's return exactly when the growth and
        // dip end, while the rotation keeps running to 0.4 s.
        removeAdsSeq.Insert(0.2f, removeAds.transform.DOScale(1f, 0.2f));
        removeAdsSeq.Insert(0.2f, removeAdsText.transform.DOLocalMoveY(removeAdsText.transform.localPosition.y, 0.2f, false));
        removeAdsSeq.AppendCallback(() => { removeAds.interactable = true; });
        removeAdsSeq.SetDelay(3f).OnComplete(() => {
            RemoveAdsAnimation();
        });
    }

    public void StartGame()
    {
        QUADETRA.QUADETRAUtils.SingletonGO<SoundManager>.Instance.PlaySound(QUADETRA.QUADETRAUtils.SingletonGO<SoundManager>.Instance.tapToPlay);
        ExitGameover();
    }

    /// <summary>
    /// The button stays non-interactive for the 0.2 s shake, so taps during it are ignored.
    /// </summary>
    public void ButtonAnimation(Button button)
    {
        QUADETRA.QUADETRAUtils.SingletonGO<SoundManager>.Instance.PlaySound(QUADETRA.QUADETRAUtils.SingletonGO<SoundManager>.Instance.buttonHit);
        button.interactable = false;
        button.transform.DOShakePosition(0.2f, 15f, 40).OnComplete(() => { button.interactable = true; });
        button.transform.DOPunchScale(new Vector3(0.05f, 0.05f, 0), 0.2f, 10);
    }

    /// <summary>
    /// Only the product id "fb_removeads" is acted on; other restored products are ignored.
    /// </summary>
    public void RestoreRemoveAds(string productId)
    {
        if (productId == "fb_removeads")
        {
            RemoveAdsSucceeded(true);
        }
    }

    /// <summary>
    /// Blocks all input and shows the wait overlay until a result arrives; RemoveAdsFailed and
    /// RemoveAdsSucceeded switch both back.
    /// </summary>
    public void BuyRemoveAds()
    {
        graphicRaycaster.enabled = false;
        QUADETRA.QUADETRAUtils.SingletonGO<GameManager>.Instance.pleaseWait.ActivatePleaseWait();
    }

    void RemoveAdsFailed()
    {
        graphicRaycaster.enabled = true;
        QUADETRA.QUADETRAUtils.SingletonGO<GameManager>.Instance.pleaseWait.ClosePleaseWait();
    }

    /// <summary>
    /// This single handler takes purchase results and restores. If the saved flag is already set,
    /// no animation or layout change runs.
    /// </summary>
    void RemoveAdsSucceeded(bool success)
    {
        if(!success)
        {
            RemoveAdsFailed();
            return;
        }
        if (SavedParameters.GetBool("RemoveAds"))
        {
            return;
        }
        graphicRaycaster.enabled = true;
        QUADETRA.QUADETRAUtils.SingletonGO<GameManager>.Instance.pleaseWait.ClosePleaseWait();
        removeAdsSeq.Kill();
        removeAds.transform.DOScale(0f, 0.25f);
        removeAds.transform.DOBlendableLocalRotateBy(new Vector3(0f, 0f, 180f), 0.25f, RotateMode.LocalAxisAdd);
        removeAdsText.transform.DOScale(0f, 0.25f).OnComplete(()=>{
            removeAds.gameObject.SetActive(false);
            removeAdsText.gameObject.SetActive(false);
        });
        // Target X values are read now, so each piece slides 175 from where it stands. Afterwards
        // the remove-ads button is inactive, so the next EnableGameover computes a shift of 0 and
        // keeps this layout.
        leaderboard.transform.DOLocalMoveX(leaderboard.transform.localPosition.x - 175f, 0.25f);
        leaderboardText.transform.DOLocalMoveX(leaderboardText.transform.localPosition.x - 175f, 0.25f);
        moreGames.transform.DOLocalMoveX(moreGames.transform.localPosition.x + 175f, 0.25f);
        moreGamesText.transform.DOLocalMoveX(moreGamesText.transform.localPosition.x + 175f, 0.25f);

        QUADETRA.QUADETRAUtils.SingletonGO<GameManager>.Instance.BuyRemoveAds();
        SetRestoreIAP(false);
    }

    /// <summary>
    /// false disables the restore button and shows noAdsSprite; true enables it and shows
    /// restoreIAPSprite.
    /// </summary>
    void SetRestoreIAP(bool isRestoreAvailable)
    {
        if (isRestoreAvailable)
        {
            restoreIAP.interactable = true;
            restoreIAP.GetComponent<Image>().sprite = restoreIAPSprite;
        }
        else
        {
            restoreIAP.interactable = false;
            restoreIAP.GetComponent<Image>().sprite = noAdsSprite;
        }
    }

}
