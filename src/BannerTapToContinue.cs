/*
 * Clears the GameManager's banner-click flag, then opens the pause screen through its pauseHolder.
 */
using UnityEngine;
using UnityEngine.UI;

using QUADETRA.QUADETRAUtils;
using QUADETRA.QUADETRACockpit;

public class BannerTapToContinue : MonoBehaviour 
{
	public void ActivatePauseFromBanner()
	{
		SingletonGO<GameManager>.Instance.isBannerClicked = false;
		SingletonGO<GameManager>.Instance.pauseHolder.ActivatePause();
	}		
}
