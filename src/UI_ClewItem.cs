/*
 * Animates one prompt label rising 100 units and fading, then parks it off-screen and returns it
 * to its pool through completeFun.
 */
using DG.Tweening;
using UnityEngine;

public class UI_ClewItem : MonoBehaviour {

    public delegate void CompleteCallBack(UI_ClewItem value);

    public static Color addScoreColor = new Color(177 / 255f, 253 / 255f, 2 / 255f);

    public UILabel label;
    public CompleteCallBack completeFun;

    private Vector3 movePos = Vector3.zero;

    private Tweener tweener;
    private Tweener tweenerAl;

    public void Show(string value, Color color, int size = 36)
    {
        label.text = value;
        label.color = color;
        label.fontSize = size;

        movePos = transform.localPosition;
        movePos.y += 100;

        // Tweens are built once with auto-kill off, so a reused item restarts them with new start
        // and end values instead of creating new tweens.
        if (tweener == null)
        {
            tweener = Atween.toPosition(transform, movePos, 1, Ease.Linear, 0, false, TweenerComplete);
            tweenerAl = Atween.toAlpha(transform, 0, 0.4f, null, false, 0.5f);
            tweener.SetAutoKill(false);
            tweenerAl.SetAutoKill(false);
        }
        else
        {
            tweener.ChangeValues(transform.localPosition, movePos);
            tweener.Restart();
            tweenerAl.ChangeValues(label.alpha, 0);
            tweenerAl.Restart();
        }
    }

    private void TweenerComplete()
    {
        // Only items with completeFun set are parked at x = 100000 and handed back.
        if (completeFun != null)
        {
            transform.localPosition = new Vector2(100000f, 0f);
            completeFun(this);
        }
    }
}
