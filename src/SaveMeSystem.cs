/*
 * Runs the last-chance mode. On activation it brings back the player's hidden objects, clears
 * bullets, desaturates the camera, shows a countdown screen and listens for the countdown to end.
 * While active, it turns a muzzle and passes the muzzle's right vector to the gun as aim. A single
 * Shot fires the double barrel along that vector and marks the chance as used. If the timer ends
 * first, the mode turns off, the chance is marked used and the full defeat popup appears. The
 * static flags let Control freeze movement and ignore damage meanwhile.
 */
using UnityEngine;

public class SaveMeSystem : MonoBehaviour
{
    public static SaveMeSystem instance;

    public HandGun gun;

    [Space (6)]
    public GameObject muzzleArrow;
    public Transform muzzle;
    public float rotateSpeed = 5f;

    public static bool isActive { get; private set; }
    public static bool shotWasDone { get; private set; }
    public static bool alreadyUsed { get; private set; }

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(this);
            return;
        }

        instance = this;
    }

    private void Start()
    {
        SetActive(false);
    }

    private void Update()
     {
        // Pressing Q while inactive also turns the mode on.
        if (Input.GetKeyDown(KeyCode.Q) && !isActive)
            SetActive(true);

        if (!isActive)
            return;

        float angle = muzzle.localEulerAngles.z;
        // Lerping from angle to angle − rotateSpeed by deltaTime moves about rotateSpeed ×
        // deltaTime degrees per frame, for example 5 × 0.016 ≈ 0.08 degrees, toward lower angles.
        angle = Mathf.Lerp(angle, angle - rotateSpeed, Time.deltaTime);
        angle = ClampAngle(angle);
        muzzle.localEulerAngles = new Vector3(0, 0, angle);

        gun.InputControlGun(muzzle.right.x, muzzle.right.y);
    }
    private float ClampAngle(float a)
    {
        if (a > 360)
            a %= 360;

        if (a < -360)
            a %= 360;

        return a;
    }

    public void SetActive(bool state)
    {
        isActive = state;

        muzzleArrow.SetActive(state);

        if (state)
            ActivateSaveSystem();
        else
            Deactivate();
    }

    private void ActivateSaveSystem()
    {
        DeathManager.instance.Rebirth();
        Quasatec.BulletManager.instance.DeactivateBullets();

        CameraSaturationControl.instance.Fade();

        LastChanceScreen.instance.Show();

        SignOnTimerCompleteEvent();
    }
    private void SignOnTimerCompleteEvent()
    {
        LastChanceScreen.OnLastChanceTimerComplete += TimerComplete;
    }
    private void TimerComplete()
    {
        UnsignOnTimerCompleteEvent();

        alreadyUsed = true;
        SetActive(false);

        GameplayCanvas.instance.ShowPopupDefeatCompletely();
    }
    private void UnsignOnTimerCompleteEvent()
    {
        LastChanceScreen.OnLastChanceTimerComplete -= TimerComplete;
    }

    private void Deactivate()
    {
        shotWasDone = false;

        CameraSaturationControl.instance.Unfade();

        if (LastChanceScreen.isInitialized)
           LastChanceScreen.instance.Hide();
    }

    public void Shot()
    {
        // Only one shot per activation; Deactivate clears shotWasDone.
        if (shotWasDone)
            return;

        DoubleBarrel.instance.Shot(muzzle.right);
        shotWasDone = true;

        alreadyUsed = true;
    }

    /// <summary>
    /// Clears only alreadyUsed.
    /// </summary>
    public void Reset()
    {
        alreadyUsed = false;
    }
}
