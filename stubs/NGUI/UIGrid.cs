// Stand-in for NGUI's UIGrid: lays its children out in cells by localPosition, in rows (Horizontal) or columns (Vertical).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour, ICloneState
{
    public enum Arrangement { Horizontal, Vertical }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    /// <summary>Cells per row (Horizontal) or column (Vertical); 0 means a single line.</summary>
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    /// <summary>Leaves inactive children out of the list and the layout.</summary>
    public bool hideInactive = true;

    bool mReposition;

    /// <summary>Setting it true lays the grid out again in its next Update.</summary>
    public bool repositionNow
    {
        get { return mReposition; }
        set
        {
            mReposition = value;
            if (value) enabled = true;
        }
    }

    void Start() { Reposition(); }

    void Update()
    {
        if (!mReposition) return;
        mReposition = false;
        Reposition();
    }

    /// <summary>The grid's children in layout order (sibling order unless sorted), without inactive ones when hideInactive.</summary>
    public BetterList<Transform> GetChildList()
    {
        var list = new BetterList<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        }
        switch (sorting)
        {
            case Sorting.Alphabetic: list.Sort((a, b) => string.CompareOrdinal(a.name, b.name)); break;
            case Sorting.Horizontal: list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x)); break;
            case Sorting.Vertical: list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y)); break;
        }
        return list;
    }

    public Transform GetChild(int index)
    {
        BetterList<Transform> list = GetChildList();
        return index >= 0 && index < list.size ? list[index] : null;
    }

    /// <summary>Parents the transform to the grid (after its other children) and lays the grid out.</summary>
    public void AddChild(Transform trans) { AddChild(trans, int.MaxValue); }

    /// <summary>Parents the transform to the grid at that place in the child list (0 = first) and lays the grid out.</summary>
    public void AddChild(Transform trans, int index)
    {
        if (trans == null) return;
        BetterList<Transform> list = GetChildList();
        Transform before = index >= 0 && index < list.size ? list[index] : null;
        trans.parent = transform;
        if (before != null && before != trans)
        {
            // The engine stand-in has no SetSiblingIndex, so the child order is set on its child list directly.
            List<Transform> children = transform.children;
            children.Remove(trans);
            children.Insert(children.IndexOf(before), trans);
        }
        Reposition();
    }

    /// <summary>Takes the transform out of the grid (it is unparented) and lays the rest out; false if it was not a child.</summary>
    public bool RemoveChild(Transform trans)
    {
        if (trans == null || trans.parent != transform) return false;
        trans.parent = null;
        Reposition();
        return true;
    }

    /// <summary>Removes the child at that place in GetChildList().</summary>
    public bool RemoveChild(int index) { return RemoveChild(GetChild(index)); }

    /// <summary>Places the listed children in cells from the grid's origin: x grows right and y grows down, cellWidth by cellHeight.</summary>
    public void Reposition()
    {
        mReposition = false;
        BetterList<Transform> list = GetChildList();
        int line = 0, cell = 0;
        for (int i = 0; i < list.size; i++)
        {
            Transform t = list[i];
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * cell, -cellHeight * line, z)
                : new Vector3(cellWidth * line, -cellHeight * cell, z);
            if (++cell >= maxPerLine && maxPerLine > 0)
            {
                cell = 0;
                line++;
            }
        }
    }

    void ICloneState.CopyStateTo(Component clone, Func<object, object> remap) { NGUIClone.Copy(this, clone, remap); }
}
