/*
 * Shows an info panel that closes when Escape is released or the "Close" button is clicked.
 * Closing destroys the panel and brings back the game menu.
 */
using UnityEngine;

public class GameInfo : MonoBehaviour {

    void Awake()
    {
        
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Only the keyboard Escape key is checked here; gamepad buttons do not close this panel.
		if(Input.GetKeyUp(KeyCode.Escape))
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
