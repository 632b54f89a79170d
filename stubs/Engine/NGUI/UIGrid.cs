// Stand-in for NGUI's UIGrid: lays its active children out in a column of cells.
using UnityEngine;

/// <summary>
/// Places its active children in a column of cells, one under another. It repositions on the
/// frame after it is enabled, then disables itself (so toggling enabled repositions it).
/// </summary>
public class UIGrid : MonoBehaviour
{
    public float cellHeight = 200f;

    /// <summary>
    /// Parents the child under the grid and repositions the grid.
    /// </summary>
    public void AddChild(Transform trans)
    {
        trans.parent = transform;
        Reposition();
    }

    /// <summary>
    /// Moves each active child to its cell, in child order.
    /// </summary>
    public void Reposition()
    {
        int index = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            child.localPosition = new Vector3(0f, -index * cellHeight, child.localPosition.z);
            index++;
        }
    }

    private void Update()
    {
        Reposition();
        enabled = false;
    }
}
