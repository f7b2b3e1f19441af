using UnityEngine;

/// <summary>
/// Pool of reusable objects: an object given back is deactivated rather than destroyed.
/// </summary>
public static class ObjectBuffer
{
    public static void DestroyBufferObject(GameObject obj)
    {
        obj.SetActive(false);
    }
}
