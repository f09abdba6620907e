/*
 * Provides the on-screen gamepad. It forwards teleport and shot button presses to the game's
 * controls, places a floating joystick where a touch lands in the lower-left zone, and swaps the
 * shot button between its shoot and activate icons. The last instance to run Awake becomes the
 * static instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGamepad : UIElement
{
    public static UIGamepad instance;

    public RectTransform joystickTransform;
    public Button shotBtn;
    public Sprite shootSprite;
    public Sprite activateSprite;
    public Image activateGlowImg;

    private Joystick joystick;
    private Image shotBtnImg;


    private void Awake()
    {
        CreateSingleton();
        Initialize();
    }

    private void CreateSingleton()
    {
        instance = this;
    }

    private void Initialize()
    {
        joystick = joystickTransform.GetComponent<Joystick>();
        shotBtnImg = shotBtn.GetComponent<Image>();
    }

    public void OnTeleportBtnClick()
    {
        if (Control.isInitialized)
        {
            Control.instance.Teleport();
        }
    }

    public void OnShotBtnClick()
    {
        // The same button either activates or shoots, depending on whether input is inside an
        // activating zone.
        if (InputControl.instance.isActivatingZone)
        {
            InputControl.instance.ActivateClick();
        }
        else
        {
            InputControl.instance.Shot();
        }
    }

    public void UpdatePosition(Vector2 position)
    {
        if (TouchInActiveZone(position))
        {
            joystickTransform.gameObject.SetActive(true);
            joystickTransform.position = position;
            joystick.UpdateStartPosition(position);
        }
    }

    private bool TouchInActiveZone(Vector2 position)
    {
        // The zone covers the left 1/3.5 of the width and the lower 1/2.2 of the height; on a
        // 1920x1080 screen that means x below about 548.6 and y below about 490.9.
        return position.x < Screen.width / 3.5f && position.y < Screen.height / 2.2f;
    }

    public void DeactivateJoystick()
    {
        joystickTransform.gameObject.SetActive(false);
    }

    public void SwitchIconToActivate()
    {
        shotBtnImg.sprite = activateSprite;
        activateGlowImg.gameObject.SetActive(true);
    }

    public void SwitchIconToShot()
    {
        shotBtnImg.sprite = shootSprite;
        activateGlowImg.gameObject.SetActive(false);
    }
}
