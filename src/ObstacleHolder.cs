/*
 * Each holder groups the Cube children found in Awake and passes InitObstacle, ActivateObstacle,
 * DestroyObstacle and SetTrigger on to every one of them. Bool flags choose how the group moves.
 * Rotation, plain moves, ping-pong and snowflake drift run every frame in Update. Tetris and
 * space-invader steps reschedule themselves with Invoke. Stair and snowflake sway are looping
 * DOTween tweens. InitObstacle starts the Invoke and tween motions and DestroyObstacle cancels
 * them, so the flags must not change in between. The holder also holds the parent EncounterHolder,
 * used for staged activation and powerup choice.
 */
using UnityEngine;
using DG.Tweening;
using QUADETRA;

public class ObstacleHolder : MonoBehaviour {

	public enum MovingInvaderDirection
	{
		Down, Up
	}
	public enum MovingInvaderPosition
	{
		Right, Left
	}

	public enum MovingInvaderRegion
	{
		Top, Bottom
	}

	public enum MovingPingPongRotation
	{
		Disabled, Enabled
	}

	public enum MovingStairDirection
	{
		Left, Right
	}

	[HideInInspector]
	public bool isInitialized;
	public bool isActivated;

	public bool isStaged;
	public bool isStagedInitiator;
	public int stagedId;

	public bool isRotating;
	public bool isMoving;
	public bool isMovingTetris;
	public bool isMovingPingPong;
	public bool isMovingSnowflake;
	public bool isMovingStair;
	public bool isMovingSpaceInvader;
	public bool explodeTheCube;
	public float movingSpeed;
	/// <summary>
	/// This is -1 for down and +1 for up. It is added to y to build the MoveTowards target, and
	/// CheckPingPong flips it.
	/// </summary>
	public int direction;
	public bool destroyed;
	public MovingStairDirection movingStairDirection;
	public MovingPingPongRotation movingPingPongRotation;
	public MovingInvaderRegion movingInvaderRegion;
	public MovingInvaderPosition movingInvaderPosition;
	public MovingInvaderDirection movingInvaderDirection;
	/// <summary>
	/// This counts the calls within one invader row; the tenth call turns the row.
	/// </summary>
	public int invaderMovesCounter;


	public Cube[] obstacleCubes;

	public EncounterHolder myEncounterHolder;

	void Awake()
	{
		// Cubes are collected only once, so children added after Awake are not driven by this
		// holder.
		obstacleCubes = GetComponentsInChildren<Cube>();
		destroyed = false;
		isInitialized = false;
		isActivated = false;

		direction = -1;

		if(transform.parent != null && transform.parent.GetComponent<EncounterHolder>() != null)
		{
			myEncounterHolder = transform.parent.GetComponent<EncounterHolder>();
		}
		
	}

	public virtual void InitObstacle(Color32 color)
	{
		gameObject.SetActive(true);
		isInitialized = true;
		isActivated = false;
		destroyed = false;

		// 50% of alpha
		Color32 cubeColor = new Color32(color.r,color.g,color.b,128);

		foreach(var obstacle in obstacleCubes)
		{
			obstacle.InitObstacle(cubeColor);
		}

		// Self moving cube , make him explode when he reaches the bottom
		if(isMoving || isMovingSnowflake || isMovingTetris)
		{
			explodeTheCube = true;
		}

		if(isMovingStair)
		{
			if(movingStairDirection == MovingStairDirection.Left)
			{
				// The stair starts at local x 3 and swings linearly to -3 and back, taking 3 s
				// each way. The Right case mirrors it from -3 to 3.
				transform.localPosition = new Vector3(3f,transform.localPosition.y,transform.localPosition.z);
				transform.DOLocalMoveX(transform.localPosition.x - 6f,3).SetLoops(-1,LoopType.Yoyo).SetEase(Ease.Linear);
			}
			else if (movingStairDirection == MovingStairDirection.Right)
			{
				transform.localPosition = new Vector3(-3f,transform.localPosition.y,transform.localPosition.z);
				transform.DOLocalMoveX(transform.localPosition.x + 6f,3).SetLoops(-1,LoopType.Yoyo).SetEase(Ease.Linear);
			}
		}

		if(isMovingSpaceInvader)
		{
			invaderMovesCounter = 0;
			// The first step runs at once, and each step schedules the next one.
			UpdateMoveInvader();
		}

		if(isMovingTetris)
		{
			UpdateMove();
		}
		
		if(isMovingSnowflake)
		{
			// Sideways sway of 1 unit over 1 s, added on top of the vertical drift in Update.
			transform.DOLocalMoveX(transform.localPosition.x + 1f,1f).SetLoops(-1,LoopType.Yoyo).SetEase(Ease.Linear);
		}
	}

	

	public virtual void ActivateObstacle()
	{
		isActivated = true;
		foreach(var obstacle in obstacleCubes)
		{
			obstacle.ActivateObstacle();
		}
	}

	/// <summary>
	/// Only the cube objects are hidden; the holder's own state and movement flags stay as they
	/// are.
	/// </summary>
	public virtual void DisableObstacle()
	{
		foreach(var obstacle in obstacleCubes)
		{
			obstacle.gameObject.SetActive(false);
		}
	}

	public virtual void DestroyObstacle()
	{
		destroyed = true;
		isInitialized = false;
		isActivated = false;
		if(isMovingTetris)
		{
			// CancelInvoke matches by method name and only runs while the flag is still set, so
			// changing flags after Init leaves the timer running.
			CancelInvoke("UpdateMove");
		}

		if(isMovingSpaceInvader)
		{
			CancelInvoke("UpdateMoveInvader");
		}

		if(isMovingSnowflake || isMovingStair)
		{
			// DOKill(false) stops the loops where they are, without jumping to their end values.
			transform.DOKill(false);
		}


		foreach(var obstacle in obstacleCubes)
		{
			obstacle.DestroyObstacle();
		}
		
	}

	void Update()
	{
		if(isRotating)
		{
			// This turns the holder 20 degrees per second about z.
			transform.Rotate( new Vector3(0f,0f,20f * Time.deltaTime));
		}

		if(isMoving)
		{
			// The target is one unit away, so MoveTowards advances movingSpeed*dt each frame while
			// that step is below 1. For example, speed 2 at dt 0.016 moves 0.032 per frame.
			transform.position = Vector3.MoveTowards(transform.position,new Vector3(transform.position.x,transform.position.y + direction,transform.position.z),movingSpeed * Time.deltaTime);
		}

		if(isMovingPingPong)
		{
			transform.position = Vector3.MoveTowards(transform.position,new Vector3(transform.position.x,transform.position.y + direction,transform.position.z),movingSpeed * Time.deltaTime);
			CheckPingPong();
		}

		if(isMovingSnowflake)
		{
			transform.position = Vector3.MoveTowards(transform.position,new Vector3(transform.position.x,transform.position.y + direction,transform.position.z),movingSpeed * Time.deltaTime);
		}
	}

	void UpdateMove()
	{
		// One drop of 0.5 world units every 0.25 s, so 2 units per second.
		transform.position = new Vector3(transform.position.x,transform.position.y - 0.5f,transform.position.z);
		Invoke("UpdateMove",0.25f);
	}

	void UpdateMoveInvader()
	{
		invaderMovesCounter++;
		// Calls 1 to 9 step 0.5 sideways, 4.5 units in all. Call 10 resets the count, swaps the
		// side flag and steps 0.5 vertically.
		if(invaderMovesCounter < 10 )
		{
			// Right moves toward -x and Left toward +x, so the flag names the side the row starts
			// from.
			if(movingInvaderPosition == MovingInvaderPosition.Right)
			{
				transform.localPosition = new Vector3(transform.localPosition.x - 0.5f,transform.localPosition.y,transform.localPosition.z);
			}
			else if( movingInvaderPosition == MovingInvaderPosition.Left)
			{
				transform.localPosition = new Vector3(transform.localPosition.x + 0.5f,transform.localPosition.y,transform.localPosition.z);
			}
		}
		else
		{
			invaderMovesCounter = 0;

			if (movingInvaderPosition == MovingInvaderPosition.Left)
			{
				movingInvaderPosition = MovingInvaderPosition.Right;
			}
			else
			{
				movingInvaderPosition = MovingInvaderPosition.Left;
			}

			if(movingInvaderDirection == MovingInvaderDirection.Down)
			{
				transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y - 0.5f,transform.localPosition.z);
				// The Top region bounces between local y below 4 and above 6, and Bottom between
				// below -6 and above -4. For example, in Top going down, a row at 4.0 keeps going,
				// and the next at 3.5 turns Up.
				if(movingInvaderRegion == MovingInvaderRegion.Top)
				{
					if(transform.localPosition.y < 4f)
					{
						movingInvaderDirection = MovingInvaderDirection.Up;
					}
				}

				if(movingInvaderRegion == MovingInvaderRegion.Bottom)
				{
					if(transform.localPosition.y < -6f)
					{
						movingInvaderDirection = MovingInvaderDirection.Up;
					}
				}
			}
			else if(movingInvaderDirection == MovingInvaderDirection.Up)
			{
				transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y + 0.5f,transform.localPosition.z);
				if(movingInvaderRegion == MovingInvaderRegion.Top)
				{
					if(transform.localPosition.y > 6f)
					{
						movingInvaderDirection = MovingInvaderDirection.Down;
					}
				}

				if(movingInvaderRegion == MovingInvaderRegion.Bottom)
				{
					if(transform.localPosition.y > -4f)
					{
						movingInvaderDirection = MovingInvaderDirection.Down;
					}
				}
			}
		}
		Invoke("UpdateMoveInvader",0.5f);
		
	}

	void CheckPingPong()
	{
		// The direction reverses within 5 units of either bound. With rotation enabled, the holder
		// faces 180 degrees while rising and 0 while falling.
		if(transform.position.y < QUADETRA.QUADETRAUtils.SingletonGO<BoundariesManager>.Instance.gameBottom + 5f)
		{
			direction = 1;
			if(movingPingPongRotation == MovingPingPongRotation.Enabled)
			{
				transform.localRotation = Quaternion.Euler(new Vector3(0f,0f,180f));
			}
		}
		else if (transform.position.y > QUADETRA.QUADETRAUtils.SingletonGO<BoundariesManager>.Instance.gameTop - 5f)
		{
			direction = -1;
			if(movingPingPongRotation == MovingPingPongRotation.Enabled)
			{
				transform.localRotation = Quaternion.Euler(new Vector3(0f,0f,0f));
			}
		}
	}

	/// <summary>
	/// Called by every cube that breaks, so the staged group gets its request once per cube;
	/// ActivateRelatedStagedHolder's isInitialized check makes repeat calls do nothing.
	/// </summary>
	public void CheckStagedObstacle()
	{
		if(isStagedInitiator && myEncounterHolder != null)
		{
			// Only an initiator holder that has an encounter marks itself destroyed here and asks
			// the StagedHolder to bring in holders with the same stagedId.
			destroyed = true;
			myEncounterHolder
			.GetComponent<StagedHolder>()
			.ActivateRelatedStagedHolder(stagedId);
		}
	}

	public void SetObstaclesTrigger (bool set )
	{
		foreach(var obstacle in obstacleCubes)
		{
			obstacle.SetTrigger(set);
		}
	}

	public void ChoosePowerupCube()
	{
		// The count goes up before SetPowerup; a cube that already has a powerup is handed back to
		// the encounter's RechoosePowerUp.
		int rand = Random.Range(0,obstacleCubes.Length);

		if( !obstacleCubes[rand].isPowerup)
		{
			myEncounterHolder.powerupsInitialized++;
			obstacleCubes[rand].SetPowerup();
		}
		else
		{

			myEncounterHolder.RechoosePowerUp();
		}
	}

}
