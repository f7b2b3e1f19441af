/*
 * Runs the main menu. Start hides the ad object; 0.3 seconds later the start button gets keyboard
 * focus and the quit key is armed. After that, Escape or gamepad button 1 shows the ad and quits
 * three seconds later. The Start, Help and Exit buttons reach ButtonMessage, which swaps this menu
 * for level select or help, or saves user data and quits.
 */
using UnityEngine;

public class GameMenu : MonoBehaviour {
    public static GameMenu _instance;
    public GameObject startBtn;
    public GameObject helpBtn;

    public GameObject ad;

    /// <summary>
    /// Stays false until activateCustomKeysNavigation runs, so the quit key is ignored during the
    /// first 0.3 seconds.
    /// </summary>
    bool isQuitFlg = false;
	// Use this for initialization
	void Start () {
        _instance = this;
        Invoke("activateCustomKeysNavigation",0.3f);

        ad.SetActive(false);
	}

    void activateCustomKeysNavigation()
    {
        CustomUIKeysNavigation ctller = startBtn.GetComponent<CustomUIKeysNavigation>();
        ctller.startsSelected = true;

        // Turning the component off and on re-runs its enable handling so startsSelected takes
        // effect right away.
        startBtn.GetComponent<CustomUIKeysNavigation>().enabled = false;
        startBtn.GetComponent<CustomUIKeysNavigation>().enabled = true;

        isQuitFlg = true;
    }

    // Update is called once per frame
    void Update () {
        if(Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.JoystickButton1))
        {
            if (!isQuitFlg) return;


            ad.SetActive(true);
            Invoke("app_quit", 3f);
        }
	}

    void app_quit(){
        Application.Quit();
    }

    public void ButtonMessage(GameObject obj)
    {
        

        switch (obj.name)
        {
            case "StartGame":
                NGUITools.Destroy(this.gameObject);
                UIManager.UIManagerScript.ShowGameLevel();
                break;
            case "Help":
                NGUITools.Destroy(this.gameObject);
                UIManager.UIManagerScript.ShowGameHelp();
                break;
            case "ExitGame":
                // Writes user data before quitting, so progress from this session is kept.
                GameData.Instance.WriteUserData();
                UIManager.SaveData();
                Application.Quit();
                break;
            default:
                break;
        }             
    }

}
