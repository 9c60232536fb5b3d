/*
 * Drives the main menu the same way the game-over screen is driven, but without a delay or
 * coroutine. ActivateMenu subscribes to the purchase, click and restore events, calls
 * ButtonClicked on the restore button's RestoreIAPButtonScript when one is attached, and starts
 * the tap-to-play and remove-ads loops. ExitMenu cuts input, kills the loops and animators,
 * releases the child bodies with random impulses and calls TransitionManager.DoMenu. DisableMenu
 * removes the subscriptions, hides the holder and restarts the game. Purchase, failure and restore
 * handling follow the same steps and the same 175-unit layout shift as the game-over screen.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    public Sprite noAdsSprite;
    public Sprite restoreIAPSprite;
    public Transform menuHolder;
    public FrenzyAnimator frenzyAnimator;
    public BallAnimator ballAnimator;
    public GameObject tapToPlay;

    public Button removeAds;
    public Text removeAdsText;

    public Button leaderboard;
    public Text leaderboardText;

    public Button moreGames;
    public Text moreGamesText;

    public Button sound;
    public Button restoreIAP;

    private Sequence tapToPlaySeq;
    /// <summary>
    /// Holds only the current wiggle cycle; each cycle's OnComplete replaces it, so killing this
    /// field ends the loop.
    /// </summary>
    private Sequence removeAdsSeq;
    private Rigidbody2D[] menuBodies;
    /// <summary>
    /// Flips every cycle, so rotations alternate -90 and +90 degrees and cancel out over two
    /// cycles.
    /// </summary>
    private bool removeAdsAnimationDirection;
    private GraphicRaycaster graphicRaycaster;
    private SoundButton menuSoundButton;
    private MoreGamesFeaturing moreGamesFeaturingButton;

    /// <summary>
    /// The holder is not hidden here; ActivateMenu shows it and DisableMenu hides it.
    /// </summary>
    void Awake()
    {
        menuBodies = GetComponentsInChildren<Rigidbody2D>();
        graphicRaycaster = GetComponent<GraphicRaycaster>();
        menuSoundButton = sound.GetComponent<SoundButton>();
        moreGamesFeaturingButton = moreGames.GetComponent<MoreGamesFeaturing>();
    }

    public void ActivateMenu()
    {
        // Added on every showing and removed only in DisableMenu, so showings and DisableMenu
        // calls must alternate to keep one registration per handler.
        RemoveAdsButtonScript.OnRemoveAdsPurchased += RemoveAdsSucceeded;
        RemoveAdsButtonScript.OnRemoveAdsButtonClicked += BuyRemoveAds;
        RestoreIAPButtonScript.OnProductRestored += RestoreRemoveAds;
        // Runs after RestoreRemoveAds is subscribed, so any OnProductRestored event this call
        // raises is handled.
        if (restoreIAP.GetComponent<RestoreIAPButtonScript>() != null)
        {
            restoreIAP.GetComponent<RestoreIAPButtonScript>().ButtonClicked();
        }

        graphicRaycaster.enabled = true;
        // Kinematic bodies ignore forces, so the menu pieces hold still until ExitMenu releases
        // them.
        foreach (Rigidbody2D body in menuBodies)
        {
            body.isKinematic = true;
        }
        menuHolder.gameObject.SetActive(true);

        // Clears the scale and rotation left by the wiggle loop or the purchase tween.
        removeAds.transform.localScale = new Vector3(1f, 1f, 1f);
        removeAds.transform.localRotation = Quaternion.identity;

        TapToPlayAnimation();

        // The shift is relative to current positions: the leaderboard and its text move 175 left,
        // and more games and its text move 175 right.
        if (SavedParameters.GetBool("RemoveAds"))
        {
            SetRestoreIAP(false);
            removeAds.gameObject.SetActive(false);
            removeAdsText.gameObject.SetActive(false);
            leaderboard.transform.localPosition = new Vector3(leaderboard.transform.localPosition.x - 175f, leaderboard.transform.localPosition.y, leaderboard.transform.localPosition.z);
            leaderboardText.transform.localPosition = new Vector3(leaderboardText.transform.localPosition.x - 175f, leaderboardText.transform.localPosition.y, leaderboardText.transform.localPosition.z);
            moreGames.transform.localPosition = new Vector3(moreGames.transform.localPosition.x + 175f, moreGames.transform.localPosition.y, moreGames.transform.localPosition.z);
            moreGamesText.transform.localPosition = new Vector3(moreGamesText.transform.localPosition.x + 175f, moreGamesText.transform.localPosition.y, moreGamesText.transform.localPosition.z);
        }
        else
        {
            SetRestoreIAP(true);
            RemoveAdsAnimation();
        }
        frenzyAnimator.ActivateFrenzyAnimator();
        ballAnimator.ActivateBallAnimator();
        menuSoundButton.SetImage();
        moreGamesFeaturingButton.Generate(false);
    }

    /// <summary>
    /// Menu starts no coroutines, so only the two loops and the two animators are stopped before
    /// the bodies are released.
    /// </summary>
    public void ExitMenu()
    {
        graphicRaycaster.enabled = false;
        tapToPlaySeq.Kill();
        removeAdsSeq.Kill();
        frenzyAnimator.DisableFrenzyAnimator();
        ballAnimator.DisableBallAnimator();
        foreach (Rigidbody2D body in menuBodies)
        {
            body.isKinematic = false;
            // Integer ranges exclude the top value, so forces are 5 to 9, torque is 10 to 29, and
            // the direction becomes -1 or +1, keeping the spin in the same direction as the push.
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
        QUADETRA.QUADETRAUtils.SingletonGO<TransitionManager>.Instance.DoMenu();
    }

    /// <summary>
    /// Undoes the subscriptions made in ActivateMenu, then hides the menu and restarts the game.
    /// </summary>
    public void DisableMenu()
    {
        RemoveAdsButtonScript.OnRemoveAdsPurchased -= RemoveAdsSucceeded;
        RemoveAdsButtonScript.OnRemoveAdsButtonClicked -= BuyRemoveAds;
        RestoreIAPButtonScript.OnProductRestored -= RestoreRemoveAds;
        menuHolder.gameObject.SetActive(false);
        QUADETRA.QUADETRAUtils.SingletonGO<GameManager>.Instance.RestartGame();
    }

    /// <summary>
    /// Resets to opaque white because a killed fade leaves partial alpha, then loops a 0.4 s fade
    /// to transparent and back after a 0.2 s delay.
    /// </summary>
    void TapToPlayAnimation()
    {
        tapToPlay.GetComponent<Text>().color = new Color(1, 1, 1, 1);
        tapToPlaySeq = DOTween.Sequence();
        tapToPlaySeq.Append(tapToPlay.GetComponent<Text>().DOColor(new Color(1f, 1f, 1f, 0f), 0.4f).SetEase(Ease.Linear));
        tapToPlaySeq.SetDelay(0.2f).SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// After a 3 s wait, one cycle grows the button to 1.5 and back, turns it 90 degrees and dips
    /// the text 75 units. The button is not clickable during the cycle, and OnComplete rebuilds the
    /// next cycle.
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
        // Starting at 0.2 s, the shrink and the text's return follow the growth and dip while the
        // 0.4 s rotation finishes.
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
        ExitMenu();
    }

    /// <summary>
    /// Clicks are disabled until the 0.2 s shake completes, so repeated taps during it do nothing.
    /// </summary>
    public void ButtonAnimation(Button button)
    {
        QUADETRA.QUADETRAUtils.SingletonGO<SoundManager>.Instance.PlaySound(QUADETRA.QUADETRAUtils.SingletonGO<SoundManager>.Instance.buttonHit);
        button.interactable = false;
        button.transform.DOShakePosition(0.2f, 15f, 40).OnComplete(() => { button.interactable = true; });
        button.transform.DOPunchScale(new Vector3(0.05f, 0.05f, 0), 0.2f, 10);
    }

    /// <summary>
    /// Only the product id "fb_removeads" triggers the purchased layout.
    /// </summary>
    public void RestoreRemoveAds(string productId)
    {
        if (productId == "fb_removeads")
        {
            RemoveAdsSucceeded(true);
        }
    }

    /// <summary>
    /// Blocks input and shows the wait overlay until RemoveAdsSucceeded or RemoveAdsFailed restores
    /// both.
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
    /// This handler takes both purchase results and restores; if the saved flag is already set,
    /// nothing changes.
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
        removeAdsText.transform.DOScale(0f, 0.25f).OnComplete(() => {
            removeAds.gameObject.SetActive(false);
            removeAdsText.gameObject.SetActive(false);
        });
        // X targets are read now, so the buttons slide 175 apart from their current spots over
        // 0.25 s.
        leaderboard.transform.DOLocalMoveX(leaderboard.transform.localPosition.x - 175f, 0.25f);
        leaderboardText.transform.DOLocalMoveX(leaderboardText.transform.localPosition.x - 175f, 0.25f);
        moreGames.transform.DOLocalMoveX(moreGames.transform.localPosition.x + 175f, 0.25f);
        moreGamesText.transform.DOLocalMoveX(moreGamesText.transform.localPosition.x + 175f, 0.25f);

        QUADETRA.QUADETRAUtils.SingletonGO<GameManager>.Instance.BuyRemoveAds();
        SetRestoreIAP(false);
    }

    /// <summary>
    /// Disables the restore button with noAdsSprite, or enables it with restoreIAPSprite.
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
