// Replaces the maker's framework (ELROREL): the UI manager (UI buffer, dialogs, scene-switch cover).
using System;
using System.Collections.Generic;
using ELROREL.Core.UI;
using ELROREL.UI;
using UnityEngine;

/// <summary>
/// Opens UIs from the prefabs at Resources "UI/&lt;name&gt;" under its own object (the UI root) and keeps
/// them in a buffer by name: a closed UI is shown again by the next OpenUI of that name until it is
/// cleared from the buffer. Also makes the Alert and Confirm dialogs and the scene-switch cover.
/// </summary>
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Raised with the name and object of every UI or dialog that opens (for the host's log).
    /// </summary>
    public static event Action<string, GameObject> onOpen;

    private readonly Dictionary<string, GameObject> _uiBuffer = new Dictionary<string, GameObject>();
    private UISwitchScene _switchScene;

    /// <summary>
    /// Shows the buffered UI of that name, or instantiates its prefab under the UI root (its Init
    /// runs then). The caller calls Reset.
    /// </summary>
    public GameObject OpenUI(string name)
    {
        GameObject go;
        if (!_uiBuffer.TryGetValue(name, out go) || go == null)
        {
            GameObject prefab = Resources.Load<GameObject>("UI/" + name);
            if (prefab == null)
            {
                throw new ArgumentException("No UI prefab at Resources UI/" + name);
            }
            go = Instantiate(prefab);
            go.name = prefab.name;
            go.transform.SetParent(transform);
            _uiBuffer[name] = go;
        }
        go.SetActive(true);
        RaiseOpen(name, go);
        return go;
    }

    /// <summary>
    /// OpenUI, returning the UI's component of type T.
    /// </summary>
    public T OpenUI<T>(string name) where T : Component
    {
        return OpenUI(name).GetComponent<T>();
    }

    /// <summary>
    /// Hides the UI; it stays in the buffer.
    /// </summary>
    public void CloseUI(GameObject ui)
    {
        ui.SetActive(false);
    }

    /// <summary>
    /// Removes the UI from the buffer, runs its Dispose and destroys it.
    /// </summary>
    public void CloseUIAndClearUIBuffer(GameObject ui)
    {
        foreach (KeyValuePair<string, GameObject> pair in new List<KeyValuePair<string, GameObject>>(_uiBuffer))
        {
            if (pair.Value == ui || pair.Value == null)
            {
                _uiBuffer.Remove(pair.Key);
            }
        }
        UIBase uiBase = ui.GetComponent<UIBase>();
        if (uiBase != null)
        {
            uiBase.DisposeOnce();
        }
        ui.SetActive(false);
        Destroy(ui);
    }

    /// <summary>
    /// The scene-switch cover (one, kept under the UI root).
    /// </summary>
    public UISwitchScene SwitchScene()
    {
        if (_switchScene == null)
        {
            GameObject go = new GameObject("UISwitchScene");
            go.transform.SetParent(transform);
            _switchScene = go.AddComponent<UISwitchScene>();
        }
        return _switchScene;
    }

    /// <summary>
    /// A new message dialog with an OK button; call Show on it.
    /// </summary>
    public UIAlert Alert()
    {
        return UIAlert.Create(transform);
    }

    /// <summary>
    /// A new question dialog with OK and Cancel buttons; call Show on it.
    /// </summary>
    public UIConfirm Confirm()
    {
        return UIConfirm.Create(transform);
    }

    /// <summary>
    /// Sets the layer of the object and everything under it.
    /// </summary>
    public static void SetGameObjectLayer(Transform root, int layer)
    {
        root.gameObject.layer = layer;
        for (int i = 0; i < root.childCount; i++)
        {
            SetGameObjectLayer(root.GetChild(i), layer);
        }
    }

    /// <summary>
    /// Projects a world point through the camera onto the UI plane, where the screen spans y from -1 to 1
    /// (x scaled alike) around the UI root, z 0.
    /// </summary>
    public static Vector3 WorldPositionToUIPosition(Vector3 worldPosition, Camera camera)
    {
        Transform t = camera.transform;
        Vector3 d = worldPosition - t.position;
        Vector3 f = t.forward;
        Vector3 u = t.up;
        Vector3 r = new Vector3(u.y * f.z - u.z * f.y, u.z * f.x - u.x * f.z, u.x * f.y - u.y * f.x);
        float depth = d.x * f.x + d.y * f.y + d.z * f.z;
        float halfHeight = depth * Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
        return new Vector3((d.x * r.x + d.y * r.y + d.z * r.z) / halfHeight, (d.x * u.x + d.y * u.y + d.z * u.z) / halfHeight, 0f);
    }

    /// <summary>
    /// Tells the onOpen listeners that a UI or dialog opened.
    /// </summary>
    internal static void RaiseOpen(string name, GameObject go)
    {
        if (onOpen != null)
        {
            onOpen(name, go);
        }
    }
}
