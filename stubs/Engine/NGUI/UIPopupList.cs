// Stand-in for NGUI's UIPopupList: a chosen item; choosing another runs onChange.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A drop-down list. Setting <see cref="value"/> to a different item runs <see cref="onChange"/>
/// with <see cref="current"/> set to this list.
/// </summary>
public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField]
    private string _value;

    public string value
    {
        get { return _value; }
        set
        {
            if (_value == value)
            {
                return;
            }
            _value = value;
            UIPopupList previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }
}
