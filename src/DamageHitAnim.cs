/*
 * Shows a text value, fires the "play" animator trigger and hides itself after deactivateTime
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageHitAnim : MonoBehaviour
{
    public float deactivateTime = 0.8f;
    public Text value;

    private Animator animator;

    private void Init()
    {
        animator = GetComponent<Animator>();
    }

    public void Play(string textValue)
    {
        // The Animator is fetched on first use, so no setup has to run beforehand.
        if (animator == null)
            Init();

        value.text = textValue;

        gameObject.SetActive(true);
        animator.SetTrigger("play");
        Invoke("Deactivate", deactivateTime);
    }

    private void Deactivate()
    {
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        // Clears a pending Deactivate, so a stale call cannot hide a later replay.
        CancelInvoke();
    }
}
