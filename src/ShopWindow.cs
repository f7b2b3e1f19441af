using UnityEngine;

/// <summary>
/// A shop window that UIManager opens over a background; a billing result or its Close button
/// closes it.
/// </summary>
public class ShopWindow : MonoBehaviour
{
    void ButtonMessage(GameObject obj)
    {
        if (obj.name == "Close") Close();
    }

    public void Close()
    {
        UIManager.UIManagerScript.CloseBackGround();
        NGUITools.Destroy(this.gameObject);
        // The pause menu hides itself to open the gold shop: it comes back with its background.
        if (GamePause._instance != null && !GamePause._instance.gameObject.activeSelf)
        {
            UIManager.UIManagerScript.ShowBackGround(1, 0);
            GamePause._instance.gameObject.SetActive(true);
        }
    }
}
