// Stand-in for the NGUI asset's UISprite: the name of the sprite shown; no art is drawn.
using UnityEngine;

public class UISprite : MonoBehaviour
{
    public string spriteName;

    public void ChangeSprite(string name) => spriteName = name;
}
