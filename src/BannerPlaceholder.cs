using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using QUADETRA.QUADETRAUtils;
using QUADETRA.QUADETRACockpit;

public class BannerPlaceholder : MonoBehaviour 
{
	public Image logo;
	public RawImage background;

	/// <summary>
	/// Only the logo is hidden; the background stays at whatever alpha the last fade left it.
	/// </summary>
	public void InitBanner()
	{
		logo.enabled = false;
	}

	public void BringBanner()
	{
		logo.enabled = true;
		// A fade-out still running from DisableBanner would hide the logo when it completes.
		logo.DOKill();
		logo.DOFade(1.0f, 0.5f);
		background.DOFade(1.0f, 0.5f);
		//
		SyncObject<AdsManager>.Instance.ShowBanner();
	}

	/// <summary>
	/// InitBanner runs only after the logo's fade-out, so the logo stays enabled while it fades.
	/// </summary>
	public void DisableBanner()
	{
		background.DOFade(0.0f, 0.5f);
		logo.DOFade(0.0f, 0.5f).OnComplete(()=>{InitBanner();});
	}
}
