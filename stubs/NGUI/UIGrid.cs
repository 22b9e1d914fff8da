// Stands in for NGUI's UIGrid: lays its children out one under another, in child order.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    const float cellHeight = 200f;

    public bool repositionNow;

    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
            list.Add(transform.GetChild(i));
        return list;
    }

    public void Reposition()
    {
        repositionNow = false;
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; ++i)
            list[i].localPosition = new Vector3(0f, -i * cellHeight, 0f);
    }

    void Update()
    {
        if (repositionNow) Reposition();
    }
}
