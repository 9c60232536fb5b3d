using UnityEngine;
using DG.Tweening;

/// <summary>
/// The play area's background colour, on the object "Background" beside its SpriteRenderer.
/// </summary>
public class Background : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    private Sequence flashSeq;
    private Color colorBeforeFlash;

    public void InitBackground()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        ResetBackground();
    }

    public void ResetBackground()
    {
        SetBackgroundManually(ColorManager.ResetColor());
    }

    public void SetBackground()
    {
        SetBackgroundManually(ColorManager.GetLevelBackgroundColor());
    }

    public void SetBackgroundManually(Color32 color)
    {
        // A colour set directly replaces any fade or flash still running, so it is not overwritten.
        StopTweens();
        spriteRenderer.color = color;
    }

    public void SetDarkness()
    {
        StopTweens();
        spriteRenderer.DOColor(Color.black, 0.5f);
    }

    public void DisableDarkness()
    {
        StopTweens();
        spriteRenderer.DOColor(ColorManager.GetLevelBackgroundColor(), 0.5f);
    }

    public void FlashBackground()
    {
        // A flash during a flash returns to the colour from before the first one.
        if (!flashSeq.IsPlaying())
        {
            colorBeforeFlash = spriteRenderer.color;
        }
        flashSeq.Kill();
        flashSeq = DOTween.Sequence();
        flashSeq.Append(spriteRenderer.DOColor(Color.white, 0.05f));
        flashSeq.Append(spriteRenderer.DOColor(colorBeforeFlash, 0.2f));
    }

    void StopTweens()
    {
        flashSeq.Kill();
        spriteRenderer.DOKill();
    }
}
