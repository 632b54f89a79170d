// Stand-in for NGUI's UIEventListener: per-object touch delegates, and Press, the stand-in's touch input.
using UnityEngine;

/// <summary>
/// Holds the touch delegates of one object. There is no screen input in the stand-in: the host and
/// the tests touch an object with <see cref="Press"/>.
/// </summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VoidDelegate onDragOver;
    public VoidDelegate onDragOut;

    /// <summary>
    /// The listener of the object, added on first use.
    /// </summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }

    /// <summary>
    /// Stand-in only: one touch on the object, sent as NGUI's input sends it: the OnPress(true),
    /// OnPress(false) and OnClick messages, which a listener hands to its delegates. An inactive
    /// object, or one whose UIButton is disabled, takes no touch.
    /// </summary>
    public static void Press(GameObject go)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return;
        }
        UIButton button = go.GetComponent<UIButton>();
        if (button != null && !button.isEnabled)
        {
            return;
        }
        go.Dispatch("OnPress", true);
        go.Dispatch("OnPress", false);
        go.Dispatch("OnClick");
    }

    private void OnPress(bool isPressed)
    {
        if (onPress != null)
        {
            onPress(gameObject, isPressed);
        }
    }

    private void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    /// <summary>
    /// Stand-in only: a touch moved by delta on the object, sent as NGUI sends it, the OnDrag(Vector2) message.
    /// </summary>
    public static void Drag(GameObject go, Vector2 delta)
    {
        if (go != null && go.activeInHierarchy)
        {
            go.Dispatch("OnDrag", delta);
        }
    }
}
