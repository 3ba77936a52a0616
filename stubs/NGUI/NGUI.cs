// Stand-in for NGUI's widgets, buttons, events and helpers (global namespace, as NGUI has it).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
    public string mText = "";
    public int mFontSize = 24;

    public string text { get { return mText; } set { mText = value ?? ""; MakePixelPerfect(); } }
    public int fontSize { get { return mFontSize; } set { mFontSize = value; MakePixelPerfect(); } }

    // The width follows the text and the font size: a wide character takes a full size, any other half.
    public void MakePixelPerfect() { width = mText.Sum(c => c < 128 ? mFontSize / 2 : mFontSize); }

    internal override string Show() { return alpha > 0 && mText.Length > 0 ? mText : null; }
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public float mFillAmount = 1;

    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp(value, 0, 1); } }

    internal override string Show()
    {
        string fill = fillAmount < 1 ? "fill " + fillAmount.ToString("0.00") : "";
        if (alpha <= 0 || spriteName.Length + fill.Length == 0) return null;
        return "[" + (spriteName + " " + fill).Trim() + "]";
    }
}

public class EventDelegate
{
    public delegate void Callback();
    readonly Callback callback;
    // What the Inspector sets, and Instantiate copies: a behaviour and the name of its method.
    public MonoBehaviour target;
    public string methodName;

    EventDelegate(Callback callback) { this.callback = callback; }
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        var d = new EventDelegate(callback);
        list.Add(d);
        return d;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (var d in list.ToList())
            if (d.callback != null) d.callback(); else Engine.Call(d.target, d.methodName, null);
    }
}

public class UIButton : MonoBehaviour
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    /// <summary>
    /// isEnabled is a plain field that only gates OnClick, while NGUI's UIButton.isEnabled is a
    /// property that also switches the collider and tints toward disabledColor; none of these
    /// colours is applied to any widget here.
    /// </summary>
    public bool isEnabled = true;
    public Color defaultColor = Color.white, disabledColor = Color.grey, hover = Color.white, pressed = Color.white;

    internal override string Show() { return isEnabled ? "(button)" : "(button, disabled)"; }

    void OnClick()
    {
        if (!isEnabled) return;
        current = this;
        EventDelegate.Execute(onClick);
        current = null;
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void BoolDelegate(GameObject go, bool state);
    public BoolDelegate onPress;

    void OnPress(bool isPressed)
    {
        if (onPress != null) onPress(gameObject, isPressed);
    }
}

public class UIRoot : MonoBehaviour
{
}

public class UIPanel : MonoBehaviour
{
}

public class UIScrollView : MonoBehaviour
{
    // Scrolls back to the start.
    public void ResetPosition() { transform.localPosition = Vector3.zero; }
}

public class UICenterOnChild : MonoBehaviour
{
    public Action onFinished;
    public GameObject centeredObject;

    // Scrolls the child to the centre, then tells onFinished.
    public void CenterOn(Transform target)
    {
        centeredObject = target.gameObject;
        // The stub jumps in one step and calls onFinished at once, whereas NGUI springs the panel
        // over several frames and calls onFinished when the spring settles.
        transform.localPosition = -target.localPosition;
        if (onFinished != null) onFinished();
    }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab, parent.transform);
        go.layer = parent.layer;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go;
    }
}
