/*
 * A two-stage encounter. InitEncounter hides the cubes of each holder in obstacleHoldersList,
 * initialises only the initial holders and marks the activation holders as uninitialised.
 * ActivateEncounter arms the initial holders, chooses a powerup outside frenzy and applies the
 * wrecking-ball state. When a cube of an initiator holder breaks, ActivateRelatedStagedHolder
 * initialises and arms each activation holder with the same stagedId, using the colour saved at
 * Init.
 */
using UnityEngine;

public class StagedHolder : EncounterHolder {

	public ObstacleHolder[] stagedInitObtacleHolders;
	public ObstacleHolder[] stagedActivationObstacleHolders;

	private Color32 stagedColor;

	public override void InitEncounter( Color32 color)
	{
		// Disable obstacle holders visibility
		foreach(var obj in obstacleHoldersList)
		{
			obj.DisableObstacle();
		}


		stagedColor = color;
		wreckingActivated = false;
		destroyed = false;

		// Init Initial obstacles
		foreach(var initialHolder in stagedInitObtacleHolders)
		{
			initialHolder.InitObstacle(color);
		}
		// Reset activation obstacles
		foreach(var activationHolder in stagedActivationObstacleHolders)
		{
			activationHolder.isInitialized = false;
		}
	}

	public override void ActivateEncounter()
	{
		foreach(var initHolder in stagedInitObtacleHolders)
		{
			initHolder.ActivateObstacle();
		}

		if(!QUADETRA.QUADETRAUtils.SingletonGO<GameManager>.Instance.isFrenzy)
		{
			ChoosePowerUp();
		}

		SetWreckingBall( QUADETRA.QUADETRAUtils.SingletonGO<GameManager>.Instance.isWreckingBall );
	}

	public override void DestroyEncounter(bool testCount = true)
	{
		stagedColor = default(Color32);
		base.DestroyEncounter(testCount);
	}

	public void ActivateRelatedStagedHolder(int id)
	{
		foreach(var staged in stagedActivationObstacleHolders)
		{
			if(staged.stagedId == id)
			{
				// The isInitialized check lets each matching holder start only once, however many
				// cubes request it.
				if(staged.isInitialized == false)
				{
					staged.InitObstacle(stagedColor);
					staged.ActivateObstacle();
				}
			}
		}
	}

}
