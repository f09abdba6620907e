/*
 * Shows the assigned boss's normalized life on a slider while this object is enabled, refreshing
 * it each time the observer base signals; the bar starts hidden, and it hides itself once the boss
 * reports death.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossLifesBar : AsyncObserver
{
    public static BossLifesBar instance;

    [Space(6)]
    public Slider lifeBar;

    private MegaBro boss;


    private void Awake()
    {
        CreateSingleton();
        SetActive(false);
    }

    private void CreateSingleton()
    {
        instance = this;
    }

    public void SetActive(bool state)
    {
        gameObject.SetActive(state);
    }

    private void OnEnable()
    {
        StartObserve();
    }


    protected override void ObserveHandled()
    {
        UpdateValue();
    }


    private void UpdateValue()
    {
        // Nothing updates until SetBoss has run. On death, hiding triggers OnDisable, which stops
        // observing, but the value below is still written once.
        if(boss != null)
        {
            if (boss.isDead)
                SetActive(false);

            lifeBar.value = boss.lifesNormalized;
        }
    }

    private void OnDisable()
    {
        StopObserve();
    }


    public void SetBoss(MegaBro _boss)
    {
        boss = _boss;
    }
}
