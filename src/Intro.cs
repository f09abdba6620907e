/*
 * Exposes callbacks that play the shot sound and switch on two smoke particle objects, and it caps
 * the frame rate at 60 on Awake.
 */
using UnityEngine;

public class Intro : MonoBehaviour
{
    public AudioClip shotSFX;
    public ParticleSystem smokeParticles1;
    public ParticleSystem smokeParticles2;

    public void OnShoted()
    {
        SFXManager.PlaySFX(shotSFX);
    }


    public void OnFirstSmokeStart()
    {
        smokeParticles1.gameObject.SetActive(true);
    }

    public void OnSecondSmokeStart()
    {
        smokeParticles2.gameObject.SetActive(true);
    }


    private void Awake()
    {
        Application.targetFrameRate = 60;
    }
}
