// Stand-in for the minimap asset, which can't be had here: an icon registered with its owner is on
// the map (shown) until the owner is removed (hidden).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class MiniMapController
{
    static readonly Dictionary<GameObject, Image> icons = new Dictionary<GameObject, Image>();

    public static void RegisterMapObject(GameObject owner, Image icon)
    {
        icons[owner] = icon;
        icon.gameObject.SetActive(true);
    }

    public static void RemoveMapObject(GameObject owner)
    {
        if (icons.Remove(owner, out var icon))
            icon.gameObject.SetActive(false);
    }
}
