// Stand-in for the NGUI asset's UIButtonMessage: a click sends functionName to target, with the button.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName = "ButtonMessage";

    void OnClick()
    {
        (target ? target : gameObject).SendMessage(functionName, gameObject);
    }
}
