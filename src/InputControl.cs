/*
 * Turns input into player actions: stick axes move and aim, the shot button (on-screen or gamepad A)
 * shoots or activates the item whose zone the player is in; touches place the on-screen joystick.
 */
using System;
using UnityEngine;

public class InputControl : MonoBehaviour
{
    public static InputControl instance;

    [Tooltip("Web build: keyboard play, no gamepad polling, no auto-aim.")]
    public bool isWebControl;

    public ControlType controlType { get; private set; }
    public bool isActivatingZone { get; private set; }

    public event Action OnActivateClick;

    private Control player;
    private ActivatedItemTrigger activatingTrigger;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Finds the player. Public so a scene that spawns the player later (RoomTester) can call it again.
    /// </summary>
    public void Start()
    {
        player = Control.instance;
        controlType = isWebControl ? ControlType.Web : ControlType.Gyroscope;
    }

    public void SetControlType(ControlType type)
    {
        controlType = type;
    }

    private void Update()
    {
        if (controlType == ControlType.Gyroscope)
            UpdateJoystick();

        if (controlType != ControlType.Gyroscope && Input.GetButtonDown("A"))
            OnShotButton();

        // While the last chance is on, SaveMeSystem turns the gun itself.
        if (player != null && player.gun != null && !SaveMeSystem.isActive)
            player.gun.InputControlGun(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
    }

    private void FixedUpdate()
    {
        if (player != null)
            player.InputControl(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
    }

    private void UpdateJoystick()
    {
        if (UIGamepad.instance == null)
            return;

        if (Input.touchCount == 0)
            UIGamepad.instance.DeactivateJoystick();
        else if (Input.GetTouch(0).phase == TouchPhase.Began)
            UIGamepad.instance.UpdatePosition(Input.GetTouch(0).position);
    }

    private void OnShotButton()
    {
        if (isActivatingZone)
            ActivateClick();
        else
            Shot();
    }

    public void Shot()
    {
        if (PauseManager.IsPaused)
            return;

        if (SaveMeSystem.isActive)
            SaveMeSystem.instance.Shot();
        else if (DoubleBarrel.isInitialized && Control.isAlive)
            DoubleBarrel.instance.Shot();
    }

    public void ActivateClick()
    {
        if (OnActivateClick != null)
            OnActivateClick();
    }

    /// <summary>
    /// Zones may overlap: leaving one only ends activating if it is the zone entered last.
    /// </summary>
    public void SetActivatingZone(bool state, ActivatedItemTrigger trigger)
    {
        if (!state && trigger != activatingTrigger)
            return;

        activatingTrigger = state ? trigger : null;
        isActivatingZone = state;

        if (UIGamepad.instance == null)
            return;

        if (state)
            UIGamepad.instance.SwitchIconToActivate();
        else
            UIGamepad.instance.SwitchIconToShot();
    }
}
