/*
 * Sizes and places four playfield walls and passes state changes on to them: setup, explosion,
 * activation, temporary enlargement, frenzy and darkness. Sizes come from BoundariesManager's
 * screen size and GameManager's scaleFactor. The vertical limit wallBoundary is recomputed
 * whenever the walls are reset or activated. Movement goes through leftWall alone. The
 * larger-walls effect is tracked in GameManager.isLargerWalls and ended by a 10-second Invoke,
 * which ActivateWalls and ActivateWallFrenzy cancel.
 */
using UnityEngine;
using QUADETRAUtils = QUADETRA.QUADETRAUtils;

public class WallManager : QUADETRA.QUADETRAUtils.SingletonGO<WallManager> {

	// -------------------- variables -------------------- //

	public float wallSize;

	// moving walls when pause ball
	public float wallSizeToAdd;
	public float wallSpeed;
	public float wallMoveFactor;

	// wall boundaries
	public float wallBoundary;
	public float wallBoundaryPlus;

	// walls
	public Wall leftWall;
	public Wall rightWall;
	public Wall topWall;
	public Wall bottomWall;

	// wall boundaries
	public GameObject topWallBoundaryPoint;
	public GameObject bottomWallBoundaryPoint;

// -------------------- init -------------------- /

	public void InitWallManager() {
		// wallSize and wallSizeToAdd are 80% and 20% of twice the screen width, times scaleFactor,
		// so together they span twice the screen width. A width of 5 and a scale factor of 1 give
		// 8 and 2.
		wallSize = (QUADETRAUtils.SingletonGO<BoundariesManager>.Instance.screenWidth * 2f) * 0.8f * QUADETRAUtils.SingletonGO<GameManager>.Instance.scaleFactor;
		wallSizeToAdd = (QUADETRAUtils.SingletonGO<BoundariesManager>.Instance.screenWidth * 2f) * 0.2f * QUADETRAUtils.SingletonGO<GameManager>.Instance.scaleFactor;
		wallSpeed = 37.5f;
		wallMoveFactor = 0.75f;

		// Centres the manager vertically on gameCenterPoint, and the four walls start hidden.
		transform.localPosition = new Vector3(0f, QUADETRAUtils.SingletonGO<BoundariesManager>.Instance.gameCenterPoint, 0f);
		ResetWallBoundary();
		rightWall.gameObject.SetActive(false);
		leftWall.gameObject.SetActive(false);
		topWall.gameObject.SetActive(false);
		bottomWall.gameObject.SetActive(false);
	}

	public void ExpandWallsToFullScreen() {
		transform.localPosition = new Vector3(0f, QUADETRAUtils.SingletonGO<BoundariesManager>.Instance.gameCenterPoint, 0f);
		ResetWallBoundary();
	}

	public void ResetWallBoundary() {
		// Simplifies to width + height - leftWall.wallOffset - eatenSurface/2; width 5, height 9,
		// offset 0.5 and eatenSurface 1 give 13. Only leftWall's offset is read.
		wallBoundary = QUADETRAUtils.SingletonGO<BoundariesManager>.Instance.screenWidth * 2f 
					 + QUADETRAUtils.SingletonGO<BoundariesManager>.Instance.screenHeight 
					 - QUADETRAUtils.SingletonGO<BoundariesManager>.Instance.screenWidth 
					 - leftWall.wallOffset
					 - (QUADETRAUtils.SingletonGO<BoundariesManager>.Instance.eatenSurface / 2f);
		wallBoundaryPlus = wallBoundary + 0.01f;
		// The two boundary points mirror each other at plus and minus wallBoundary around the
		// manager's centre.
		topWallBoundaryPoint.transform.localPosition = new Vector3(0f, wallBoundary, 0f);
		bottomWallBoundaryPoint.transform.localPosition = new Vector3(0f, -wallBoundary, 0f);
	}

// -------------------- wall movement -------------------- //

	public void MoveWalls(int moveDirection) {
		leftWall.MoveMainWall(moveDirection);
	}

	public void StopMovingWalls() {
		if (leftWall.isMoving) 
			leftWall.MoveMainEnded();
	}

// -------------------- explode walls -------------------- //

	public void ExplodeWalls() {
		rightWall.ExplodeWall();
		leftWall.ExplodeWall();
		bottomWall.ExplodeWall();
		topWall.ExplodeWall();
	}

// -------------------- wall powerup -------------------- //

	public void ActivateWalls() {
		// Cancels a pending shrink so a running larger-walls timer cannot act on the freshly
		// initialised walls.
		CancelInvoke("DisableLargerWalls");
		rightWall.InitWall();
		bottomWall.InitWall();
		topWall.InitWall();
		leftWall.InitWall();
		ResetWallBoundary();
		leftWall.InitWithHorizontalWalls();
	}

	public void ActivateLargerWalls() {
		// No enlargement happens while the ball is paused, while the walls are already enlarged,
		// or during frenzy. Because of the isLargerWalls check, a second pickup does not extend
		// the running 10 s timer.
		if (QUADETRAUtils.SingletonGO<BallManager>.Instance.pauseBall)
			return;
		if (QUADETRAUtils.SingletonGO<GameManager>.Instance.isLargerWalls)
			return;
		if (QUADETRAUtils.SingletonGO<GameManager>.Instance.isFrenzy)
			return;
		QUADETRAUtils.SingletonGO<GameManager>.Instance.isLargerWalls = true;
		rightWall.EnlargeWall();
		leftWall.EnlargeWall();
		topWall.EnlargeWall();
		bottomWall.EnlargeWall();
		// disable larger walls
		CancelInvoke("DisableLargerWalls");
		Invoke("DisableLargerWalls", 10f);
	}

	public void DisableLargerWalls() {
		QUADETRAUtils.SingletonGO<GameManager>.Instance.isLargerWalls = false;
		rightWall.MinimizeWall();
		leftWall.MinimizeWall();
		topWall.MinimizeWall();
		bottomWall.MinimizeWall();
	}

	public void ActivateWallFrenzy() {
		// Cancelling the timer stops DisableLargerWalls from minimizing the frenzy walls.
		// isLargerWalls is not changed here.
		CancelInvoke("DisableLargerWalls");
		rightWall.FrenzyWall();
		leftWall.FrenzyWall();
		topWall.FrenzyWall();
		bottomWall.FrenzyWall();
	}

	// -------------------- darkness -------------------- //

	public void ActivateDarknessWalls() {
		rightWall.ActivateDarknessWall();
		leftWall.ActivateDarknessWall();
		topWall.ActivateDarknessWall();
		bottomWall.ActivateDarknessWall();
	}

	public void DisableDarknessWalls() {
		rightWall.DisableDarknessWall();
		leftWall.DisableDarknessWall();
		topWall.DisableDarknessWall();
		bottomWall.DisableDarknessWall();
	}

}
