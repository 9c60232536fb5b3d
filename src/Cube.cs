/*
 * A cube obstacle that grows in from zero scale when initialized, fades to full opacity when
 * activated, and then starts optional looping effects. The init scale tween must finish before
 * CheckScaling starts a pulse. The shadow fade at activation must finish before CheckPowerup runs.
 * Destroying kills the tweens on the transform and both renderers, spawns an explosion and
 * deactivates the object.
 */
using DG.Tweening;
using QUADETRA;
using UnityEngine;

public class Cube : Obstacle
{
    public bool isScaling;
    public float scalingDelay;

#region Controllers
    public override void InitObstacle(Color32 color)
    {
        base.InitObstacle(color);
        transform.localScale = Vector3.zero;
        // DOScale with one float scales every axis to originalScale.x, so a non-uniform original
        // scale comes back uniform.
        transform.DOScale(originalScale.x, 0.3f).SetDelay(scalingDelay).OnComplete(() => CheckScaling());
    }

    public override void ActivateObstacle()
    {
        base.ActivateObstacle();
        obstacleSpriteRenderer.DOColor(new Color(obstacleSpriteRenderer.color.r, obstacleSpriteRenderer.color.g, obstacleSpriteRenderer.color.b, 1), 0.3f);
        shadowSpriteRenderer.DOColor(new Color(shadowSpriteRenderer.color.r, shadowSpriteRenderer.color.g, shadowSpriteRenderer.color.b, 1), 0.3f).OnComplete(() => CheckPowerup());
    }

    public override void DestroyObstacle()
    {
        // The active check means an already hidden cube spawns no second explosion, but the base
        // call below still runs.
        if(gameObject.activeSelf)
        {
            transform.DOKill();
            obstacleSpriteRenderer.DOKill();
            shadowSpriteRenderer.DOKill();

            QUADETRA.QUADETRAUtils.SingletonGO<ExplosionManager>.Instance.ExplodeCubeAtPosition(transform.position, transform.lossyScale, transform.rotation, GetComponent<SpriteRenderer>().color);

            gameObject.SetActive(false);
        }

        base.DestroyObstacle();
    }
#endregion

#region UI
    private void CheckScaling()
    {
        if (isScaling)
        {
            // Example: with originalScale.x of 2, the cube moves between 2 and 1, one second per
            // leg, with no end.
            float toScale = originalScale.x / 2f;
            transform.DOScale(toScale, 1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCirc);
        }
    }

    private void CheckPowerup()
    {
        if (isPowerup)
        {
            if (powerupType == Obstacle.PowerupType.Normal)
            {
                obstacleSpriteRenderer.color = Color.white;
                obstacleSpriteRenderer.DOColor(new Color(1, 1, 1, 0.5f), 0.3f).SetLoops(-1, LoopType.Yoyo);
                shadowSpriteRenderer.DOColor(new Color(shadowSpriteRenderer.color.r, shadowSpriteRenderer.color.g, shadowSpriteRenderer.color.b, 0.5f), 0.3f).SetLoops(-1, LoopType.Yoyo);
            }

            if (powerupType == PowerupType.Frenzy)
            {
                FrenzyCubeColorLoop();
                StartCoroutine(Utilities.Wiggle(transform, transform.localPosition, 0.2f, 0.1f));
            }
        }
    }

    private void FrenzyCubeColorLoop()
    {
        // The method calls itself again in OnComplete, so the color changes every 0.15 seconds
        // until the renderer's tweens are killed.
        obstacleSpriteRenderer.DOColor(ColorManager.GetNextFrenzyCubeColor(), 0.15f).OnComplete(() => FrenzyCubeColorLoop());
    }
#endregion
}
