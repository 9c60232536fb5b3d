/*
 * Turns touch and arrow-key input into wall movement while the game or tutorial is running. A
 * touch right of world x = 0 or the right arrow moves the walls by controlDirection, and the left
 * side or left arrow moves them by its negative, so flipping controlDirection mirrors the
 * controls. A new touch or arrow press closes the tutorial. Releasing records lastDirection and
 * stops the walls.
 */
using UnityEngine;
using QUADETRA.QUADETRAUtils;
using DG.Tweening;

public class TouchManager : MonoBehaviour
{
    public enum TouchDirection { Left, Right }
    public TouchDirection lastTouchDir;
    private bool canMoveWalls = false;
    private Touch lastTouch;
    /// <summary>
    /// Either 1 or -1; SetControlDirection flips it.
    /// </summary>
    public int controlDirection;
    /// <summary>
    /// Direction of the last released input, already multiplied by controlDirection.
    /// </summary>
    public int lastDirection;

    void Awake()
    {
        controlDirection = 1;
    }

    public void SetControlDirection()
    {
        if(controlDirection == 1)
        {
            controlDirection = -1;
        }
        else if(controlDirection == -1)
        {
            controlDirection = 1;
        }
    }

    private void Update()
    {
        if(GameManager.Instance.gameState == GameManager.GameState.Game || GameManager.Instance.gameState == GameManager.GameState.Tutorial)
        {
            TouchUpdate();
            KeyboardUpdate();
        }
    }

    void TouchUpdate()
    {
        if(Input.touchCount > 0)
        {
            // Only the newest touch in the array steers, so with two fingers down the later one
            // decides the direction.
            lastTouch = Input.touches[Input.touchCount - 1];
            foreach (var touch in Input.touches)
            {
                if(touch.phase == TouchPhase.Began)
                {
                    if(GameManager.Instance.gameState == GameManager.GameState.Tutorial)
                    {
                        GameManager.Instance.tutorial.CloseTutorial();
                    }
                }
                if (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved)
                {
                    if (touch.fingerId == lastTouch.fingerId)
                    {
                        // The left/right split is at world x = 0.
                        Vector3 location = Camera.main.ScreenToWorldPoint(touch.position);
                        GameTouch(location);
                    }
                }

                if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    Vector3 location = Camera.main.ScreenToWorldPoint(touch.position);
                    SetLastDirection(location.x);
                    // Any finger that lifts or is cancelled stops the walls, even when another
                    // finger is still down.
                    WallManager.Instance.StopMovingWalls();
                }
            }
        }
    }

    void GameTouch(Vector3 wp)
    {
        if (wp.x > 0f)
        {
            WallManager.Instance.MoveWalls(controlDirection);
        }
        else
        {
            WallManager.Instance.MoveWalls(-controlDirection);
        }
    }

    void KeyboardUpdate()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow))
        {
            if (GameManager.Instance.gameState == GameManager.GameState.Tutorial)
            {
                GameManager.Instance.tutorial.CloseTutorial();
            }
        }
        // If both arrows are held, both calls run in the same frame.
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            WallManager.Instance.MoveWalls(-controlDirection);
        }

        if (Input.GetKey(KeyCode.RightArrow))
        {
            WallManager.Instance.MoveWalls(controlDirection);
        }

        if (Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.LeftArrow))
        {

            // When both arrows are released in the same frame, the right arrow is recorded.
            if (Input.GetKeyUp(KeyCode.RightArrow))
            {
                SetLastDirection(KeyCode.RightArrow);
            }
            else
            {
                SetLastDirection(KeyCode.LeftArrow);
            }

            WallManager.Instance.StopMovingWalls();
        }
    }
    
    /// <summary>
    /// Same rule as GameTouch: positive x maps to controlDirection, and anything else maps to its
    /// negative.
    /// </summary>
    void SetLastDirection(float lastPos)
    {
        if(lastPos > 0)
        {
            lastDirection = controlDirection;
        }
        else
        {
            lastDirection = -controlDirection;
        }
    }

    void SetLastDirection(KeyCode key)
    {
        if(key == KeyCode.RightArrow)
        {
            lastDirection = controlDirection;
        }
        else if(key == KeyCode.LeftArrow)
        {
            lastDirection = -controlDirection;
        }
    }
}
