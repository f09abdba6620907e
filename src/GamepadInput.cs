/*
 * Reads the Horizontal and Vertical axes and the A button each frame into static values, and
 * tracks whether a physical gamepad is in use. Any stick or button input switches control to the
 * gamepad and hides the on-screen pad. Once input stops, an idle state starts a coroutine that,
 * after maxIdleDuration seconds, switches back to gyroscope control and shows the on-screen pad
 * again. Input that arrives while idle cancels that coroutine, and nothing runs while the web
 * control flag is set.
 */
using System.Collections;
using UnityEngine;

public class GamepadInput : MonoBehaviour
{
    private enum GamepadState
    {
        Inactive,
        Active,
        Idle
    }

    public static float horizontalAxis { get; private set; }
    public static float verticalAxis { get; private set; }
    /// <summary>
    /// This is true only on the frame A goes down, so a held button counts as activity for a single
    /// frame.
    /// </summary>
    public static bool shotBtnPress { get; private set; }


    public float maxIdleDuration = 5f;
    private bool isActive;

    private GamepadState state = GamepadState.Inactive;


    private void Update()
    {
        if (InputControl.instance.isWebControl)
            return;

        ReadGamepad();
        CheckGamepadState();
    }


    private void ReadGamepad()
    {
        horizontalAxis = Input.GetAxis("Horizontal");
        verticalAxis = Input.GetAxis("Vertical");

        shotBtnPress = Input.GetButtonDown("A");
    }

    private void CheckGamepadState()
    {
        if(!isActive)
        {
            if(DoSomethingActions())
            {
                Activate();
            }
        }
        else
        {
            // The idle check makes idle start only once; without it, a new coroutine would be
            // started on every quiet frame.
            if(DoNotSomethingActions() && NotIdleState())
            {
                SetIdleState();
            }
            else if(DoSomethingActions() && !NotIdleState())
            {
                Activate();
            }
        }
    }

    private bool DoNotSomethingActions()
    {
        return !DoSomethingActions();
    }

    private bool DoSomethingActions()
    {
        bool isVerticalActions = verticalAxis != 0f;
        bool isHorizontalActions = horizontalAxis != 0f;
        return isVerticalActions || isHorizontalActions || shotBtnPress;
    }

    private bool NotIdleState()
    {
        return state != GamepadState.Idle;
    }

    private void SetIdleState()
    {
        state = GamepadState.Idle;

        StartCoroutine("IdleState");
    }

    private IEnumerator IdleState()
    {
        yield return new WaitForSeconds(maxIdleDuration);

        SetActive(false);
    }

    public void SetActive(bool _state)
    {
        if(UIGamepad.instance != null)
            UIGamepad.instance.gameObject.SetActive(!_state);

        isActive = _state;

        state = _state ? GamepadState.Active : GamepadState.Inactive;

        ControlType controlType = _state ? ControlType.Gamepad : ControlType.Gyroscope;
        InputControl.instance.SetControlType(controlType);
    }

    private void Activate()
    {
        StopCoroutine("IdleState");

        SetActive(true);
    }
}
