/*
 * Animates a share or invite button with a looping pulse and sets which action and message it
 * carries. InitShare builds a single paused sequence in which four cube images and the button
 * image shrink and grow back forever, then hides the object; it must run before the other methods
 * use that sequence. ActivateShare shows the object, swaps the sprite, shareType and the
 * InviteButtonScript text, and restarts the pulse. DisableShare only pauses the pulse and leaves
 * the object active.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShareAnimator : MonoBehaviour {
	public ShareType shareType = ShareType.Share;
	public Sprite shareSprite;
	public Sprite inviteSprite;
	public Image left_cube_1;
	public Image left_cube_2;
	public Image right_cube_1;
	public Image right_cube_2;
	public Image share;
	
	public InviteButtonScript inviteButtonScript;
	
	private Vector3 left_cube_1_originalScale;
	private Vector3 left_cube_2_originalScale;
	private Vector3 right_cube_1_originalScale;
	private Vector3 right_cube_2_originalScale;
	
	private float share_originalXScale;
	
	private Sequence shareSeq;
	
	public void InitShare(){
		shareSeq = DOTween.Sequence();
		
		// The cubes scale to 0 or 0.01 and the button squashes vertically to 0.01 over 0.3 s, then
		// yoyo back; Join makes them all start together.
		shareSeq.Append(left_cube_1.transform.DOScale(0, 0.3f).SetLoops(-1, LoopType.Yoyo));
		shareSeq.Join(left_cube_2.transform.DOScale(0.01f, 0.3f).SetLoops(-1, LoopType.Yoyo));
		
		shareSeq.Join(right_cube_1.transform.DOScale(0, 0.3f).SetLoops(-1, LoopType.Yoyo));
		shareSeq.Join(right_cube_2.transform.DOScale(0.01f, 0.3f).SetLoops(-1, LoopType.Yoyo));
		
		shareSeq.Join(share.transform.DOScaleY(0.01f, 0.3f).SetLoops(-1, LoopType.Yoyo));
		
		shareSeq.SetLoops(-1, LoopType.Yoyo);
		
		shareSeq.Pause();
		
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// The default of false selects Invite; passing true selects the Share sprite and a text that
	/// contains the [Highscore] token.
	/// </summary>
	public void ActivateShare(bool isShare = false){
		gameObject.SetActive(true);
		
		if(isShare){
			share.sprite = shareSprite;
			shareType = ShareType.Share;
			
			inviteButtonScript.InviteText = "Join the Frenzy, my highscore is [Highscore] can you beat it?";
		}else{
			share.sprite = inviteSprite;
			shareType = ShareType.Invite;
			
			inviteButtonScript.InviteText = "The Lemon King wants to meet you! Play Frenzy Ball now!";
		}
		
		shareSeq.Restart();
	}
	
	public void DisableShare(){
		shareSeq.Pause();
	}
	
	public enum ShareType {
		Share = 0,
		Invite = 1
	}
}
