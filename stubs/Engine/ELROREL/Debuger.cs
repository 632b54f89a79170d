// Replaces the maker's framework (ELROREL): the debug log helper.
using UnityEngine;

/// <summary>
/// The framework's log: forwards to the engine's Debug log.
/// </summary>
public static class Debuger
{
    /// <summary>
    /// Writes a message to the log.
    /// </summary>
    public static void Log(object message)
    {
        Debug.Log(message);
    }
}
