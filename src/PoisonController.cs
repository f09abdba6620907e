/*
 * Shows poison on an enemy. It tints materials through MaterialColorizer for the given duration
 * and spawns a child effect destroyed after that duration. When the duration ends it spawns a
 * damage effect. A new call cancels the previous tint coroutine and pending damage effect, so the
 * latest duration wins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoisonController : MonoBehaviour
{
    public Color poisonColor = Color.green;

    public GameObject fxPref;
    public GameObject fxDamagePref;

    private MaterialColorizer colorizer;

    private GameObject fx;
    private Enemy baseEnemy;

    private float poisonDuration;

    private void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        colorizer = GetComponentInChildren<MaterialColorizer>();
        baseEnemy = GetComponent<Enemy>();
    }

    public void StartPoison(float duration)
    {
        poisonDuration = duration;

        // Stopped and restarted by name, because PoisonAsync reads the poisonDuration just stored.
        StopCoroutine("PoisonAsync");
        StartCoroutine("PoisonAsync");
        CancelInvoke("CreateDamageFX");

        ShowFX(duration);
    }

    private IEnumerator PoisonAsync()
    {
        colorizer.SetColor(poisonColor);
        yield return new WaitForSeconds(poisonDuration);
        colorizer.ResetColor();
    }

    private void ShowFX(float duration)
    {
        // The effects appear only while the enemy is alive; the tint is applied either way.
        if (baseEnemy.isAlive)
        {
            fx = Instantiate(fxPref, transform.position, transform.rotation, transform);
            Destroy(fx, duration);
            Invoke("CreateDamageFX", duration);
        }
    }

    private void CreateDamageFX()
    {
        Instantiate(fxDamagePref, transform.position, transform.rotation);
    }

    /// <summary>
    /// The tint coroutine keeps running, so it calls ResetColor again when its wait ends.
    /// </summary>
    public void Stop()
    {
        colorizer.ResetColor();
        CancelInvoke("CreateDamageFX");
    }
}
