// Stand-in for the NGUI asset's UILabel: the text shown.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}
