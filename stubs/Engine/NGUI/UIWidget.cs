// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture): they keep what they show; nothing is drawn.
using System;
using UnityEngine;

/// <summary>
/// Base of the drawn NGUI elements: colour, alpha and size.
/// </summary>
public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    public GameObject cachedGameObject
    {
        get { return gameObject; }
    }

    /// <summary>
    /// World position of the widget's centre (widgets are centred on their transform here).
    /// </summary>
    public Vector3 worldCenter
    {
        get { return transform.position; }
    }

    /// <summary>
    /// Snaps the widget's local position to whole pixels.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3((float)Math.Round(pos.x), (float)Math.Round(pos.y), (float)Math.Round(pos.z));
    }
}

/// <summary>
/// A text widget.
/// </summary>
public class UILabel : UIWidget
{
    [SerializeField]
    private string _text = "";

    public string text
    {
        get { return _text; }
        set { _text = value ?? ""; }
    }
}

/// <summary>
/// A widget showing one sprite of an atlas, by name.
/// </summary>
public class UISprite : UIWidget
{
    public string spriteName = "";
}

/// <summary>
/// A widget showing a whole texture; takes the texture's size when made pixel perfect.
/// </summary>
public class UITexture : UIWidget
{
    public Texture mainTexture;

    public override void MakePixelPerfect()
    {
        if (mainTexture != null)
        {
            width = mainTexture.width;
            height = mainTexture.height;
        }
        base.MakePixelPerfect();
    }
}
