/*
 * A teleport pad that grows from scale zero when activated. Its collider turns on once the first
 * 0.3 s scale-up is done, and it passes any ball that enters to its parent TeleportHolder.
 * DoTeleport turns off the collider of the destination pad for 0.2 s. The ball is placed on that
 * pad, so it does not fire OnTriggerEnter2D there during that time.
 */
using UnityEngine;
using DG.Tweening;

public class Teleport : MonoBehaviour {

	private Collider2D teleportCollider;
	private TeleportHolder teleportHolder;

	private GameObject teleportParticle;

	void Awake()
	{
		teleportHolder = transform.parent.GetComponent<TeleportHolder>();
		teleportCollider = GetComponent<Collider2D>();
		teleportParticle = transform.FindChild("TeleportParticle").gameObject;
		
	}

	void OnEnable()
	{
		DisableCollider();
		teleportParticle.gameObject.SetActive(false);
		// Zero scale makes ActivateTeleport grow the pad from nothing.
		transform.localScale = Vector3.zero;
	}

	public void ActivateTeleport()
	{
		gameObject.SetActive(true);		
		teleportParticle.gameObject.SetActive(true);
		var tm = DOTween.Sequence();
		tm.Append( transform.DOScale(new Vector3(2f,2f,2f),0.3f) );
		tm.AppendCallback(()=>
		{
			ActivateCollider();
		});
		tm.Append( transform.DOScale(new Vector3(1.25f,1.25f,1.25f),0.6f) );
	}

	public void DisableTeleport()
	{
		if(gameObject.activeSelf)
		{
			// A pending re-enable from DoTeleport is dropped before the pad explodes and hides.
			CancelInvoke("ActivateCollider");
			QUADETRA.QUADETRAUtils.SingletonGO<ExplosionManager>.Instance.ExplodeCubeAtPosition(transform.position,transform.lossyScale,transform.rotation,GetComponent<SpriteRenderer>().color);
			teleportParticle.gameObject.SetActive(false);
			gameObject.SetActive(false);
		}
	}

	public void DoTeleport()
	{
		DisableCollider();
		Invoke("ActivateCollider",0.2f);
	}

	void OnTriggerEnter2D ( Collider2D col)
	{
		if(col.tag == "Ball")
		{
			teleportHolder.TeleportBall(GetComponent<Teleport>(),col.gameObject);
		}
	}

	public void DisableCollider()
	{
		teleportCollider.enabled = false;
	}
	
	public void ActivateCollider()
	{
		teleportCollider.enabled = true;
	}
}
