// Stand-in for the NGUI asset's UIImageButton: a plain widget.
using UnityEngine;

public class UIImageButton : MonoBehaviour { }
