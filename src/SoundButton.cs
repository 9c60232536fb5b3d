/*
 * Keeps a toggle button's sprite in step with SoundManager.isOn. SetImage shows the current state.
 * SetSound shows the opposite sprite before calling SoundManager.SetSound, so the button reflects
 * the state after the toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using QUADETRA.QUADETRAUtils;

public class SoundButton : MonoBehaviour {
	
	private Image soundImage;
	public Sprite soundOff_sprite;
	public Sprite soundOn_sprite;
	
	void Awake(){
		soundImage = GetComponent<Image>();
	}
	
	public void SetImage(){
		if(SingletonGO<SoundManager>.Instance.isOn){
			soundImage.sprite = soundOn_sprite;
		}else{
			soundImage.sprite = soundOff_sprite;
		}
	}
	
	public void SetSound(){
		if(SingletonGO<SoundManager>.Instance.isOn){
			soundImage.sprite = soundOff_sprite;
		}else{
			soundImage.sprite = soundOn_sprite;
		}
		
		SingletonGO<SoundManager>.Instance.SetSound();
	}
}
