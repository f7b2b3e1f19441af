/*
 * Drives a three-button pause menu from the keyboard or the left stick, stacked top to bottom as
 * continue, return and strength. Each arrow-key press moves once. The stick moves once and then
 * waits until 0.4 s of real time have passed, which keeps working while Time.timeScale is 0. Only
 * the current button's TweenScale is enabled, and the confirm keys pass that button to
 * GamePause._instance.ButtonMessage.
 */
using UnityEngine;

public class InputPauseMenu : MonoBehaviour
{
    public enum Func_BtnType
    {
        ContinueGame_Btn,
        ReturnSelect_Btn,
        Strength_Btn
    };

    private Func_BtnType nowFunc_BtnType;

    public Transform continueGame_Btn;
	public Transform Strength_Btn;
	public Transform ReturnSelect_Btn;
	
	private float tmpJoyStickY;
	/// <summary>
	/// Real time of the last stick move, which resetJoyStickMoveFlg compares against.
	/// </summary>
	private float now_time;
    private bool forJoyStickMoveFlg = true;
    
	void Start()
    {
        // No highlight is switched here, so the TweenScale shown first depends on the scene setup.
        nowFunc_BtnType = Func_BtnType.ContinueGame_Btn;
    }

    void Update()
    {
        dealwithFocusMove();
    }

    private void dealwithFocusMove()
    {
        tmpJoyStickY = Input.GetAxis("LeftStickVertical");

        if (Input.GetKeyDown(KeyCode.UpArrow))
		{
			focusMoveUp();
		}
		
		if (Input.GetKeyDown(KeyCode.DownArrow))
		{
			focusMoveDown();
		}

        // A negative vertical axis moves up and a positive one moves down. Example: a held stick
        // moves at t = 5.0, the flag is set again on the first frame past t = 5.4, and the stick
        // moves once more on the next frame, so holding repeats about every 0.4 s.
        if (tmpJoyStickY <= -0.2f && forJoyStickMoveFlg)
		{
            forJoyStickMoveFlg = false;
            now_time = Time.realtimeSinceStartup;
            focusMoveUp();
		}

		if (tmpJoyStickY >= 0.2f && forJoyStickMoveFlg)
		{
            forJoyStickMoveFlg = false;
            now_time = Time.realtimeSinceStartup;
            focusMoveDown();
        }

		if(Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown (KeyCode.KeypadEnter) || Input.GetKeyDown (KeyCode.Return))
        {
            OnOkClick();
        }

        // Runs last, so a move stamped this frame sees an elapsed time of zero and keeps the flag
        // cleared.
        resetJoyStickMoveFlg();
    }

    private void resetJoyStickMoveFlg()
    {
        // Sets the flag whenever the window has passed, whether or not the stick has returned to
        // centre.
        if ((Time.realtimeSinceStartup - now_time) > 0.4f)
        {
            forJoyStickMoveFlg = true;
        }
    }

    /// <summary>
    /// Passes the current button's Transform on, so each field must be assigned for its case.
    /// </summary>
    private void OnOkClick()
    {
        switch (nowFunc_BtnType)
        {
            case Func_BtnType.Strength_Btn:
                GamePause._instance.ButtonMessage(Strength_Btn.gameObject);
                break;

            case Func_BtnType.ContinueGame_Btn:
                GamePause._instance.ButtonMessage(continueGame_Btn.gameObject);
                break;

            case Func_BtnType.ReturnSelect_Btn:
                GamePause._instance.ButtonMessage(ReturnSelect_Btn.gameObject);
                break;
        }
    }

	
	/// <summary>
	/// Up stops at continue and down stops at strength; at either end the state and highlight stay
	/// unchanged.
	/// </summary>
	private void focusMoveUp()
	{
        switch (nowFunc_BtnType)
        {
            case Func_BtnType.ContinueGame_Btn:

                break;

            case Func_BtnType.ReturnSelect_Btn:
                nowFunc_BtnType = Func_BtnType.ContinueGame_Btn;
                setContinueBtnAnimate();
                break;

            case Func_BtnType.Strength_Btn:
                nowFunc_BtnType = Func_BtnType.ReturnSelect_Btn;
                setReturnBtnAnimate();
                break;
        }
    }
	
	private void focusMoveDown()
	{
        switch (nowFunc_BtnType)
        {
            case Func_BtnType.ContinueGame_Btn:
                nowFunc_BtnType = Func_BtnType.ReturnSelect_Btn;
                setReturnBtnAnimate();
                break;

            case Func_BtnType.ReturnSelect_Btn:
                nowFunc_BtnType = Func_BtnType.Strength_Btn;
                setStrength_BtnAnimate();
                break;

            case Func_BtnType.Strength_Btn:

                break;
        }
    }

    /// <summary>
    /// Sets the return button.
    /// </summary>
    private void setReturnBtnAnimate()
    {
        stopAllBtnsAnim();
        ReturnSelect_Btn.GetComponent<TweenScale>().enabled = true;
    }

    /// <summary>
    /// Sets the strength button.
    /// </summary>
    private void setStrength_BtnAnimate()
    {
        stopAllBtnsAnim();
        Strength_Btn.GetComponent<TweenScale>().enabled = true;
    }
    
    /// <summary>
    /// Sets the continue button.
    /// </summary>
    private void setContinueBtnAnimate()
    {
        stopAllBtnsAnim();
        continueGame_Btn.GetComponent<TweenScale>().enabled = true;
    }

    /// <summary>
    /// Stops all btns anim.
    /// </summary>
    private void stopAllBtnsAnim()
    {
        // Every button needs a TweenScale; if one is missing, GetComponent returns null and this
        // line throws.
        continueGame_Btn.GetComponent<TweenScale>().enabled = false;
        ReturnSelect_Btn.GetComponent<TweenScale>().enabled = false;
        Strength_Btn.GetComponent<TweenScale>().enabled = false;
    }
}
