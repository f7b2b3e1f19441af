// Stand-in for the NGUI asset's UICamera: keeps the selected object and sends it OnKey for each key
// pressed this frame.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static GameObject selectedObject;

    void Update()
    {
        foreach (KeyCode key in Input.down)
            if (selectedObject) selectedObject.SendMessage("OnKey", key);
    }
}
