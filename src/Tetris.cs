/*
 * An encounter that spawns a random tetris prefab near the top of the play area. It parents and
 * initialises the new shape, tracks it, and reschedules itself every invokeInterval until
 * DestroyEncounter cancels it. New shapes are not armed here; ActivateSpawnedTetris arms any that
 * are not yet active. Every powerupsPerEncounter spawns, one cube of the newest shape gets a
 * powerup.
 */
using UnityEngine;
using QUADETRA;

public class Tetris : EncounterHolder
{
	
	public GameObject[] tetrisPrefabs;

	private Color32 tetrisColor;

	private int tetrisObstacleCounter;

	public float invokeInterval;

	public bool isRandomX;

	public override void ActivateEncounter()
	{
		SetWreckingBall(QUADETRA.QUADETRAUtils.SingletonGO<GameManager>.Instance.isWreckingBall);
		SpawnTetris();
	}

	public override void DestroyEncounter(bool testCount)
	{
		foreach(var obj in obstacleHoldersList)
		{
			obj.DestroyObstacle();
		}
		foreach(var obj in obstacleHoldersList)
		{
			Destroy(obj.gameObject);
		}
		obstacleHoldersList.Clear();
		CancelInvoke("SpawnTetris");

		destroyed = true;
	}

	public override void InitEncounter(Color32 color)
	{
		base.InitEncounter(color);
		// The list is cleared after the base Init, so it tracks only shapes this encounter spawns.
		obstacleHoldersList.Clear();
		tetrisColor = color;
		tetrisObstacleCounter = 0;
	}

	private void SpawnTetris()
	{
		int randomFlip = 0;
		// x is a random value from 0 to screenWidth-3, mirrored to either side. For example,
		// screenWidth 10 gives x between -7 and 7, at y gameTop-3.
		int randomPos = Random.Range(0,2);
		if(randomPos == 0)
		{
			randomFlip = 1;
		}
		else
		{
			randomFlip = -1;
		}
		GameObject spawnedShape = null;
		if(isRandomX)
		{
			spawnedShape = Instantiate(tetrisPrefabs[Random.Range(0,tetrisPrefabs.Length)] , new Vector3( Random.Range(0f,QUADETRA.QUADETRAUtils.SingletonGO<BoundariesManager>.Instance.screenWidth - 3 ) *randomFlip, QUADETRA.QUADETRAUtils.SingletonGO<BoundariesManager>.Instance.gameTop - 3f , 0f)  , Quaternion.identity) as GameObject;
		}
		else
		{
			spawnedShape = Instantiate(tetrisPrefabs[Random.Range(0,tetrisPrefabs.Length)] , new Vector3( 0f, QUADETRA.QUADETRAUtils.SingletonGO<BoundariesManager>.Instance.gameTop - 3f , 0f)  , Quaternion.identity) as GameObject;
		}
				
		spawnedShape.transform.SetParent(this.transform);
		spawnedShape.GetComponent<ObstacleHolder>().InitObstacle(tetrisColor);
		obstacleHoldersList.Add(spawnedShape.GetComponent<ObstacleHolder>());

		tetrisObstacleCounter++;
		powerupsInitialized++;

		// With powerupsPerEncounter 3, spawns 1 and 2 pass, and spawn 3 matches and resets the
		// count to 0 in ChooseTetrisPowerup.
		if(powerupsInitialized == powerupsPerEncounter)
		{
			ChooseTetrisPowerup(spawnedShape.GetComponent<ObstacleHolder>());
		}

		// This is repeated after each spawn while wreckingActivated is set, because each new shape
		// joins obstacleHoldersList.
		if(wreckingActivated)
		{
			SetWreckingBall(true);
		}


		Invoke("SpawnTetris",invokeInterval);
	}

	public void ActivateSpawnedTetris()
	{
		foreach(var obj in obstacleHoldersList)
		{
			if(obj.isActivated == false)
			{
				obj.ActivateObstacle();
			}
		}
	}

	private void ChooseTetrisPowerup(ObstacleHolder spawnedHolder)
	{
		// This picks a random cube of the newest shape without checking isPowerup, unlike
		// ObstacleHolder.ChoosePowerupCube.
		int rand = Random.Range(0,spawnedHolder.obstacleCubes.Length);
		spawnedHolder.obstacleCubes[rand].SetPowerup();
		powerupsInitialized = 0;
	}

}
