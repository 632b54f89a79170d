// Stand-in for NGUI's UIButton: its sprite names and whether it takes touches.
using UnityEngine;

/// <summary>
/// A button: the normal sprite it shows on its UISprite, and whether it is enabled
/// (a disabled button takes no touch, see <see cref="UIEventListener.Press"/>).
/// </summary>
public class UIButton : MonoBehaviour
{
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
            UISprite sprite = GetComponent<UISprite>();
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
