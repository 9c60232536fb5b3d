/*
 * When its object is tagged Boundary, a Ball-tagged collider entering the trigger goes to
 * BallManager.CheckResetGame. An InitCube-tagged one resets the score, restarts the ready-set-go
 * and swaps the cube for a new one.
 */
using UnityEngine;
using QUADETRA.QUADETRAUtils;

public class Boundary : MonoBehaviour
{
    public enum BoundaryType { Bottom, Top, Left, Right };
    public BoundaryType boundaryType;

    void OnTriggerEnter2D(Collider2D col)
    {
        if (gameObject.tag == "Boundary")
        {
            if (col.tag == "Ball")
            {
                SingletonGO<BallManager>.Instance.CheckResetGame(col.gameObject);
            }

            if (col.tag == "InitCube")
            {
                SingletonGO<GameManager>.Instance.ResetScore();
                SingletonGO<GameManager>.Instance.readySetGo.InitReadySetGo();
                SingletonGO<BallManager>.Instance.RecycleInitCube();
                SingletonGO<BallManager>.Instance.ActivateInitCube();
            }
        }
    }
}
