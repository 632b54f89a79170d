// Stand-in for NGUI's UIInput: a text field whose value the player (host or test) types by setting it.
using UnityEngine;

/// <summary>
/// A text input holding the text typed into it.
/// </summary>
public class UIInput : MonoBehaviour
{
    [SerializeField]
    private string _value = "";

    public string value
    {
        get { return _value; }
        set { _value = value ?? ""; }
    }
}
