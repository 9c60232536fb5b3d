/*
 * While enabled, the eyes and mouth pulse through endless linear scale tweens that swing back and
 * forth every 0.1 s. OnDisable kills them, so re-enabling the object does not stack a second set.
 */
using UnityEngine;
using DG.Tweening;

public class FrenzyCubeAnimation : MonoBehaviour
{
    public Transform eye_left;
    public Transform eye_right;
    public Transform mouth;

    void OnEnable()
    {
        eye_left.DOScale(0.25f, 0.1f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        eye_right.DOScale(0.1f, 0.1f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        mouth.DOScaleX(0.3f, 0.1f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        mouth.DOScaleY(0.3f, 0.1f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
    }

    void OnDisable()
    {
        eye_left.DOKill(false);
        eye_right.DOKill(false);
        mouth.DOKill(false);
    }
}
