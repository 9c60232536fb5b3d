/*
 * Owns the balls it spawns and the intro cube, spawning them from the object pool under this
 * object's transform and keeping the balls in ballsList so game-wide effects (pause, wrecking,
 * darkness, frenzy) reach each one. ballSpeed is shared tuning state that SetBallSpeed nudges in
 * 0.5 steps. Frenzy multiplies it by ten and stores the earlier value so DisableFrenzyBall can
 * restore it plus any nudges made meanwhile. CheckResetGame and RemoveBall are the ways a ball
 * leaves play, and losing the last ball restarts the round through GameManager. InitBallManager
 * has to run before the other methods, because it creates the list they iterate.
 */
using UnityEngine;
using System.Collections.Generic;
using QUADETRA;
using QUADETRAUtils = QUADETRA.QUADETRAUtils;

public class BallManager : QUADETRAUtils.SingletonGO<BallManager>
{
    /// <summary>
    /// Step applied to ballSpeed on each SetBallSpeed call, and also to speedAmountToAdd while
    /// frenzy is on.
    /// </summary>
    private const float BALL_SPEED_INCREASE_FACTOR = 0.5f;

    public List<Ball> ballsList;

    // Ball speed
    public float ballSpeed;

    // Ball affected by walls
    public bool isBallAffectedByWalls;

    // Ball Pause
    public bool pauseBall;

    //Ball speed in frenzy
    private float currBallSpeed;
    /// <summary>
    /// Speed from before frenzy began; DisableFrenzyBall rebuilds ballSpeed from it and then zeroes
    /// it.
    /// </summary>
    private float prevBallSpeed;
    /// <summary>
    /// Net of SetBallSpeed changes made during frenzy, so they outlast the tenfold frenzy speed.
    /// Example: 8 becomes 80 on frenzy, two increases make it 81 and this 1, and ending frenzy
    /// gives 8 + 1 = 9.
    /// </summary>
    private float speedAmountToAdd;

    /// <summary>
    /// Intro cube currently shown, or null; RecycleInitCube returns it to the pool and clears the
    /// reference so it is never recycled twice.
    /// </summary>
    private GameObject currInitCube;

    // Init the Ball Manager
    public void InitBallManager()
    {
        ballSpeed = 8f;
        isBallAffectedByWalls = false;
        // Every other method iterates or adds to this list, so it must exist before they are
        // called.
        ballsList = new List<Ball>();
    }

    // Reset the Ball Manager
    public void ResetBallManager()
    {
        // Balls go back to the pool before pause and speed are restored, leaving an empty list and
        // the starting speed of 8 for the next round.
        BallManager.Instance.DestroyBalls();
        RecycleInitCube();

        pauseBall = false;
        ballSpeed = 8f;
    }

    // Set the ball speed
    public void SetBallSpeed(bool positive)
    {
        if (positive)
        {
            ballSpeed += BALL_SPEED_INCREASE_FACTOR;
        }   
        else
        {
            ballSpeed -= BALL_SPEED_INCREASE_FACTOR;
        }

        if (GameManager.Instance.isFrenzy)
        {
            if (positive)
            {
                speedAmountToAdd += BALL_SPEED_INCREASE_FACTOR;
            }
            else
            {
                speedAmountToAdd -= BALL_SPEED_INCREASE_FACTOR;
            }
        }
    }

    // Check if ball touched the bottom, if yes, reset game
    public void CheckResetGame(GameObject colBall)
    {
        // The ball is recycled first; whether it is only dropped from the list or the whole list
        // is cleared depends on whether it was the last one.
        colBall.Recycle();
        // Prevent ball to recycle itself while iterating
        if (ballsList.Count > 1)
        {
            ballsList.Remove(colBall.GetComponent<Ball>());
        }
        else
        {
            // Clear list
            ballsList.Clear();

            // Losing the last ball in the first round does not reset the game: the score is reset,
            // readySetGo is reinitialised and a new intro cube appears. Later rounds hand over to
            // GameManager.ResetGame, except during frenzy.
            if (GameManager.Instance.isFirstRound)
            {
                GameManager.Instance.ResetScore();
                GameManager.Instance.readySetGo.InitReadySetGo();
                ActivateInitCube();
            }
            else
            {
                // Don't reset game if frenzy is on and player has lost
                if (GameManager.Instance.isFrenzy)
                    return;

                GameManager.Instance.ResetGame();
            }
        }


    }

    // Destroy all balls from the list
    public void DestroyBalls()
    {
        // Every ball is recycled, then the list is cleared once after the loop, since removing
        // entries inside foreach would throw.
        if (ballsList.Count > 0)
        {
            foreach (Ball currBall in ballsList)
            {
                currBall.gameObject.Recycle();
            }
            ballsList.Clear();
        }
    }

	// Activate wrecking balls power up
	public void ActivateWreckingBalls()
	{
        // Does nothing while balls are paused or wrecking is already active, so a second pickup
        // neither repeats the activation nor extends the 10 second timer.
        if (BallManager.Instance.pauseBall)
            return;

        // Only if wrecking balls are not already active
        if (GameManager.Instance.isWreckingBall)
            return;

        GameManager.Instance.isWreckingBall = true;
		if (ballsList.Count > 0)
		{
			foreach (Ball currBall in ballsList)
			{
				currBall.ActivateWreckingBall();
			}
		}

        // The current obstacle may be null between encounters, so it is checked before being told.
        if (GameManager.Instance.currentObstacle != null)
        {
            GameManager.Instance.currentObstacle.GetComponent<EncounterHolder>().SetWreckingBall(true);
        }

		// Drops any pending call before scheduling DisableWreckingBalls 10 seconds later, so at
		// most one is queued; the method is named by string, so renaming it breaks this without a
		// compile error.
		CancelInvoke("DisableWreckingBalls");
		Invoke("DisableWreckingBalls", 10f);
	}

	// Disable wrecking balls power up
	public void DisableWreckingBalls()
	{
		if (ballsList.Count > 0)
		{
			foreach (Ball currBall in ballsList)
			{
				currBall.DisableWreckingBall();
			}
		}

        if (GameManager.Instance.currentObstacle != null)
        {
            GameManager.Instance.currentObstacle.GetComponent<EncounterHolder>().SetWreckingBall(false);
        }

        // The flag is cleared last, after balls and obstacle are reset, which lets
        // ActivateWreckingBalls run again.
        GameManager.Instance.isWreckingBall = false;
	}

    // Activate additional ball power up
    public void ActivateAdditionalBall()
    {
        // Spawned at the origin, and unlike ActivateInitBall no velocity is given here.
        GameObject initBall = ObjectPool.instance.startupPools [64].prefab.Spawn (Vector3.zero, Quaternion.identity);

        initBall.transform.SetParent (this.transform);
        ballsList.Add (initBall.GetComponent<Ball> ());
    }

    // Intro Cube
    public void ActivateInitCube ()
    {
        SoundManager.Instance.PlaySound (SoundManager.Instance.cubeAppearance, 1f);

        currInitCube = ObjectPool.instance.startupPools [68].prefab.Spawn (Vector3.zero, Quaternion.identity);
        currInitCube.transform.SetParent (this.transform);
    }

    public void RecycleInitCube ()
    {
        if (currInitCube != null)
        {
            currInitCube.Recycle ();
            currInitCube = null;
        }
    }

    public void ActivateInitBall (Vector3 worldPos)
    {
        GameObject initBall = ObjectPool.instance.startupPools[65].prefab.
            Spawn(new Vector3(worldPos.x, worldPos.y, 210f), Quaternion.identity);

        initBall.transform.SetParent(this.transform);
        ballsList.Add(initBall.GetComponent<Ball>());

        // Give ball a random velocity
        int randDir = Random.Range(0, 2);

        if (randDir == 0)
            randDir = -1;

        // The float overload includes both bounds, so the sideways part is 0.1 to 0.26 while the
        // upward part is fixed at 0.5. Example: randDir 0 becomes -1 and randSide 0.2 gives a
        // velocity of (-0.2, 0.5), up and to the left.
        float randSide = Random.Range(0.1f, 0.26f);

        Vector2 initVelocity = new Vector2(randSide * randDir, 0.5f);

        initBall.GetComponent<Ball>().ResetDuplicateBall(initVelocity);
    }

    // Spawn extra balls around the given ball
    public void ActivateSpecialBalls(GameObject currBall)
    {
        // Skipped while balls are paused.
        if (BallManager.Instance.pauseBall)
            return;


        // Spawns four clones one unit away on each diagonal of currBall, each added to the list
        // and given currBall's current velocity; currBall itself stays in play.
        for (int i = 0; i < 4; i++)
        {
            Vector3 offsetVector = Vector3.zero;

            switch (i)
            {
                // Top right
                case 0:
                {
                        offsetVector = new Vector3(currBall.transform.position.x + 1f, 
                            currBall.transform.position.y + 1f, 210f);
                    break;
                }

                //Bottom right
                case 1:
                {
                        offsetVector = new Vector3(currBall.transform.position.x + 1f,
                            currBall.transform.position.y - 1f, 210f);
                    break;
                }

                //Top left
                case 2:
                {
                        offsetVector = new Vector3(currBall.transform.position.x - 1f,
                            currBall.transform.position.y + 1f, 210f);
                    break;
                }

                //Bottom left
                case 3:
                {
                        offsetVector = new Vector3(currBall.transform.position.x - 1f,
                            currBall.transform.position.y - 1f, 210f);
                    break;
                }
            }

            GameObject initBall = ObjectPool.instance.startupPools[65].prefab.Spawn(offsetVector, Quaternion.identity);
            initBall.transform.SetParent(this.transform);
            ballsList.Add(initBall.GetComponent<Ball>());
            initBall.GetComponent<Ball>().ResetDuplicateBall(currBall.GetComponent<Ball>().ballBody.velocity);
        }
    }

    // Destroy particular Ball
    public void RemoveBall(GameObject colBall)
    {
        // Removed from the list before recycling; a ball that is not in the list is still
        // recycled.
        ballsList.Remove(colBall.GetComponent<Ball>());
        colBall.Recycle();
    }

    // Pause Balls
    public void PauseBalls()
    {
        // The flag is set before the loop, and ActivateWreckingBalls and ActivateSpecialBalls
        // refuse to act while it is true.
        pauseBall = true;

        // Pause ball
        if (ballsList.Count > 0)
        {
            foreach (Ball currBall in ballsList)
            {
                currBall.PauseBall();
            }
        }
    }

    // Unpause Balls
    public void UnpauseBalls()
    {
        pauseBall = false;

        if (ballsList.Count > 0)
        {
            foreach (Ball currBall in ballsList)
            {
                currBall.UnpauseBall();
            }
        }
    }

    // Alter's speed when in darkness
    public void ActivateDarknessBalls()
    {
        if (ballsList.Count > 0)
        {
            foreach (Ball currBall in ballsList)
            {
                currBall.ActivateDarknessBall();
            }
        }
    }

    // Disables darkness 
    public void DisableDarknessBalls()
    {
        if (ballsList.Count > 0)
        {
            foreach (Ball currBall in ballsList)
            {
                currBall.DisableDarknessBall();
            }
        }
    }

    public void ActivateFrenzyBall()
    {
        // Must be paired with one DisableFrenzyBall call, since prevBallSpeed holds the only copy
        // of the speed before the tenfold boost.
        prevBallSpeed = ballSpeed;
        ballSpeed = ballSpeed * 10f;

        if (ballsList.Count > 0)
        {
            foreach (Ball currBall in ballsList)
            {
                currBall.SetCollisionMode();
            }
        }
    }

    public void DisableFrenzyBall()
    {
        // Restores the pre-frenzy speed plus changes made during frenzy, then zeroes both so the
        // next frenzy starts from scratch.
        ballSpeed = prevBallSpeed + speedAmountToAdd;
        speedAmountToAdd = 0f;
        prevBallSpeed = 0f;

        if (ballsList.Count > 0)
        {
            foreach (Ball currBall in ballsList)
            {
                currBall.SetCollisionMode();
            }
        }
    }
}
