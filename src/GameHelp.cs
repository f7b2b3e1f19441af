/*
 * Closes the help panel when Escape, gamepad button 1 or key code 10 is released, or when the
 * button named "Close" is clicked. Closing destroys the panel and shows the game menu again.
 */
using UnityEngine;

public class GameHelp : MonoBehaviour
{
    void Awake()
    {

    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // GetKeyUp fires once on release, so holding a key does not close the panel repeatedly.
        if(Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.JoystickButton1) || Input.GetKeyUp((KeyCode)10))
        {
            Close();
        }
    }

    void ButtonMessage(GameObject obj)
    {
        string objName = obj.name;
        switch (objName)
        {
            case "Close":
                Close();
                break;
            default:
                break;
        }

    }

    void Close()
    {
        NGUITools.Destroy(this.gameObject);
        UIManager.UIManagerScript.ShowGameMenu();
    }
}
