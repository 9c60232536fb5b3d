/*
 * Measures the visible world area from the main camera and places the four boundary objects and
 * the playfield limits to match it. The play area is taken as symmetric about the world origin:
 * the top-right screen corner gives screenWidth and screenHeight, and their negatives serve as the
 * left and bottom edges. A saved RemoveAds flag chooses between using the full height and keeping
 * a band of BOTTOM_HEIGHT free at the bottom. Each case pairs a Position method with a
 * center-point method that sets gameTop, gameBottom, gameCenterPoint and eatenSurface.
 */
using UnityEngine;
using QUADETRA;
using QUADETRAUtils = QUADETRA.QUADETRAUtils;

public class BoundariesManager : QUADETRAUtils.SingletonGO<BoundariesManager>
{
    public const float BOTTOM_HEIGHT = 2.5f;
    public const float TOP_HEIGHT = 1.2f;

    public float screenWidth;
    public float screenHeight;

    public float gameCenterPoint;

    public float gameTop;
    public float gameBottom;

    public Boundary leftBoundary;
    public Boundary rightBoundary;
    public Boundary topBoundary;
    public Boundary bottomBoundary;

    // # of cubes to earn points
    public float eatenSurface;

    // Init the Boundaries Manager
    public void InitBoundariesManager ()
    {
        Vector3 upperCorner = new Vector3(Screen.width, Screen.height, 0.0f);
        // Requires a main camera in the scene when this runs.
        Vector3 worldCorner = Camera.main.ScreenToWorldPoint(upperCorner);

        screenWidth = worldCorner.x;
        screenHeight = worldCorner.y;

        // If no ads
        if (SavedParameters.GetBool("RemoveAds"))
        {
            PositionFullBoundaries();
            SetFullGameCenterPoint();
        }
        else
        {
            PositionBoundaries ();
            SetGameCenterPoint ();
        }
    }

    // Align boundaries with the screen size
    public void PositionFullBoundaries()
    {
        // Each side boundary sits one unit beyond its screen edge, and the top one sits one unit
        // above gameTop.
        leftBoundary.transform.position = new Vector3(-screenWidth - 1f, 0.0f, 0.0f);
        rightBoundary.transform.position = new Vector3(screenWidth + 1f, 0.0f, 0.0f);
        topBoundary.transform.position = new Vector3(0.0f, screenHeight - TOP_HEIGHT + 1f, 0.0f);
        bottomBoundary.transform.position = new Vector3(0.0f, -screenHeight - 1f, 0.0f);
    }

    // Set game center point
    public void SetFullGameCenterPoint()
    {
        gameTop = screenHeight - TOP_HEIGHT;
        gameBottom = -screenHeight;
        // Example: screenHeight 5 gives gameTop 3.8, gameBottom -5 and a center of -0.6.
        gameCenterPoint = (gameTop + gameBottom) / 2;
        eatenSurface = BOTTOM_HEIGHT;
    }

    // Align boundaries with the screen size
    public void PositionBoundaries()
    {
        leftBoundary.transform.position = new Vector3(-screenWidth - 1f, 0.0f, 0.0f);
        rightBoundary.transform.position = new Vector3(screenWidth + 1f, 0.0f, 0.0f);
        topBoundary.transform.position = new Vector3(0.0f, screenHeight - TOP_HEIGHT + 1f, 0.0f);
        bottomBoundary.transform.position = new Vector3(0.0f, -screenHeight + BOTTOM_HEIGHT - 1f, 0.0f);
    }

    // Set game center point
    public void SetGameCenterPoint ()
    {
        gameTop = screenHeight - TOP_HEIGHT;
        // With screenHeight 5 the bottom rises to -2.5, which moves the center to 0.65.
        gameBottom = -screenHeight + BOTTOM_HEIGHT;
        gameCenterPoint = (gameTop + gameBottom) / 2;
        eatenSurface = 3.7f;
    }
}
