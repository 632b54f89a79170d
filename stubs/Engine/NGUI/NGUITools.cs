// Stand-in for NGUI's NGUITools: the helpers the game calls.
using UnityEngine;

/// <summary>
/// NGUI helper functions.
/// </summary>
public static class NGUITools
{
    /// <summary>
    /// Creates a child object of the parent (same layer, identity local transform) holding a new T,
    /// named after T.
    /// </summary>
    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go.AddComponent<T>();
    }
}
