using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A track tile: its spline, the tile that follows it and the Items placed on it.
/// </summary>
public class Scene : MonoBehaviour
{
    public Spline spline;
    public Scene nextScene;

    List<Item> items = new List<Item>();

    void Awake()
    {
        items.AddRange(GetComponentsInChildren<Item>(true));
    }

    public void removeItem(Item item, bool recycle)
    {
        items.Remove(item);
        if (recycle)
        {
            item.recycleSelf();
        }
    }
}
