// Stand-in for the NGUI asset's UISlider: a plain widget.
using UnityEngine;

public class UISlider : MonoBehaviour { }
