// Stand-in for the NGUI asset's UIAtlas: a plain widget.
using UnityEngine;

public class UIAtlas : MonoBehaviour { }
