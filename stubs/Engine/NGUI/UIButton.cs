// Stand-in for NGUI's UIButton: its sprite names and whether it takes touches.
using UnityEngine;

/// <summary>
/// A button: the normal sprite it shows on its target's UISprite, and whether it is enabled
/// (a disabled button takes no touch, see <see cref="UIEventListener.Press"/>).
/// </summary>
public class UIButton : MonoBehaviour
{
    /// <summary>The object whose UISprite shows the button's sprite; its own object when null.</summary>
    /// <remarks>Hidden so a prefab that leaves it out keeps null (its own object), not a blank child.</remarks>
    [HideInInspector]
    public GameObject tweenTarget;

    [SerializeField]
    private string _normalSprite;
    [SerializeField]
    private bool _isEnabled = true;

    public string normalSprite
    {
        get { return _normalSprite; }
        set
        {
            _normalSprite = value;
            UISprite sprite = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.spriteName = value;
            }
        }
    }

    public bool isEnabled
    {
        get { return _isEnabled && enabled; }
        set { _isEnabled = value; }
    }
}
