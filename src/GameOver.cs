/*
 * Runs the result panel shown when a stage ends and freezes game time while it is up. Start
 * chooses the win or lose look from UIManager.gameState, records a win in the user's progress,
 * saves, and focuses Restart. On a win, keyboard and gamepad input moves focus between Next and
 * Restart; on a loss, the confirm key only restarts. Clicked buttons go through ButtonMessage,
 * which plays the panel tween; AnimateFinished later runs the action named by buttonName.
 * Scene-loading actions keep their AsyncOperation in async, which blocks further input, and
 * OnDestroy restores time and removes the background.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class GameOver : MonoBehaviour
{
    public enum Func_BtnType
    {
        NextLevel_Btn = 0,
        Restart_Btn = 1
    }

    /// <summary>
    /// Which button has keyboard and gamepad focus. It starts on Restart and changes only through
    /// focusMoveLeft and focusMoveRight.
    /// </summary>
    private Func_BtnType nowFunc_BtnType;
    public UITweener tweenTrans;
    public UISprite result;
    AsyncOperation async;

    int waveNum = 0;

    public UIImageButton next_level_button;
    public GameObject restart_btn;

    float tmpJoyStickX;
    bool forJoyStickMoveFlg = true;

    /// <summary>
    /// Starts as "init" rather than empty, so ButtonMessage ignores clicks until AnimateFinished
    /// has run once and cleared it. After a click it holds that button's name until AnimateFinished
    /// consumes it.
    /// </summary>
    string buttonName = "init";

    void Start()
    {
        if (UIManager.gameState == UIManager.GameState.GameOver)
        {
            result.ChangeSprite("lose_bg");
            // On a loss, Next is hidden by scaling it to zero and disabling its button component;
            // its GameObject stays active.
            next_level_button.transform.localScale = Vector3.zero;
            next_level_button.enabled = false;
        }
        if (UIManager.gameState == UIManager.GameState.GameWin)
        {
            // After level 8 sub-level 3 the Next object is deactivated, which focusMoveLeft checks
            // for.
            if (GameLevel.current_level_id == 8 && GameLevel.current_sub_level_id == 3)
            {                
                next_level_button.gameObject.SetActive(false);
            }
            else
            {
                next_level_button.transform.localScale = new Vector3(1, 1, 1);
                next_level_button.enabled = true;
            }
            // The win is recorded before the save below, so the saved progress includes this
            // stage.
            UserData.Instance.setPassedUserLevelAndSubLevelId(GameLevel.current_level_id, GameLevel.current_sub_level_id);
            result.ChangeSprite("win_bg");
        }

        GameData.Instance.WriteUserData();

        // Pauses gameplay while the panel is shown; OnDestroy sets it back to 1.
        Time.timeScale = 0f;

        nowFunc_BtnType = Func_BtnType.Restart_Btn;
        setRestartBtnAnimate();
    }
    void Update()
    {
        // Keys are ignored once a load has started, so repeated presses start no extra loads.
        if (async != null) return;

        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton1))
        {
            StartCoroutine(ReturnGameLevel());
        }

        // On a win, holding the stick past ±0.2 triggers a move every frame. This is harmless
        // because moving toward the side that already has focus does nothing. For example, at -0.5
        // with Next already focused, nothing changes.
        tmpJoyStickX = Input.GetAxis("LeftStickHorizontal");

        if (UIManager.gameState == UIManager.GameState.GameOver)
        {
            // A loss offers only one action, so any confirm key restarts.
            if (Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown((KeyCode)10))
            {
                StartCoroutine(Restart());
            }
        }
        else if (UIManager.gameState == UIManager.GameState.GameWin)
        {
            dealwithInputControl();
        }
    }

    void dealwithInputControl()
    {
        //LEFT
        if (Input.GetKeyDown(KeyCode.LeftArrow) || tmpJoyStickX < -0.2f)
        {
            focusMoveLeft();
        }

        //RIGHT
        if (Input.GetKeyDown(KeyCode.RightArrow) || tmpJoyStickX >=0.2f)
        {
            focusMoveRight();
        }


        //reenter group_btn
        if (Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.KeypadEnter)|| Input.GetKeyDown((KeyCode)10))
        {
            if (nowFunc_BtnType == Func_BtnType.NextLevel_Btn)
            {
                NextLevel();
            }
            else
            {
                StartCoroutine(Restart());
            }
        }
    }
    void focusMoveRight()
    {
        switch (nowFunc_BtnType)
        {
            case Func_BtnType.NextLevel_Btn:
                nowFunc_BtnType = Func_BtnType.Restart_Btn;
                setRestartBtnAnimate();
                break;
            case Func_BtnType.Restart_Btn:
                break;
            default:
                break;
        }
    }
    void focusMoveLeft()
    {
        switch (nowFunc_BtnType)
        {
            case Func_BtnType.NextLevel_Btn:
                break;
            case Func_BtnType.Restart_Btn:
                // Stage 8-3 hides Next, so the focus stays on Restart.
                if (!NGUITools.GetActive(next_level_button.gameObject)) break;
                nowFunc_BtnType = Func_BtnType.NextLevel_Btn;
                setNext_btnAnimate();
                break;
            default:
                break;
        }
    }
    void setRestartBtnAnimate()
    {
        stopAllBtnsAnim();
        // Only the focused button pulses, because stopAllBtnsAnim turns off both tweens first.
        restart_btn.GetComponent<TweenScale>().enabled = true;
    }
    void setNext_btnAnimate()
    {
        stopAllBtnsAnim();
        next_level_button.GetComponent<TweenScale>().enabled = true;
    }

    void stopAllBtnsAnim()
    {
        restart_btn.GetComponent<TweenScale>().enabled = false;
        next_level_button.GetComponent<TweenScale>().enabled = false;
    }

    void AnimateFinished()
    {
        switch (buttonName)
        {
            case "Close":
                StartCoroutine(ReturnGameLevel());
                break;
            case "Restart":
                StartCoroutine(Restart());
                break;
            case "NextLevel":
                NextLevel();
                break;
            case "Return":
                StartCoroutine(ReturnGameLevel());
                break;
            case "init":
                break;
            default:
                break;
        }
        // Cleared after the action so the next click is accepted.
        buttonName = string.Empty;
    }

    void ButtonMessage(GameObject obj)
    {
        if (buttonName != string.Empty) return;

        buttonName = obj.name;

        switch (buttonName)
        {
            case "Close":
                tweenTrans.Toggle();
                break;
            case "Restart":
                tweenTrans.Toggle();
                break;
            case "NextLevel":
                tweenTrans.Toggle();
                break;
            case "Return":
                tweenTrans.Toggle();
                break;
            default:
                break;
        }
    }

    void OnDestroy()
    {
        UIManager.UIManagerScript.CloseBackGround();
        // Clearing async and resetting time here lets gameplay resume at normal speed in the next
        // scene.
        async = null;
        Time.timeScale = 1;
    }

    IEnumerator ReturnGameLevel()
    {
        // Loads the "Null" scene and waits for it to finish. Only then does it close the game
        // scene and show level select with background 0.
        async = Application.LoadLevelAsync("Null");
        yield return async;
        UIManager.UIManagerScript.CloseGameScene();
        UIManager.UIManagerScript.ShowBackGround(0, 0);
        UIManager.UIManagerScript.ShowGameLevel();
        NGUITools.Destroy(gameObject);
    }
    IEnumerator ReturnMainMenu()
    {
        async = Application.LoadLevelAsync("Null");
        yield return async;
        UIManager.UIManagerScript.CloseGameScene();
        UIManager.UIManagerScript.ShowBackGround(0, 0);
        UIManager.UIManagerScript.ShowGameMenu();
        NGUITools.Destroy(gameObject);
    }
    IEnumerator Restart()
    {
        // Reloads the "Game" scene and shows the game scene at -1 once loading completes.
        async = Application.LoadLevelAsync("Game");
        yield return async;
        UIManager.UIManagerScript.ShowGameScene(-1);
        NGUITools.Destroy(gameObject);
    }

    void NextLevel()
    {
        //进入下一关           
        System.Collections.Hashtable nextLevelIdInfo = LevelConfig.Instance.getNextLevelAndSubLevelId(GameLevel.current_level_id, GameLevel.current_sub_level_id);
        GameLevel.next_level_id = (int)nextLevelIdInfo["next_level_id"];
        GameLevel.next_sub_level_id = (int)nextLevelIdInfo["next_sub_level_id"];

        GameLevel.current_level_id = GameLevel.next_level_id;
        GameLevel.current_sub_level_id = GameLevel.next_sub_level_id;

        // Fills the same static fields that GameLevel.EnterSubLevel sets before it shows the
        // loading screen.
        GameLevel.current_sub_level_info = LevelConfig.Instance.getSubLevel(GameLevel.current_level_id, GameLevel.current_sub_level_id);

        NGUITools.Destroy(this.gameObject);
        UIManager.UIManagerScript.CloseGameScene();
        // Leaves through the loading screen at -1 instead of loading a scene here.
        UIManager.UIManagerScript.ShowLoading(-1);
    }
}
