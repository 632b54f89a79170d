// Stand-in for NGUI's EventDelegate: a callback made from a method, kept in lists that NGUI components run.
using System.Collections.Generic;

/// <summary>
/// One callback in an NGUI event list (onFinished, onChange).
/// </summary>
public class EventDelegate
{
    public delegate void Callback();

    private Callback _callback;

    public EventDelegate(Callback call)
    {
        _callback = call;
    }

    /// <summary>
    /// Runs the callback; false when there is none.
    /// </summary>
    public bool Execute()
    {
        if (_callback == null)
        {
            return false;
        }
        _callback();
        return true;
    }

    /// <summary>
    /// Runs every delegate of the list, over a copy so a callback may clear or change the list.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }
}
