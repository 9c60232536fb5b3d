/*
 * An encounter of linked teleport pads. When a ball enters a pad, the ball usually moves to
 * another randomly chosen pad. A 5% roll instead removes the ball, tears down the encounter,
 * recycles the current obstacle and opens the secret area. A destroyed encounter ignores later
 * entries.
 */
using UnityEngine;
using QUADETRA;

public class TeleportHolder : EncounterHolder
{

	public Teleport[] teleportsArr;

	public override void ActivateEncounter()
	{
		base.ActivateEncounter();
		foreach(var tel in teleportsArr)
		{
			tel.ActivateTeleport();
		}
	}

	public override void DestroyEncounter( bool testCount = true)
	{
		// The flag is set first, so TeleportBall ignores entries while the pads are being shut
		// down.
		destroyed = true;
		foreach(var obj in obstacleHoldersList)
		{
			obj.DestroyObstacle();
		}

		foreach(var tel in teleportsArr)
		{
			tel.DisableTeleport();
		}
	}

	public void TeleportBall( Teleport fromTeleport, GameObject ball)
	{
		if(destroyed)
		{
			return;
		}

		int random = Random.Range(0,teleportsArr.Length);
		// The pad array needs at least two entries, or this reroll loop cannot find a different
		// pad.
		while(teleportsArr[random] == fromTeleport )
		{
			random = Random.Range(0,teleportsArr.Length);
			
		}
		float rand = Random.Range(0f,1f);
		if(rand < 0.95f)
		{
			QUADETRA.QUADETRAUtils.SingletonGO<SoundManager>.Instance.PlaySound(QUADETRA.QUADETRAUtils.SingletonGO<SoundManager>.Instance.teleHit,1f);
			teleportsArr[random].DoTeleport();
			ball.transform.position = teleportsArr[random].transform.position;
		}
		else
		{
			QUADETRA.QUADETRAUtils.SingletonGO<BallManager>.Instance.RemoveBall(ball);
			DestroyEncounter();
			QUADETRA.QUADETRAUtils.SingletonGO<GameManager>.Instance.currentObstacle.Recycle();
			QUADETRA.QUADETRAUtils.SingletonGO<GameManager>.Instance.ActivateTeleportSecretArea();
		}
	}
}
