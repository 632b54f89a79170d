// Stand-in for NGUI's UIGrid: lays its active children out in cells.
using UnityEngine;

/// <summary>
/// Places its active children in a grid of cells, one line after another. It repositions on the
/// frame after it is enabled, then disables itself (so toggling enabled repositions it).
/// </summary>
public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Vertical;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    /// <summary>Cells in a line before the next line starts; 0 for one line.</summary>
    public int maxPerLine = 0;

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
            int line = maxPerLine > 0 ? index / maxPerLine : 0;
            int cell = maxPerLine > 0 ? index % maxPerLine : index;
            float z = child.localPosition.z;
            child.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cell * cellWidth, -line * cellHeight, z)
                : new Vector3(line * cellWidth, -cell * cellHeight, z);
            index++;
        }
    }

    private void Update()
    {
        Reposition();
        enabled = false;
    }
}
