// Stand-in for the NGUI asset's NGUITools: the helpers that the game's scripts call.
using UnityEngine;

public static class NGUITools
{
    public static bool GetActive(GameObject go) => go && go.activeInHierarchy;

    public static void Destroy(Object obj)
    {
        if (obj is GameObject go && go) go.transform.parent = null;
        Object.Destroy(obj);
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }
}
