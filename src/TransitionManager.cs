/*
 * Covers the screen with a grid of square sprites and animates them with DOTween to hide scene
 * changes: colour swaps during play, the menu and game over screens, and a two-pass new-highscore
 * effect. The grid is built once in Awake and kept in squareList. Every pass activates the
 * squares, tweens each one, and attaches its completion callback to the list's last element. In
 * the delayed styles, that element also has the largest start delay. The list is reversed by
 * DoTransition and between the two highscore passes, so successive sweeps run from alternating
 * ends of the grid.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using QUADETRAUtils = QUADETRA.QUADETRAUtils;

public class TransitionManager : QUADETRA.QUADETRAUtils.SingletonGO<TransitionManager> {

	// sprites
	public Sprite squareSprite;

	// ui
	private float squareWidth;
	/// <summary>
	/// Holds every grid square. The last element is the square whose tween carries the pass's
	/// completion callback, and the order flips on each DoTransition call and in FinishHighscore.
	/// </summary>
	private List<GameObject> squareList;

	// gameplay
	public bool inTransition;
	// menu transition
	private int currMenuTransitionLineIndex;
	/// <summary>
	/// Start delay of the current column in a menu or game over pass. It grows by 0.05 seconds each
	/// time the column number changes.
	/// </summary>
	private float lastMenuTransitionDelay;

	// -------------------- init -------------------- //

	void Awake() {
		InitTransitionManager();
	}

	/// <summary>
	/// Builds (2W+2)×(2H+2) squares, where W and H are the screen width and height rounded to whole
	/// units; W=3, H=5 gives 8×12 = 96 squares. The inner loop runs over k, so the list holds the
	/// grid column by column. Each square sits at (j-0.5, k-0.5) with z 15, sorting order 2 and
	/// scale zero, so it stays invisible until a transition scales it up.
	/// </summary>
	public void InitTransitionManager() {
		squareList = new List<GameObject>();
		// create squares
		int screenWidth 	= Mathf.RoundToInt(QUADETRAUtils.SingletonGO<BoundariesManager>.Instance.screenWidth);
		int screenHeight 	= Mathf.RoundToInt(QUADETRAUtils.SingletonGO<BoundariesManager>.Instance.screenHeight);
		for (int j=-screenWidth; j<screenWidth+2; ++j) {
			for (int k=-screenHeight; k<screenHeight+2; ++k) {
				// Names keep only the absolute values of j and k, so columns j and -j share a name
				// part. TransitionMenu later parses the first number back out of this name.
				GameObject square = new GameObject("Square_" + Mathf.Abs(j) + "_" + Mathf.Abs(k));
				square.AddComponent<SpriteRenderer>();
				square.GetComponent<SpriteRenderer>().sprite = squareSprite;
				square.GetComponent<SpriteRenderer>().sortingOrder = 2;
				square.transform.position = new Vector3(j - 0.5f, k - 0.5f, 15f);
				square.transform.localScale = Vector3.zero;
				square.transform.SetParent(transform);
				squareList.Add(square);
			}
		}
	}

	// -------------------- do transition -------------------- //

	public void DoTransition(Color32 startColor, Color32 targetColor) {
		// Only this method and DoHighscore skip the call while a transition is running.
		// inTransition is cleared only by DisableSquares or FinishHighscore.
		if (inTransition)
			return;
		// Reversing before each pass starts the sweep from the opposite end to the previous
		// DoTransition and changes which end square carries the completion callback.
		squareList.Reverse();
		if (squareList.Count > 0) {
			inTransition = true;
			GameObject squareTo = squareList[squareList.Count-1];
			float delay = 0f;
			// Integer Random.Range excludes the upper bound, so randomTransitionType is 0 to 10
			// and baseTransition is 0 to 7. For types 0 to 8 every square uses the same
			// baseTransition. Type 9 rerolls a delayed style (4 to 7) per square and type 10 an
			// undelayed style (0 to 3), giving a mixed grid.
			int randomTransitionType = Random.Range(0, 11);
			int baseTransition = Random.Range(0, 8);
			foreach (GameObject square in squareList) {
				// Delay grows by 1 ms per square, so with 96 squares the last one starts 0.096 s
				// after the first in the delayed styles. The undelayed styles ignore it.
				delay += 0.001f;
				if (randomTransitionType == 9)
					baseTransition = Random.Range(4, 8);
				if (randomTransitionType == 10)
					baseTransition = Random.Range(0, 4);
				ChooseTransition(baseTransition, delay, square, targetColor, squareTo);
			}
		}
	}

	/// <summary>
	/// Runs the column-by-column sweep shared with DoMenu and, once the last square finishes,
	/// closes the game over screen through DisableGameover.
	/// </summary>
	public void DoGameover() {
		if (squareList.Count > 0) {
			inTransition = true;
			GameObject squareTo = squareList[squareList.Count-1];
			currMenuTransitionLineIndex = 1337;
			lastMenuTransitionDelay = 0f;
			// start transition
			foreach (GameObject square in squareList) {
				TransitionMenu(square, squareTo, true);
			}
		}
	}

	/// <summary>
	/// Same sweep as DoGameover, but the last square's callback closes the menu instead.
	/// </summary>
	public void DoMenu() {
		if (squareList.Count > 0) {
			inTransition = true;
			GameObject squareTo = squareList[squareList.Count-1];
			currMenuTransitionLineIndex = 1337;
			lastMenuTransitionDelay = 0f;
			// start transition
			foreach (GameObject square in squareList) {
				TransitionMenu(square, squareTo);
			}
		}
	}

	/// <summary>
	/// The first pass (finish false) covers the screen in random obstacle colours, shows the new
	/// highscore and shrinks the squares. One second later FinishHighscore starts the finish pass,
	/// which runs in reverse order, hides the highscore and deactivates the squares.
	/// </summary>
	public void DoHighscore(bool finish=false) {
		if (inTransition)
			return;
		if (squareList.Count > 0) {
			inTransition = true;
			GameObject squareTo = squareList[squareList.Count-1];
			float delay = 0f;
			foreach (GameObject square in squareList) {
				delay += 0.001f;
				TransitionHighscore(delay, square, squareTo, finish);
			}
		}
	}

	// -------------------- transition -------------------- //

	void ChooseTransition(int transitionIndex, float tweenDelay, GameObject square, Color32 targetColor, GameObject lastSquare) {
		// Indices 0 to 3 start at once, and 4 to 7 are the same four styles waiting for
		// tweenDelay. Any other index leaves the square untouched.
		switch (transitionIndex) {
			case 0:
				TransitionNormalScale(square, targetColor, lastSquare);
				break;
			case 1:
				TransitionScaleAndRotate(square, targetColor, lastSquare);
				break;
			case 2:
				TransitionVerticalLine(square, targetColor, lastSquare);
				break;
			case 3:
				TransitionHorizontalLine(square, targetColor, lastSquare);
				break;
			// delays
			case 4:
				TransitionNormalScaleDelay(tweenDelay, square, targetColor, lastSquare);
				break;
			case 5:
				TransitionScaleAndRotateDelay(tweenDelay, square, targetColor, lastSquare);
				break;
			case 6:
				TransitionVerticalLineDelay(tweenDelay, square, targetColor, lastSquare);
				break;
			case 7:
				TransitionHorizontalLineDelay(tweenDelay, square, targetColor, lastSquare);
				break;
		}
	}

	// -------------------- disable squares -------------------- //

	void DisableSquares() {
		// Ends every pass: deactivating all squares and clearing inTransition lets DoTransition
		// and DoHighscore start again.
		if (squareList.Count > 0) {
			foreach (GameObject square in squareList) {
				square.gameObject.SetActive(false);
			}
		}
		inTransition = false;
	}

	void DisableMenu() {
		DisableSquares();
		QUADETRAUtils.SingletonGO<GameManager>.Instance.menu.DisableMenu();
	}

	void DisableGameover() {
		DisableSquares();
		QUADETRAUtils.SingletonGO<GameManager>.Instance.gameover.DisableGameover();
	}

	// -------------------- menu transition -------------------- //

	void TransitionMenu(GameObject square, GameObject lastSquare, bool isGameover=false) {
		square.gameObject.SetActive(true);
		square.transform.localRotation = Quaternion.identity;
		square.transform.localScale = Vector3.zero;
		square.GetComponent<SpriteRenderer>().color = Color.white;

		Sequence s = DOTween.Sequence();
		// delay trick with last menu transition delay
		if (int.Parse(square.name.Split('_')[1]) != currMenuTransitionLineIndex) {
			currMenuTransitionLineIndex = int.Parse(square.name.Split('_')[1]);
			lastMenuTransitionDelay += 0.05f;
		}
		s.SetDelay(lastMenuTransitionDelay);
		s.Append(square.transform.DOScale(1f, 0.5f).SetEase(Ease.Linear));
		// Join starts the colour tween together with the scale, so each square grows over 0.5 s
		// while fading from white to the reset colour over 0.75 s. The appended callback fires
		// once both tweens have ended.
		s.Join(square.GetComponent<SpriteRenderer>().DOColor(ColorManager.ResetColor(), 0.75f).SetEase(Ease.Linear));
		// Only the last square, which sits in the last column and so has the largest delay, resets
		// the background and closes the screen.
		if (square.Equals(lastSquare)) {
			s.AppendCallback(delegate {
				QUADETRAUtils.SingletonGO<GameManager>.Instance.background.ResetBackground();
				if (isGameover)
					DisableGameover();
				else
					DisableMenu();
			});
		}
	}

	// -------------------- highscore transition -------------------- //

	void TransitionHighscore(float tweenDelay, GameObject square, GameObject lastSquare, bool finish=false) {
		square.gameObject.SetActive(true);
		square.transform.localRotation = Quaternion.identity;
		square.transform.localScale = Vector3.zero;
		// In the finish pass the colour is left alone, so squares keep the colour picked in the
		// first pass.
		if (!finish)
			square.GetComponent<SpriteRenderer>().color = ColorManager.ChooseRandomObstacleColor();
		// transition in
		Sequence s = DOTween.Sequence();
		s.SetDelay(tweenDelay);
		s.Append(square.transform.DOScale(1f, 0.5f).SetEase(Ease.Linear));
		// Each square waits, grows for 0.5 s and shrinks for 0.5 s. The last square additionally
		// runs a callback after growing and another after shrinking.
		if (square.Equals(lastSquare)) {
			s.AppendCallback(delegate {
				if (!finish)
					QUADETRAUtils.SingletonGO<GameManager>.Instance.ShowNewHighscore();
				else
					QUADETRAUtils.SingletonGO<GameManager>.Instance.DisableNewHighscore();
			});
		}
		// transition out
		s.Append(square.transform.DOScale(0f, 0.5f).SetEase(Ease.Linear));
		if (square.Equals(lastSquare)) {
			// disable squares or continue transition
			s.AppendCallback(delegate {
				// Invoke by name waits 1 s while the squares sit at scale zero. The finish pass
				// starts only through FinishHighscore.
				if (!finish)
					Invoke("FinishHighscore", 1f);
				else
					DisableSquares();
			});
		}
	}

	void FinishHighscore() {
		// DoHighscore returns early while inTransition is set, so the flag is cleared first. The
		// reversal makes the finish pass start from the end where the first pass stopped.
		inTransition = false;
		squareList.Reverse();
		DoHighscore(true);
	}

	// -------------------- normal transition -------------------- //

	void TransitionNormalScale(GameObject square, Color32 targetColor, GameObject lastSquare) {
		square.gameObject.SetActive(true);
		square.transform.localRotation = Quaternion.identity;
		square.transform.localScale = Vector3.zero;
		square.GetComponent<SpriteRenderer>().color = targetColor;
		Sequence s = DOTween.Sequence();
		s.Append(square.transform.DOScale(1f, 0.5f).SetEase(Ease.Linear));
		if (square.Equals(lastSquare)) {
			// When the last square is fully grown the screen is covered, so the background is set
			// to targetColor underneath before the squares are hidden.
			s.AppendCallback(delegate {
				QUADETRAUtils.SingletonGO<GameManager>.Instance.background.SetBackgroundManually(targetColor);
				DisableSquares();
			});
		}
	}

	void TransitionScaleAndRotate(GameObject square, Color32 targetColor, GameObject lastSquare) {
		square.gameObject.SetActive(true);
		square.transform.localRotation = Quaternion.identity;
		square.transform.localScale = Vector3.zero;
		square.GetComponent<SpriteRenderer>().color = targetColor;
		Sequence s = DOTween.Sequence();
		s.Append(square.transform.DOScale(1f, 0.5f).SetEase(Ease.Linear));
		// Insert at time 0 runs the rotation alongside the scale. LocalAxisAdd spins a full 360°
		// around Z from identity, so each square ends upright.
		s.Insert(0f, square.transform.DOLocalRotate(new Vector3(0f, 0f, 360f), 0.5f, RotateMode.LocalAxisAdd));
		if (square.Equals(lastSquare)) {
			s.AppendCallback(delegate {
				QUADETRAUtils.SingletonGO<GameManager>.Instance.background.SetBackgroundManually(targetColor);
				DisableSquares();
			});
		}
	}

	// -------------------- tweendelays -------------------- //

	void TransitionScaleAndRotateDelay(float tweenDelay, GameObject square, Color32 targetColor, GameObject lastSquare) {
		square.gameObject.SetActive(true);
		square.transform.localRotation = Quaternion.identity;
		square.transform.localScale = Vector3.zero;
		square.GetComponent<SpriteRenderer>().color = targetColor;
		Sequence s = DOTween.Sequence();
		s.SetDelay(tweenDelay);
		s.Append(square.transform.DOScale(1f, 0.5f).SetEase(Ease.Linear));
		s.Insert(0f, square.transform.DOLocalRotate(new Vector3(0f, 0f, 360f), 0.5f, RotateMode.LocalAxisAdd));
		if (square.Equals(lastSquare)) {
			s.AppendCallback(delegate {
				QUADETRAUtils.SingletonGO<GameManager>.Instance.background.SetBackgroundManually(targetColor);
				DisableSquares();
			});
		}
	}

	void TransitionNormalScaleDelay(float tweenDelay, GameObject square, Color32 targetColor, GameObject lastSquare) {
		square.gameObject.SetActive(true);
		square.transform.localRotation = Quaternion.identity;
		square.transform.localScale = Vector3.zero;
		square.GetComponent<SpriteRenderer>().color = targetColor;
		Sequence s = DOTween.Sequence();
		s.SetDelay(tweenDelay);
		s.Append(square.transform.DOScale(1f, 0.5f).SetEase(Ease.Linear));
		if (square.Equals(lastSquare)) {
			s.AppendCallback(delegate {
				QUADETRAUtils.SingletonGO<GameManager>.Instance.background.SetBackgroundManually(targetColor);
				DisableSquares();
			});
		}
	}

	void TransitionHorizontalLine(GameObject square, Color32 targetColor, GameObject lastSquare) {
		square.gameObject.SetActive(true);
		square.transform.localRotation = Quaternion.identity;
		// Starting at Y scale 0 and tweening only Y makes each square open from a horizontal
		// strip, growing up and down.
		square.transform.localScale = new Vector3(1f, 0f, 1f);
		square.GetComponent<SpriteRenderer>().color = targetColor;
		Sequence s = DOTween.Sequence();
		s.Append(square.transform.DOScaleY(1f, 0.5f).SetEase(Ease.Linear));
		if (square.Equals(lastSquare)) {
			s.AppendCallback(delegate {
				QUADETRAUtils.SingletonGO<GameManager>.Instance.background.SetBackgroundManually(targetColor);
				DisableSquares();
			});
		}
	}

	void TransitionHorizontalLineDelay(float tweenDelay, GameObject square, Color32 targetColor, GameObject lastSquare) {
		square.gameObject.SetActive(true);
		square.transform.localRotation = Quaternion.identity;
		square.transform.localScale = new Vector3(1f, 0f, 1f);
		square.GetComponent<SpriteRenderer>().color = targetColor;
		Sequence s = DOTween.Sequence();
		s.SetDelay(tweenDelay);
		s.Append(square.transform.DOScaleY(1f, 0.5f).SetEase(Ease.Linear));
		if (square.Equals(lastSquare)) {
			s.AppendCallback(delegate {
				QUADETRAUtils.SingletonGO<GameManager>.Instance.background.SetBackgroundManually(targetColor);
				DisableSquares();
			});
		}
	}

	void TransitionVerticalLine(GameObject square, Color32 targetColor, GameObject lastSquare) {
		square.gameObject.SetActive(true);
		square.transform.localRotation = Quaternion.identity;
		// Mirror of the horizontal style: only X grows, so squares open sideways from a vertical
		// strip.
		square.transform.localScale = new Vector3(0f, 1f, 1f);
		square.GetComponent<SpriteRenderer>().color = targetColor;
		Sequence s = DOTween.Sequence();
		s.Append(square.transform.DOScaleX(1f, 0.5f).SetEase(Ease.Linear));
		if (square.Equals(lastSquare)) {
			s.AppendCallback(delegate {
				QUADETRAUtils.SingletonGO<GameManager>.Instance.background.SetBackgroundManually(targetColor);
				DisableSquares();
			});
		}
	}

	void TransitionVerticalLineDelay(float tweenDelay, GameObject square, Color32 targetColor, GameObject lastSquare) {
		square.gameObject.SetActive(true);
		square.transform.localRotation = Quaternion.identity;
		square.transform.localScale = new Vector3(0f, 1f, 1f);
		square.GetComponent<SpriteRenderer>().color = targetColor;
		Sequence s = DOTween.Sequence();
		s.SetDelay(tweenDelay);
		s.Append(square.transform.DOScaleX(1f, 0.5f).SetEase(Ease.Linear));
		if (square.Equals(lastSquare)) {
			s.AppendCallback(delegate {
				QUADETRAUtils.SingletonGO<GameManager>.Instance.background.SetBackgroundManually(targetColor);
				DisableSquares();
			});
		}
	}

}
