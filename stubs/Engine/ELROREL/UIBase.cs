// Replaces the maker's framework (ELROREL): base class of every screen and UI element.
using UnityEngine;

/// <summary>
/// Base of the game's UIs. Init runs once when the UI wakes (first instantiated or first shown),
/// Dispose once when it is cleared from the UI buffer or destroyed; Reset is called by whoever opens it.
/// </summary>
public abstract class UIBase : ExtensionMonoBehaviour
{
    private bool _disposed;

    /// <summary>
    /// Runs once, when the UI is created.
    /// </summary>
    public abstract void Init();

    /// <summary>
    /// Called by the opener each time the UI is opened.
    /// </summary>
    public abstract void Reset();

    /// <summary>
    /// Runs once, when the UI goes away.
    /// </summary>
    public abstract void Dispose();

    /// <summary>
    /// Makes the UI visible.
    /// </summary>
    public void Show()
    {
        myGameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the UI; it keeps its state.
    /// </summary>
    public void Hide()
    {
        myGameObject.SetActive(false);
    }

    /// <summary>
    /// Runs Dispose unless it already ran.
    /// </summary>
    internal void DisposeOnce()
    {
        if (!_disposed)
        {
            _disposed = true;
            Dispose();
        }
    }

    private void Awake()
    {
        Init();
    }

    private void OnDestroy()
    {
        DisposeOnce();
    }
}
