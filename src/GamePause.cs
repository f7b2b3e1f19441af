/*
 * Runs the pause panel, which keeps game time frozen while it exists. ButtonMessage routes its
 * buttons to quitting with a save, returning to level select, resuming, restarting, or opening the
 * gold shop. Resuming goes through Close, which sets the game state to run before destroying the
 * panel so that OnDestroy restores normal time. The scene-loading paths reset time themselves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GamePause : MonoBehaviour {
	public UISlider[] slider;
	public UITweener[] tweenTrans;

	string buttonName;
	AsyncOperation async;
    public GameObject continueBtn;
    public GameObject returnSelectBtn;
    public GameObject strengthBtn;
    public static GamePause _instance;

    void Awake()
    {
        
    }

    // Use this for initialization
    void Start () {
        _instance = this;
        // Freezes gameplay while the panel exists.
        Time.timeScale = 0;
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnDestroy()
    {
        // Time is restored only when the state is run, which Close sets first. In other states,
        // time is left as it is.
        if (UIManager.gameState == UIManager.GameState.run)
            Time.timeScale = 1;
        async = null;
    }

    void PlayAnimate()
    {
        for (int i = 0; i < tweenTrans.Length; i++)
        {
            tweenTrans[i].Toggle();            
        }
    }

    public void ButtonMessage(GameObject obj)
    {
        switch (obj.name)
        {
            case "Quit":
                UIManager.SaveData();
                GameData.Instance.WriteUserData();
                Application.Quit();
                break;
            case "ReturnGameLevel":
                StartCoroutine(ReturnGameLevel());
                break;
            case "Continue":
            case "Close":
                Close();
                break;
            case "Retry":
                StartCoroutine(Restart());
                break;
            case "StrengthenBtn":
                UIManager.UIManagerScript.CloseBackGround();
                // The panel is only deactivated, not destroyed, so OnDestroy does not run and time
                // stays frozen while the shop is open.
                this.gameObject.SetActive(false);
                GoldShop();           
                break;
            default:
                break;
        }
    }

    public void Close()
    {
        UIManager.gameState = UIManager.GameState.run;
        UIManager.UIManagerScript.CloseBackGround();
        NGUITools.Destroy(this.gameObject);
    }
    IEnumerator ReturnMainMenu()
    {
        async = Application.LoadLevelAsync("Null");
        yield return async;
        NGUITools.Destroy(this.gameObject);
        UIManager.UIManagerScript.ShowGameMenu();
        UIManager.UIManagerScript.CloseGameScene();
    }
    IEnumerator ReturnGameLevel()
    {
        // Time is restored before loading because the pause left it at 0.
        Time.timeScale = 1;
        async = Application.LoadLevelAsync("Null");
        yield return async;
        NGUITools.Destroy(this.gameObject);
        UIManager.UIManagerScript.ShowGameLevel();
        UIManager.UIManagerScript.CloseGameScene();
    }
    IEnumerator Restart()
    {
        async = Application.LoadLevelAsync("Game");
        yield return async;
        // The background is removed and the game scene shown only after "Game" finishes loading;
        // then time is unfrozen.
        UIManager.UIManagerScript.CloseBackGround();
        UIManager.UIManagerScript.ShowGameScene(-1);
        Time.timeScale = 1;
        NGUITools.Destroy(this.gameObject);
    }

    void GoldShop()
    {
        UIManager.UIManagerScript.ShowBackGround(1, 0);
        // The shop opens 5 units below this panel's z, with background 1.
        UIManager.UIManagerScript.ShowGoldShop(transform.localPosition.z - 5);
    }
}
