/*
 * Tints every listed mesh and skinned renderer through two shader colours. _Color1 rests at 0.6
 * grey, and Flash turns it white for 0.1 s. ChangeColor sets _Color from a five-entry palette.
 * Reading .material gives each renderer its own material instance, so only these objects change.
 */
using System.Collections;
using UnityEngine;

public class MaterialFlash : MonoBehaviour
{
    public MeshRenderer[] myRender;
    public SkinnedMeshRenderer[] skinRender;
    private bool _isFlash;
    private Color[] color = new Color[] { Color.white, Color.red, Color.blue, Color.green, Color.magenta };

    private void OnEnable()
    {
        // A flash cut short by deactivation would leave _isFlash set; resetting it here lets later
        // flashes run.
        this._isFlash = false;
        for (int i = 0; i < this.skinRender.Length; i++)
        {
            this.skinRender[i].material.SetColor("_Color1", new Color(0.6f, 0.6f, 0.6f, 1f));
        }
        for (int cnt = 0; cnt < myRender.Length; cnt++)
        {
            this.myRender[cnt].material.SetColor("_Color1", new Color(0.6f, 0.6f, 0.6f, 1f));
        }
    }

    /// <summary>
    /// colorIndex must be 0 to 4 to stay inside the palette.
    /// </summary>
    public void ChangeColor(int colorIndex)
    {
        for (int i = 0; i < this.skinRender.Length; i++)
        {
            this.skinRender[i].material.SetColor("_Color", this.color[colorIndex]);
        }
        for (int cnt = 0; cnt < myRender.Length; cnt++)
        {
            this.myRender[cnt].material.SetColor("_Color", this.color[colorIndex]);
        }
    }

    public void Flash()
    {
        // Calls made while a flash is running are ignored rather than restarting it.
        if (!this._isFlash)
        {
            this._isFlash = true;
            base.StartCoroutine("FlashChange");
        }
    }

    private IEnumerator FlashChange()
    {
        for (int i = 0; i < this.skinRender.Length; i++)
        {
            this.skinRender[i].material.SetColor("_Color1", Color.white);
        }
        for (int cnt = 0; cnt < myRender.Length; cnt++)
        {
            this.myRender[cnt].material.SetColor("_Color1", Color.white);
        }
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < this.skinRender.Length; i++)
        {
            this.skinRender[i].material.SetColor("_Color1", new Color(0.6f, 0.6f, 0.6f, 1f));
        }
        for (int cnt = 0; cnt < myRender.Length; cnt++)
        {
            this.myRender[cnt].material.SetColor("_Color1", new Color(0.6f, 0.6f, 0.6f, 1f));
        }
        this._isFlash = false;
    }
}
