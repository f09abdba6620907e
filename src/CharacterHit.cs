/*
 * Flashes a material's _Color from white to red and back over flickDuration seconds, starts the
 * flash again if a new one is requested mid-flash, and sets the colour back to white when the
 * component is disabled.
 */
using System.Collections;
using UnityEngine;

public class CharacterHit : MonoBehaviour
{
    public float flickDuration = 1f;

    public Material material;

    private Color defColor;
    private Color redColor;

    private void Awake()
    {
        defColor = Color.white;
        redColor = Color.red;
    }

    private void OnDisable()
    {
        material.SetColor("_Color", defColor);
    }

    public void Flick()
    {
        // Stopping first makes a new hit restart from white instead of running two coroutines on
        // one colour; the string name is what lets StopCoroutine find it.
        Stop();
        StartCoroutine("FlickAsync");
    }
    private void Stop()
    {
        StopCoroutine("FlickAsync");
        material.SetColor("_Color", defColor);
    }

    private IEnumerator FlickAsync()
    {
        float time = 0;
        // Each half gets half the duration; for example, flickDuration 1 gives 0.5 s to reach red
        // and 0.5 s to return.
        float halfDuration = flickDuration / 2;

        while (time < 1f)
        {
            float speed = Time.deltaTime / halfDuration;
            Color color = Color.Lerp(defColor, redColor, time);
            material.SetColor("_Color", color);
            time += speed;
            yield return null;
        }

        time = 0;
        while (time < 1f)
        {
            float speed = Time.deltaTime / halfDuration;
            Color color = Color.Lerp(redColor, defColor, time);
            material.SetColor("_Color", color);
            time += speed;
            yield return null;
        }

        // The last frame of the loop can stop short of time 1, so the default colour is set
        // exactly here.
        material.SetColor("_Color", defColor);
    }
}
