/*
 * Moves NGUI selection between linked UI objects with the arrow keys or the left stick, and marks
 * the selected one with a looping TweenScale. Each instance keeps its own state, and only an
 * instance whose startsSelected is true reacts to input. A move removes the leaving object's
 * tween, clears its startsSelected and selects the target at once. The leaving object's own Update
 * then gives startsSelected to the target and starts its tween once 0.4 s of real time have
 * passed. Keyboard and stick moves both go through FocusMove, so they share that delay.
 */
using UnityEngine;

public class CustomUIKeysNavigation : MonoBehaviour
{
    public bool startsSelected;
	public CustomUIKeysNavigation selectOnUp;
    public CustomUIKeysNavigation selectOnDown;
    public CustomUIKeysNavigation selectOnLeft;
    public CustomUIKeysNavigation selectOnRight;
    /// <summary>
    /// Multiplier for the pulse's upper scale: with the default, a local scale of 1 pulses between
    /// 1 and 1.2.
    /// </summary>
    public float scale_radio = 1.2f;

    private float tmpJoyStickX;
    private float tmpJoyStickY;
    /// <summary>
    /// Scale cached in Start and restored when focus leaves, so the object does not keep a
    /// mid-pulse size.
    /// </summary>
    private Vector3 init_localScale;
    /// <summary>
    /// False from a move until the 0.4 s handover in resetJoyStickMoveFlg, which blocks further
    /// stick moves from this object in the meantime.
    /// </summary>
    private bool forJoyStickMoveFlg = true;
    private float now_time;
    /// <summary>
    /// The object focus last moved to from here, or this object itself; it receives startsSelected
    /// when the handover runs.
    /// </summary>
    private CustomUIKeysNavigation nowKey;

    void OnEnable()
    {
        // Select this object by default if no other object has been specified
        if (startsSelected)
        {
            // Takes the selection only when nothing is selected or the selected object is
            // inactive, so an existing active selection is kept.
            if (UICamera.selectedObject == null || !NGUITools.GetActive(UICamera.selectedObject))
            {
                UICamera.selectedObject = gameObject;
                addFocusTweenScale();
            }
        }
    }

    void Start()
    {
        init_localScale = transform.localScale;
        nowKey = this;
    }

    /// <summary>
    /// NGUI sends key events to the selected object; keys act only while this object is enabled,
    /// active and holds startsSelected.
    /// </summary>
    void OnKey(KeyCode key)
    {
        if ((enabled && NGUITools.GetActive(gameObject)) && startsSelected)
        {
            switch (key)
            {
                case KeyCode.LeftArrow:
                    if (selectOnLeft != null)
                    {
                        FocusMove(MoveDirection.Left);
                    }
                    break;

                case KeyCode.RightArrow:
                    if (selectOnRight != null)
                    {
                        FocusMove(MoveDirection.Right);
                    }
                    break;

                case KeyCode.UpArrow:
                    if (selectOnUp != null)
                    {
                        FocusMove(MoveDirection.Up);
                    }
                    break;

                case KeyCode.DownArrow:
                    if (selectOnDown != null)
                    {
                        FocusMove(MoveDirection.Down);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    void Update()
    {
        dealwithFocusMove();
    }

    private void dealwithFocusMove()
    {
        tmpJoyStickX = Input.GetAxis("LeftStickHorizontal");
        tmpJoyStickY = Input.GetAxis("LeftStickVertical");

        // An axis value at or beyond ±0.2 counts as a push, and a negative vertical value moves
        // up. When the wanted neighbour is missing the method returns, which also skips
        // resetJoyStickMoveFlg for that frame.
        if ((tmpJoyStickX <= -0.2f) && startsSelected && forJoyStickMoveFlg)
        {
            if (selectOnLeft == null) return;
            FocusMove(MoveDirection.Left);
        }
        
        if ((tmpJoyStickX >= 0.2f) && startsSelected && forJoyStickMoveFlg)
        {
            if (selectOnRight == null) return;
            FocusMove(MoveDirection.Right);
        }

        if ((tmpJoyStickY <= -0.2f) && startsSelected && forJoyStickMoveFlg)
        {
            if (selectOnUp == null) return; 
            FocusMove(MoveDirection.Up);
        }

        if ((tmpJoyStickY >= 0.2f) && startsSelected && forJoyStickMoveFlg)
        {
            if (selectOnDown == null) return; 
            FocusMove(MoveDirection.Down);
        }

        resetJoyStickMoveFlg();
    }

    private void FocusMove(MoveDirection direction)
    {
        // Clearing the flag and stamping real time opens the 0.4 s window that
        // resetJoyStickMoveFlg waits on; realtimeSinceStartup keeps counting while Time.timeScale
        // is 0.
        forJoyStickMoveFlg = false;
        now_time = Time.realtimeSinceStartup;

        switch (direction)
        {
            case MoveDirection.Left:
                focusMoveLeft();
                break;
            
            case MoveDirection.Right:
                focusMoveRight();
                break;

            case MoveDirection.Up:
                focusMoveUp();
                break;
            
            case MoveDirection.Down:
                focusMoveDown();
                break;

        }
    }


    private void resetJoyStickMoveFlg()
    {
        // Only the object focus left has a cleared flag, so this runs there. Example: a move at t
        // = 10.0 fires this on the first frame after t = 10.4, which gives the target
        // startsSelected and the pulse.
        if ((Time.realtimeSinceStartup - now_time) > 0.4f && !forJoyStickMoveFlg)
        {
            forJoyStickMoveFlg = true;
            nowKey.startsSelected = true;
            addFocusTweenScale();
        }
    }

	private void focusMoveRight()
	{
        if (selectOnRight != null)
		{
            focusMoveAction(selectOnRight);
		}
	}
	
	private void focusMoveLeft()
	{
        if(selectOnLeft != null)
		{
            focusMoveAction(selectOnLeft);
		}
	}
	
	private void focusMoveUp()
	{
        if(selectOnUp != null)
		{
            focusMoveAction(selectOnUp);
        }
	}
	
	private void focusMoveDown()
	{
        if(selectOnDown != null)
		{
            focusMoveAction(selectOnDown);
		}
	}
	
    /// <summary>
    /// Focuses the move action.
    /// </summary>
    private void focusMoveAction(CustomUIKeysNavigation go)
    {
        if (go != null)
        {
            // Removes this object's pulse and restores its scale before the selection moves;
            // clearing startsSelected makes this object ignore input until focus comes back.
            destroyTweenScale(this.gameObject);
            UICamera.selectedObject = go.gameObject;
            nowKey = go;
            startsSelected = false;
        }
    }

    private void addFocusTweenScale()
    {
        // Adds a new TweenScale to whatever is selected now, ping-ponging linearly from its
        // current scale to that scale times scale_radio every 0.6 s.
        TweenScale tween = UICamera.selectedObject.AddComponent<TweenScale>();
        if (tween)
        {
            tween.method = UITweener.Method.Linear;
            tween.style = UITweener.Style.PingPong;
            tween.from = UICamera.selectedObject.transform.localScale;
            tween.to = UICamera.selectedObject.transform.localScale * scale_radio;
            tween.duration = 0.6f;
            tween.Play(true);
        }
    }

    private void destroyTweenScale(GameObject go)
    {
        // Uses the init_localScale cached by this component, which matches go because only
        // this.gameObject is passed in.
        go.transform.localScale = init_localScale;
        TweenScale tween = go.GetComponent<TweenScale>();
        if (tween != null)
        {
            // DestroyImmediate removes the tween at once, so it cannot write the scale again after
            // the reset above.
            DestroyImmediate(tween);
        }
    }
}
