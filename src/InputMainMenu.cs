/*
 * Drives a three-button main menu from the keyboard or the left stick, laid out left to right as
 * option, start and help. Each arrow-key press moves one step. A stick push past ±0.2 starts a
 * coroutine that moves one step and then blocks the stick for 0.5 s. Only the current button's
 * TweenScale is enabled, and Enter, keypad Enter or joystick button 0 passes that button to
 * GameMenu._instance.ButtonMessage.
 */
using System.Collections;
using UnityEngine;

public class InputMainMenu : MonoBehaviour
{
    /// <summary>
    /// The declaration order differs from the on-screen order used by the move methods, so the
    /// enum's numeric values say nothing about layout.
    /// </summary>
    public enum Func_BtnType
    {
        StartGame_Btn,
        Help_Btn,
        Option_Btn
    }

    private Func_BtnType nowFunc_BtnType;

	public Transform start_btn;
	public Transform option_btn;
	public Transform help_btn;
	
	private float tmpJoyStickX;
    private bool forJoyStickMoveFlg = true;

    void Start()
    {
        // Only the state is set here and no TweenScale is switched, so the highlight shown at
        // start comes from the scene setup.
        nowFunc_BtnType = Func_BtnType.StartGame_Btn;
    }
	
	void Update ()
	{
        dealwithFocusMove();
	}

    private void dealwithFocusMove()
    {
        tmpJoyStickX = Input.GetAxis("LeftStickHorizontal");

        if (Input.GetKeyDown(KeyCode.LeftArrow))
		{
			focusMoveLeft();
		}
		
		if (Input.GetKeyDown(KeyCode.RightArrow))
		{
			focusMoveRight();
		}

        if (tmpJoyStickX <= -0.2f && forJoyStickMoveFlg)
		{
			// The coroutine clears the flag before its first yield, so later frames skip this
			// check until the wait ends. WaitForSeconds uses scaled time, so the gate does not
			// reopen while Time.timeScale is 0.
			StartCoroutine("joyLeftMove");
		}

		if (tmpJoyStickX >= 0.2f && forJoyStickMoveFlg)
		{
			StartCoroutine("joyRightMove");
		}

		if(Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown (KeyCode.KeypadEnter) || Input.GetKeyDown (KeyCode.Return))
		{
			OnOkClick();
		}
    }
	
	private void OnOkClick()
	{
        switch (nowFunc_BtnType)
        {
            case Func_BtnType.Option_Btn:
                GameMenu._instance.ButtonMessage(option_btn.gameObject);
                break;
               
            case Func_BtnType.StartGame_Btn:
                GameMenu._instance.ButtonMessage(start_btn.gameObject);
                break;
               
            case Func_BtnType.Help_Btn:
                GameMenu._instance.ButtonMessage(help_btn.gameObject);
                break;
        }
    }
	
	private IEnumerator joyLeftMove()
	{
		forJoyStickMoveFlg = false;
		focusMoveLeft();
		yield return new WaitForSeconds(0.5f);
		forJoyStickMoveFlg = true;
	}
	
	private IEnumerator joyRightMove()
	{
		forJoyStickMoveFlg = false;
		focusMoveRight();
		yield return new WaitForSeconds(0.5f);
		forJoyStickMoveFlg = true;
	}

	private void focusMoveRight()
	{
        // Right steps from option to start to help and stops at help; left mirrors this and stops
        // at option.
        switch (nowFunc_BtnType)
        {
            case Func_BtnType.Option_Btn:
                nowFunc_BtnType = Func_BtnType.StartGame_Btn;
                setStartBtnAnimate();
                break;

            case Func_BtnType.StartGame_Btn:
                nowFunc_BtnType = Func_BtnType.Help_Btn;
                setHelpBtnAnimate();
                break;

            case Func_BtnType.Help_Btn:

                break;
        }
	}
	
	private void focusMoveLeft()
	{
        switch (nowFunc_BtnType)
        {
            case Func_BtnType.Option_Btn:

                break;

            case Func_BtnType.StartGame_Btn:
                nowFunc_BtnType = Func_BtnType.Option_Btn;
                setOption_btnAnimate();
                break;

            case Func_BtnType.Help_Btn:
                nowFunc_BtnType = Func_BtnType.StartGame_Btn;
                setStartBtnAnimate();
                break;
        }
    }

    private void setStartBtnAnimate()
    {
        // Each button must carry a TweenScale, or GetComponent returns null and the enable call
        // throws.
        stopAllBtnsAnim();
        start_btn.GetComponent<TweenScale>().enabled = true;
    }

    private void setOption_btnAnimate()
    {
        stopAllBtnsAnim();
        option_btn.GetComponent<TweenScale>().enabled = true;
    }
    
    private void setHelpBtnAnimate()
    {
        stopAllBtnsAnim();
        help_btn.GetComponent<TweenScale>().enabled = true;
    }

    /// <summary>
    /// Disabling all three first means only the chosen button pulses after any set method.
    /// </summary>
    private void stopAllBtnsAnim()
    {
        start_btn.GetComponent<TweenScale>().enabled = false;
        help_btn.GetComponent<TweenScale>().enabled = false;
        option_btn.GetComponent<TweenScale>().enabled = false;
    }
}
