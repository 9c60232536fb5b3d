using UnityEngine;
using DG.Tweening;

/// <summary>
/// One side of the frame round the play area, a child of the WallManager object. Its side comes
/// from its name (Left, Right, Top, Bottom); the left wall drives the other three.
/// </summary>
public class Wall : MonoBehaviour {

	public float wallOffset;
	public bool isMoving;

	private SpriteRenderer spriteRenderer;
	private bool isVertical;
	// -1 for the left and bottom sides of the box, 1 for the right and top.
	private float side;
	// Direction 1 turns the frame clockwise: left wall up, top wall right, right wall down,
	// bottom wall left.
	private float clockwise;
	private Wall[] frame;
	private bool isColorLooping;

	// -------------------- init -------------------- //

	public void InitWall() {
		spriteRenderer = GetComponent<SpriteRenderer>();
		isVertical = name.Contains("Left") || name.Contains("Right");
		side = (name.Contains("Left") || name.Contains("Bottom")) ? -1f : 1f;
		clockwise = (name.Contains("Left") || name.Contains("Top")) ? 1f : -1f;

		gameObject.SetActive(true);
		transform.DOKill();
		spriteRenderer.DOKill();
		isColorLooping = false;
		isMoving = false;
		spriteRenderer.color = new Color(1f, 1f, 1f, 1f);

		// The box in the manager's space: the manager sits on the play area's centre.
		float halfWidth = BoundariesManager.Instance.screenWidth;
		float halfHeight = (BoundariesManager.Instance.gameTop - BoundariesManager.Instance.gameBottom) / 2f;
		float wallSize = WallManager.Instance.wallSize;
		Vector3 scale = transform.localScale;
		float z = transform.localPosition.z;

		// The thickness is the scene's scale across the wall; the wall's inner face lies on the box.
		if (isVertical) {
			wallOffset = scale.x / 2f;
			transform.localScale = new Vector3(scale.x, wallSize, 1f);
			transform.localPosition = new Vector3(side * (halfWidth - wallOffset), 0f, z);
		} else {
			wallOffset = scale.y / 2f;
			transform.localScale = new Vector3(wallSize, scale.y, 1f);
			transform.localPosition = new Vector3(0f, side * (halfHeight - wallOffset), z);
		}
	}

	public void InitWithHorizontalWalls() {
		frame = new Wall[] { this, WallManager.Instance.topWall, WallManager.Instance.rightWall, WallManager.Instance.bottomWall };
	}

	// -------------------- movement -------------------- //

	public void MoveMainWall(int direction) {
		// Hidden walls (during the tutorial, after the explosion) stay where they are.
		if (!gameObject.activeInHierarchy || frame == null)
			return;
		isMoving = true;
		float step = direction * WallManager.Instance.wallSpeed * WallManager.Instance.wallMoveFactor * Time.deltaTime;
		foreach (Wall wall in frame) {
			wall.Slide(step);
		}
	}

	public void MoveMainEnded() {
		isMoving = false;
	}

	void Slide(float step) {
		float boundary = WallManager.Instance.wallBoundary;
		Vector3 position = transform.localPosition;
		float along = (isVertical ? position.y : position.x) + step * clockwise;
		// Past one boundary point the wall comes back in from the other, keeping the overshoot so
		// the four walls stay in step.
		if (along > boundary)
			along -= 2f * boundary;
		else if (along < -boundary)
			along += 2f * boundary;
		if (isVertical)
			position.y = along;
		else
			position.x = along;
		transform.localPosition = position;
	}

	// -------------------- powerups -------------------- //

	public void EnlargeWall() {
		// The added length closes the gap; WallManager times how long it lasts.
		ScaleLength(WallManager.Instance.wallSize + WallManager.Instance.wallSizeToAdd);
	}

	public void MinimizeWall() {
		ScaleLength(WallManager.Instance.wallSize);
		if (isColorLooping) {
			isColorLooping = false;
			spriteRenderer.DOKill();
			spriteRenderer.color = new Color(1f, 1f, 1f, 1f);
		}
	}

	public void FrenzyWall() {
		ScaleLength(WallManager.Instance.wallSize + WallManager.Instance.wallSizeToAdd);
		isColorLooping = true;
		ColorManager.ColorLoop(spriteRenderer);
	}

	void ScaleLength(float length) {
		if (isVertical)
			transform.DOScaleY(length, 0.3f);
		else
			transform.DOScaleX(length, 0.3f);
	}

	// -------------------- darkness -------------------- //

	public void ActivateDarknessWall() {
		spriteRenderer.DOFade(0f, 0.5f);
	}

	public void DisableDarknessWall() {
		spriteRenderer.DOFade(1f, 0.5f);
	}

	// -------------------- explode -------------------- //

	public void ExplodeWall() {
		if (gameObject.activeSelf)
			ExplosionManager.Instance.ExplodeWallAtPosition(transform.position, transform.localScale, spriteRenderer.color);
		gameObject.SetActive(false);
		isMoving = false;
	}
}
