/*
 * Each breakable cube saves its local position, scale and rotation in Awake so that InitObstacle
 * can restore them on every reuse; InitObstacle also recolours it and keeps its collider off until
 * ActivateObstacle turns it on. A ball hit, by collision or trigger, goes through HitBall to a
 * short coroutine that adds score, plays a sound, fires the cube's powerup if it has one, and then
 * calls DestroyObstacle. DestroyObstacle tells the parent ObstacleHolder through
 * CheckStagedObstacle and clears the powerup and ball state. Update also calls DestroyObstacle on
 * each frame in which the holder's explodeTheCube is set and the cube is near the bottom of the
 * play area.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using QUADETRA;

public class Obstacle : MonoBehaviour {

	public enum PowerupType
	{
		Normal,
		Frenzy,
		None
	}

	/// <summary>
	/// These are captured once in Awake, so InitObstacle resets to the editor layout rather than to
	/// wherever the last use left the cube.
	/// </summary>
	protected Vector3 originalScale;
	protected Vector3 originalPos;
	protected Quaternion originalRotation;

	protected Rigidbody2D obstacleBody;
	protected SpriteRenderer obstacleSpriteRenderer;
	protected SpriteRenderer shadowSpriteRenderer;
	protected Collider2D obstacleCollider;

	protected Color obstacleColor;

	protected ObstacleHolder myHolder;

	public bool isPowerup;
	public PowerupType powerupType;

	void Awake()
	{
		originalScale = transform.localScale;
		originalPos = transform.localPosition;
		originalRotation = transform.localRotation;

		isPowerup = false;
		powerupType = PowerupType.None;
		if(GetComponent<Rigidbody2D>() != null)
		{
			obstacleBody = GetComponent<Rigidbody2D>();
		}
		if(GetComponent<Collider2D>() != null)
		{
			obstacleCollider = GetComponent<Collider2D>();
		}
		if(GetComponent<SpriteRenderer>() != null)
		{
			obstacleSpriteRenderer = GetComponent<SpriteRenderer>();
		}
		// Awake expects a child named Shadow_Square and a parent transform; the null checks here
		// only cover a missing component on them.
		if(transform.FindChild("Shadow_Square").GetComponent<SpriteRenderer>() != null)
		{
			shadowSpriteRenderer = transform.FindChild("Shadow_Square").GetComponent<SpriteRenderer>();
		}

		if(transform.parent.GetComponent<ObstacleHolder>() != null)
		{
			myHolder = transform.parent.GetComponent<ObstacleHolder>();
		}
	}

	 public virtual void InitObstacle(Color32 color)
	{
		gameObject.SetActive(true);
		// The collider stays off until ActivateObstacle, so a cube that has just been reset cannot
		// be hit before its encounter starts.
		obstacleCollider.enabled = false;
		transform.localPosition = originalPos;
		transform.localScale = originalScale;
		transform.localRotation = originalRotation;
		obstacleColor = color;
		if(obstacleSpriteRenderer != null)
		{
			obstacleSpriteRenderer.color = color;
		}

		if(shadowSpriteRenderer != null)
		{
			// Only the alpha changes: the shadow keeps its RGB and is hidden at 0.
			shadowSpriteRenderer.color = new Color( shadowSpriteRenderer.color.r , shadowSpriteRenderer.color.g , shadowSpriteRenderer.color.b , 0f);
		}
	}

	public virtual void ActivateObstacle()
	{
		obstacleCollider.enabled = true;
	}

	public virtual void DestroyObstacle()
	{
		if(myHolder != null)
		{
			myHolder.CheckStagedObstacle();
		}


		isPowerup = false;
		powerupType = PowerupType.None;
		// Clearing the stored ball keeps an earlier hit from being passed to ActivateSpecialBalls
		// after this cube is reused.
		currentCollision = null;
	}

	void OnCollisionEnter2D( Collision2D collision )
	{
		if(collision.gameObject.tag == "Ball")
		{
			// Both hit callbacks exist because SetTrigger can switch the collider between solid
			// and trigger mode.
			currentCollision = collision.gameObject;
			this.HitBall();

		}
	}

	void OnTriggerEnter2D( Collider2D collider )
	{
		if( collider.tag == "Ball")
		{
			currentCollision = collider.gameObject;
			this.HitBall();
		}
	}

	public virtual void HitBall()
	{
		StartCoroutine(CheckBreak());

	}

	IEnumerator CheckBreak()
	{
		// Score, sound, powerup and destruction all happen 0.05 s after the hit, not inside the
		// physics callback.
		yield return new WaitForSeconds(0.05f);
		QUADETRA.QUADETRAUtils.SingletonGO<GameManager>.Instance.AddScore();
		QUADETRA.QUADETRAUtils.SingletonGO<SoundManager>.Instance.PlayCubeHit();
		if(( powerupType == PowerupType.Frenzy || powerupType == PowerupType.Normal ))
		{
			ActivateRandomPowerup();
		}
		DestroyObstacle();
	}

	public virtual void SetTrigger( bool set)
	{
		obstacleCollider.isTrigger = set;
	}

	void Update()
	{
		if(myHolder != null && myHolder.explodeTheCube)
		{
			// For example, with gameBottom at -10 the cube is destroyed once its world y falls
			// below -7.
			if(transform.position.y < QUADETRA.QUADETRAUtils.SingletonGO<BoundariesManager>.Instance.gameBottom + 3f )
			{
				DestroyObstacle();
			}
		}
	}

	public virtual void SetPowerup()
	{
		isPowerup = true;

		float rand = Random.Range(0f,1f);

		// Random.Range(0f,1f) can return 0 to 1 inclusive. With frenzyChance 0.2, a roll of 0.15
		// gives Frenzy and 0.5 gives Normal.
		if( rand > QUADETRA.QUADETRAUtils.SingletonGO<GameManager>.Instance.frenzyChance)
		{
			powerupType = PowerupType.Normal;
		}
		else
		{
			powerupType = PowerupType.Frenzy;
		}
	}

	/// <summary>
	/// Set by the hit callbacks, read only by the special-balls powerup, cleared in
	/// DestroyObstacle.
	/// </summary>
	private GameObject currentCollision;

	private void ActivateRandomPowerup()
	{
		if(powerupType == PowerupType.Frenzy)
		{
			QUADETRA.QUADETRAUtils.SingletonGO<GameManager>.Instance.ActivateFrenzy();
		}
		else if (powerupType == PowerupType.Normal)
		{
			if(QUADETRA.QUADETRAUtils.SingletonGO<GameManager>.Instance.isFrenzy)
			{
				// This early return also skips the camera shake, flash, animation and sound below.
				return;
			}
			// The int Range excludes its maximum, so 0, 1 and 2 pick wrecking balls, larger walls
			// and special balls. The rerolls below never pick a powerup that is already running.
			// If both are active, 2 is forced. If only wrecking is active, the roll is 1 or 2. If
			// only walls are active, the roll is 0 or 2, because 1 is remapped to 2.
			int rand = Random.Range(0,3);
			if(QUADETRA.QUADETRAUtils.SingletonGO<GameManager>.Instance.isWreckingBall && QUADETRA.QUADETRAUtils.SingletonGO<GameManager>.Instance.isLargerWalls)
			{
				rand = 2;
			}
			else if(QUADETRA.QUADETRAUtils.SingletonGO<GameManager>.Instance.isWreckingBall && !QUADETRA.QUADETRAUtils.SingletonGO<GameManager>.Instance.isLargerWalls)
			{
				rand = Random.Range(1,3);
			}
			else if( QUADETRA.QUADETRAUtils.SingletonGO<GameManager>.Instance.isLargerWalls && !QUADETRA.QUADETRAUtils.SingletonGO<GameManager>.Instance.isWreckingBall)
			{
				rand = Random.Range(0,2);
				if(rand == 1)
				{
					rand = 2;
				}
			}
			switch (rand)
			{
				
				case 0:
				Debug.LogError("ACTIVATED WREKCING");
				QUADETRA.QUADETRAUtils.SingletonGO<BallManager>.Instance.ActivateWreckingBalls();
				break;


				case 1:
				Debug.LogError("ACTIVATED WALLS");
				QUADETRA.QUADETRAUtils.SingletonGO<WallManager>.Instance.ActivateLargerWalls();
				break;

				case 2:
				Debug.LogError("ACTIVATED BALL");
				QUADETRA.QUADETRAUtils.SingletonGO<BallManager>.Instance.ActivateSpecialBalls( currentCollision );
				break;
			}


		}

		// Camera Shake
		if(!DOTween.IsTweening(Camera.main.transform))
		Camera.main.transform.DOShakePosition(0.5f,0.5f,50,0f,false);

		// Screen flash
		QUADETRA.QUADETRAUtils.SingletonGO<GameManager>.Instance.background.FlashBackground();

		// The pool entry is taken by its fixed index. It is spawned under the GameManager at this
		// cube's position, and its animation restarts from normalized time 0.
		GameObject powerupAnimation = ObjectPool.instance.startupPools[63].prefab
		.Spawn(QUADETRA.QUADETRAUtils.SingletonGO<GameManager>.Instance.transform, transform.position, Quaternion.identity);

		powerupAnimation.GetComponent<Animator>().Play("PowerUpAnimation",-1,0f);
		
		QUADETRA.QUADETRAUtils.SingletonGO<SoundManager>.Instance.PlaySound(QUADETRA.QUADETRAUtils.SingletonGO<SoundManager>.Instance.powerup,1f);
		

	}

}
