using DG.Tweening;
using UnityEngine;

/// <summary>
/// Tween helpers on DOTween; each tween's target is the transform it moves, so DOTween.Kill(transform) stops them.
/// isRelative adds the value to the current one instead of going to it.
/// </summary>
public class Atween
{
    public static Tweener toPosition(Transform target, Vector3 to, float duration = 0.3f, Ease ease = Ease.OutQuad, float delay = 0, bool isRelative = false, TweenCallback onComplete = null)
    {
        Vector3 end = isRelative ? target.localPosition + to : to;
        return Setup(DOTween.To(() => target.localPosition, (x) => target.localPosition = x, end, duration), target, ease, delay, onComplete);
    }

    public static Tweener toScale(Transform target, Vector3 to, float duration = 0.3f, Ease ease = Ease.OutQuad, float delay = 0, bool isRelative = false, TweenCallback onComplete = null)
    {
        Vector3 end = isRelative ? target.localScale + to : to;
        return Setup(DOTween.To(() => target.localScale, (x) => target.localScale = x, end, duration), target, ease, delay, onComplete);
    }

    //渐变目标上 UIWidget 的透明度
    public static Tweener toAlpha(Transform target, float to, float duration = 0.3f, TweenCallback onComplete = null, bool isRelative = false, float delay = 0)
    {
        UIWidget widget = target.GetComponent<UIWidget>();
        float end = isRelative ? widget.alpha + to : to;
        return Setup(DOTween.To(() => widget.alpha, (x) => widget.alpha = x, end, duration), target, Ease.Linear, delay, onComplete);
    }

    static Tweener Setup(Tweener tweener, Transform target, Ease ease, float delay, TweenCallback onComplete)
    {
        tweener.SetTarget(target).SetEase(ease).SetDelay(delay);
        if (onComplete != null)
        {
            tweener.OnComplete(onComplete);
        }
        return tweener;
    }
}
