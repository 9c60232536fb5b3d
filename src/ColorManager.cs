/*
 * Holds the game's palette as two 14-entry arrays with the same colors in swapped halves: colorArr
 * lists the seven base colors and then the seven obstacle colors, while colorObstacleArr lists
 * them the other way round. GetNextFillerBarColor is the only method that moves levelColorIndex
 * and prevLevelColorIndex. The background, round and obstacle getters therefore return colors for
 * the last level passed to it, or for index 0 before any call. The frenzy helpers step through
 * colorObstacleArr with their own shared index, and the random pickers draw from either array.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public static class ColorManager
{
    // Colors
    private static Color32 COLOR_1 = new Color32(191, 27, 134, 255);
    private static Color32 COLOR_2 = new Color32(1, 206, 194, 255);
    private static Color32 COLOR_3 = new Color32(240, 49, 62, 255);
    private static Color32 COLOR_4 = new Color32(23, 189, 55, 255);
    private static Color32 COLOR_5 = new Color32(255, 184, 59, 255);
    private static Color32 COLOR_6 = new Color32(150, 206, 180, 255);
    private static Color32 COLOR_7 = new Color32(53, 119, 125, 255);

    // Obstacle Colors
    public static Color32 COLOR_OBSTACLE_1 = new Color32(242, 203, 5, 255);
    private static Color32 COLOR_OBSTACLE_2 = new Color32(252, 63, 121, 255);
    private static Color32 COLOR_OBSTACLE_3 = new Color32(146, 224, 242, 255);
    private static Color32 COLOR_OBSTACLE_4 = new Color32(230, 237, 105, 255);
    private static Color32 COLOR_OBSTACLE_5 = new Color32(237, 28, 36, 255);
    private static Color32 COLOR_OBSTACLE_6 = new Color32(237, 28, 36, 255);
    private static Color32 COLOR_OBSTACLE_7 = new Color32(230, 237, 105, 255);

    public static Color32 COLOR_ORANGE = new Color32(255, 65, 6, 255);

    /// <summary>
    /// Because the halves are swapped, colorArr[i] and colorObstacleArr[i] always form a base and
    /// obstacle pair with the same number.
    /// </summary>
    private static Color32[] colorArr = new Color32[14];
	private static Color32[] colorObstacleArr = new Color32[14]; 

    private static int levelColorIndex;
    private static int prevLevelColorIndex;

    /// <summary>
    /// Starts at -1 so that the first GetNextFrenzyCubeColor call returns entry 0.
    /// </summary>
    private static int frenzyCubeColorIndex = -1;

    static ColorManager ()
    {
        colorArr [0] = COLOR_1;
        colorArr [1] = COLOR_2;
        colorArr [2] = COLOR_3;
        colorArr [3] = COLOR_4;
        colorArr [4] = COLOR_5;
        colorArr [5] = COLOR_6;
        colorArr [6] = COLOR_7;
        colorArr[7] = COLOR_OBSTACLE_1;
        colorArr[8] = COLOR_OBSTACLE_2;
        colorArr[9] = COLOR_OBSTACLE_3;
        colorArr[10] = COLOR_OBSTACLE_4;
        colorArr[11] = COLOR_OBSTACLE_5;
        colorArr[12] = COLOR_OBSTACLE_6;
        colorArr[13] = COLOR_OBSTACLE_7;

		colorObstacleArr [0] = COLOR_OBSTACLE_1;
		colorObstacleArr [1] = COLOR_OBSTACLE_2;
		colorObstacleArr [2] = COLOR_OBSTACLE_3;
		colorObstacleArr [3] = COLOR_OBSTACLE_4;
		colorObstacleArr [4] = COLOR_OBSTACLE_5;
		colorObstacleArr [5] = COLOR_OBSTACLE_6;
		colorObstacleArr [6] = COLOR_OBSTACLE_7;
		colorObstacleArr [7] = COLOR_1;
		colorObstacleArr [8] = COLOR_2;
		colorObstacleArr [9] = COLOR_3;
		colorObstacleArr [10] = COLOR_4;
		colorObstacleArr [11] = COLOR_5;
		colorObstacleArr [12] = COLOR_6;
		colorObstacleArr [13] = COLOR_7;
    }

    // Normal color
    public static Color32 GetLevelBackgroundColor()
    {
        return colorArr[levelColorIndex];
    }

    // Color to show when newly round appears
    public static Color32 GetShowRoundColor()
    {
        // prevLevelColorIndex is the index from before the latest GetNextFillerBarColor call.
        return colorObstacleArr[prevLevelColorIndex];
    }

    public static Color32 GetNextObstacleColor()
    {
        return colorObstacleArr[levelColorIndex];
    }

    /// <summary>
    /// level is used directly as an index: levels 0 to 6 in round 1 move to level + 7, every other
    /// case keeps level, and values outside 0 to 13 would throw. Example: level 2 in round 1 gives
    /// index 9, so this and GetNextObstacleColor return COLOR_3 and the background is
    /// COLOR_OBSTACLE_3; level 2 in round 2 gives index 2 and swaps them.
    /// </summary>
    public static Color32 GetNextFillerBarColor(int level, int round)
    {
        prevLevelColorIndex = levelColorIndex;
        levelColorIndex = level;

        switch (levelColorIndex)
        {
            case 0:
                if (round == 1)
                {
                    levelColorIndex = 7;
                }
                break;

            case 1:
                if (round == 1)
                {
                    levelColorIndex = 8;
                }
                break;

            case 2:
                if (round == 1)
                {
                    levelColorIndex = 9;
                }
                break;

            case 3:
                if (round == 1)
                {
                    levelColorIndex = 10;
                }
                break;

            case 4:
                if (round == 1)
                {
                    levelColorIndex = 11;
                }
                break;

            case 5:
                if (round == 1)
                {
                    levelColorIndex = 12;
                }
                break;

            case 6:
                if (round == 1)
                {
                    levelColorIndex = 13;
                }
                break;
        }

        return colorObstacleArr[levelColorIndex];
    }

    public static Color32 ResetColor()
    {
        return COLOR_ORANGE;
    }

    public static Color32 GetNextFrenzyCubeColor()
    {
        frenzyCubeColorIndex++;

        // Wraps from index 13 back to 0, so the frenzy colors cycle endlessly.
        if (frenzyCubeColorIndex > colorObstacleArr.Length - 1)
        {
            frenzyCubeColorIndex = 0;
        }

        return colorObstacleArr[frenzyCubeColorIndex];
    }

	public static Color32 ChooseRandomObstacleColor ()
	{
		// The int overload excludes its upper bound, so any of the 14 entries can be chosen.
		int targetIndex = Random.Range (0, colorArr.Length);

		Color32 colorA = colorArr [targetIndex];

		// The chosen color is rebuilt with alpha forced to 255.
		return new Color32 (colorA.r, colorA.g,
			colorA.b, 255);
	}

    public static Color32 ChooseRandomObstacleSoftColor()
    {
        int targetIndex = Random.Range(0, colorObstacleArr.Length);

        Color32 colorA = colorObstacleArr[targetIndex];

        return new Color32(colorA.r, colorA.g,
            colorA.b, 255);
    }

    /// <summary>
    /// Tweens the image to the next frenzy color over 0.15 seconds and restarts from the completion
    /// callback, so it cycles with no end in this class. Concurrent loops share
    /// frenzyCubeColorIndex, so each one skips the colors the others take.
    /// </summary>
    public static void ColorLoop (Image image)
    {
        image.DOColor(GetNextFrenzyCubeColor(), 0.15f).OnComplete(
            () => {
                ColorLoop(image);
            }
        );
    }

    /// <summary>
    /// The same endless cycle, for a SpriteRenderer.
    /// </summary>
    public static void ColorLoop(SpriteRenderer renderer)
    {
        renderer.DOColor(GetNextFrenzyCubeColor(), 0.15f).OnComplete(
            () => {
                ColorLoop(renderer);
            }
        );
    }
}
