/*
 * Hides the configured player objects, spawns a death effect at this position that lasts 1.5
 * seconds, and raises playerDeadEvent one second later; Rebirth shows the objects again. Only the
 * first instance is kept.
 */
using System;
using UnityEngine;

public class DeathManager : MonoBehaviour
{
    public static DeathManager instance;

    public GameObject[] objsToDeactivate;
    public GameObject deathFX_Pref;

    public static event Action playerDeadEvent;

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(this);
            return;
        }
        instance = this;
    }

    public void Death()
    {
        SetActiveObjs(false);

        GameObject newFX = Instantiate(deathFX_Pref);
        newFX.transform.position = transform.position;
        Destroy(newFX, 1.5f);

        // Listeners learn of the death one second after the objects are hidden, while the 1.5 s
        // effect is still alive.
        Invoke("DeathDelay", 1f);
    }
    private void DeathDelay()
    {
        if (playerDeadEvent != null)
            playerDeadEvent();
    }
    private void SetActiveObjs(bool state)
    {
        for (int i = 0; i < objsToDeactivate.Length; i++)
            objsToDeactivate[i].SetActive(state);
    }

    public void Rebirth()
    {
        SetActiveObjs(true);
    }
}
