/*
 * One day cell of the daily reward calendar, which sets its look through animator triggers and
 * localizes its labels. On enable it subscribes to the localization dictionary's initialized
 * event. When that event fires, it writes the day title and, if a rent label is assigned, the rent
 * duration with its localized unit. Callers pick the visual state with ShowDefault, ShowTaken,
 * ShowPulse or ClickAnim.
 */
using UnityEngine;
using UnityEngine.UI;

public class DayRewardItem : MonoBehaviour
{
    public Animator animator;

    [Space(6f)]
    public int dayNumb;
    public Text dayTitle;
    public string idForRent;
    public int rentDurationNumb;
    public Text rentValue;

    #region Constants
    /// <summary>
    /// Trigger names; they must match the triggers defined in the animator controller.
    /// </summary>
    const string DEFAULT_STATE = "default";
    const string TAKEN_STATE = "taken";
    const string PULSE_STATE = "pulse";
    const string CLICK = "click";
    #endregion

    void OnEnable()
    {
        SignOnLocalizatorInitializedEvent();
    }

    private void SignOnLocalizatorInitializedEvent()
    {
        LocalizationDictionary.OnLocalizatorInitialized += Translate;
    }

    private void UnsignOnLocalizatorInitializedEvent()
    {
        LocalizationDictionary.OnLocalizatorInitialized -= Translate;
    }

    void OnDestroy()
    {
        UnsignOnLocalizatorInitializedEvent();
    }

    private void Translate()
    {
        // Unsubscribing first means the labels are written once per subscription, even if the
        // event fires again.
        UnsignOnLocalizatorInitializedEvent();

        // For day 4 this gives the localized day word, a space, then 4.
        dayTitle.text = LocalizationDictionary.GetWords("ID_DAY") + " " + dayNumb;
        // The rent label is optional, so cells without a rent reward leave it unassigned.
        if(rentValue != null)
        {
            rentValue.text = rentDurationNumb + " " + LocalizationDictionary.GetWords(idForRent);
        }
    }

    public void ShowDefault()
    {
        SetTrigger(DEFAULT_STATE);
    }
    public void ShowTaken()
    {
        SetTrigger(TAKEN_STATE);
    }
    public void ShowPulse()
    {
        SetTrigger(PULSE_STATE);
    }

    private void SetTrigger(string triggerName)
    {
        animator.SetTrigger(triggerName);
    }

    public void ClickAnim()
    {
        SetTrigger(CLICK);
    }
}
