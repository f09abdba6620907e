/*
 * Singleton around one AudioSource. The static PlaySFX plays any clip as a one-shot at the shared
 * SFX volume, and each instance method plays one serialized clip.
 */
using UnityEngine;

public class SFXManager : MonoBehaviour
{
    public static SFXManager instance;

    [SerializeField] private AudioClip interactSFX;
    [SerializeField] private AudioClip uiClickSFX;
    [SerializeField] private AudioClip purchaseItemSFX;
    [SerializeField] private AudioClip purchaseOrGetMoneySFX;
    [SerializeField] private AudioClip applyBulletSFX;
    [SerializeField] private AudioClip continueGameSFX;
    
    [SerializeField] private AudioClip gameOverSFX;
    [SerializeField] private AudioClip saveInfoSFX;
    
    private AudioSource source;

    private void Awake() {
        if (instance != null) {
            Destroy(this);
            return;
        }
        instance = this;
        // Needs an AudioSource on the same object; PlaySFX reads its enabled flag.
        source = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Logs an error if no manager has woken, and stays silent when the source is disabled.
    /// One-shots can overlap, and the volume is read at each call.
    /// </summary>
    public static void PlaySFX(AudioClip clip) {
        if (instance == null) {
            Debug.LogError("SFX manager was not initialized!");
            return;
        }
        if (!instance.source.enabled)
            return;

        instance.source.PlayOneShot(clip, SoundManager.sfxVolume);
    }

    public void PlayInteractSFX()
    {
        PlaySFX(interactSFX);
    }
    public void PlayClickSFX()
    {
        PlaySFX(uiClickSFX);
    }
    public void PlayPurchaseSFX()
    {
        PlaySFX(purchaseItemSFX);
    }
    public void PlayPurchaseOrGetMoney()
    {
        PlaySFX(purchaseOrGetMoneySFX);
    }
    public void PlayApplyBulletSFX()
    {
        PlaySFX(applyBulletSFX);
    }
    public void PlayContinueGameSFX()
    {
        PlaySFX(continueGameSFX);
    }
    public void PlayGameOverSFX()
    {
        PlaySFX(gameOverSFX);
    }

    public void PlaySaveInfoSFX()
    {
        PlaySFX(saveInfoSFX);
    }
}
