/*
 * Wraps the Animator on this object so a boss controller can start idle, move, shoot, cast, hit,
 * appear, disappear and death animations. Animation moments come back through parameterless
 * methods, which forward either to the static MegaBroAnimatorEvents notifiers or to this
 * instance's own events. Awake must run first, because every call relies on the Animator and
 * MegaBro it caches there. On death a coroutine collects the materials of all child renderers and
 * fades them to transparent. IncreaseSize grows the model and MegaBro's capsule colliders by ten
 * percent per call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MegaBroAnimator : MonoBehaviour
{
    #region Fields and consts
    #region Public fields
    /// <summary>
    /// Seconds the death fade lasts. Each frame's time is divided by it, so a value of 0 gives an
    /// infinite step and the fade ends after one frame.
    /// </summary>
    public float deathVanishDuration;
    public Transform model;
    #endregion Public fields

    #region Private fields
    /// <summary>
    /// Filled only by InitializeMaterials when the death fade starts, so colour changes made before
    /// then touch nothing.
    /// </summary>
    private List<Material> megabroMaterials;
    private Animator animator;
    private MegaBro megaBro;

    private const string TRIGGER_HIT = "hit";
    private const string TRIGGER_HIT_ULTIMATE = "hit_ultimate";
    /// <summary>
    /// Integer parameter where 0 means idle and 1 means moving.
    /// </summary>
    private const string INT_SPEED = "speed";
    private const string TRIGGER_SHOOT = "shoot";
    private const string TRIGGER_DISAPPEARANCE = "disappearance";
    private const string TRIGGER_APPEARANCE = "appearance";
    private const string TRIGGER_DEATH = "death";
    private const string TRIGGER_CAST = "cast";
    #endregion Private fields
    #endregion Fields and consts

    #region Events and delegates
    public delegate void DisappearanceHandler();
    public event DisappearanceHandler OnDisappearanceTriggered;

    public delegate void CastHandler();
    public event CastHandler OnCastTriggered;

    public delegate void HitUltimateHandler();
    public event HitUltimateHandler OnHitUltimateTriggered;
    #endregion Events and delegates

    #region Methods
    #region Unity methods
    private void Awake()
    {
        Initialize();
    }
    #endregion Unity methods

    #region Private methods
    #region Initialization
    private void Initialize()
    {
        // GetComponentInParent checks this object itself before its parents.
        animator = GetComponent<Animator>();
        megabroMaterials = new List<Material>();
        megaBro = GetComponentInParent<MegaBro>();
    }
    #endregion Initialization

    #region Animator Play methods
    #region Base  
    public void PlayIdle()
    {
        SetSpeed(0);
    }

    private void SetSpeed(int value)
    {
        animator.SetInteger(INT_SPEED, value);
    }

    public void PlayMove()
    {
        SetSpeed(1);
    }
    #endregion Base

    #region Extended
    public void PlayShot()
    {
        SetTrigger(TRIGGER_SHOOT);
    }

    private void SetTrigger(string triggerName)
    {
        animator.SetTrigger(triggerName);
    }

    private void OnShootTriggered()
    {
        MegaBroAnimatorEvents.NotifyAboutShootTriggered();
    }

    public void PlayDisappearance()
    {
        SetTrigger(TRIGGER_DISAPPEARANCE);
    }

    /// <summary>
    /// Raises the instance event only when it has subscribers. Unlike the static notifiers, these
    /// listeners must hold a reference to this animator.
    /// </summary>
    private void Handle_DisappearanceTriggered()
    {
        if (OnDisappearanceTriggered != null)
        {
            OnDisappearanceTriggered();
        }
    }

    private void OnNeedToTurnOffColliders()
    {
        MegaBroAnimatorEvents.NotifyAboutTurnOffColliders();
    }

    private void OnNeedToTurnOnColliders()
    {
        MegaBroAnimatorEvents.NotifyAboutTurnOnColliders();
    }

    public void PlayAppearance()
    {
        SetTrigger(TRIGGER_APPEARANCE);
    }

    private void OnAppearanceTriggered()
    {
        MegaBroAnimatorEvents.NotifyAboutAppearanceTriggered();
    }

    public void PlayDeath()
    {
        // Clearing pending triggers first keeps a queued hit, shot or cast from firing after the
        // death trigger. It also sets speed to 0.
        ResetAllTriggers();
        SetTrigger(TRIGGER_DEATH);
    }

    private void OnDeathTriggered()
    {
        MegaBroAnimatorEvents.NotifyAboutDeathTriggered();
    }

    public void PlayHit()
    {
        SetTrigger(TRIGGER_HIT);
    }

    public void PlayHitUltimate()
    {
        SetTrigger(TRIGGER_HIT_ULTIMATE);
    }

    public void OnMakeSwitchStateFXTriggered()
    {
        MegaBroAnimatorEvents.NotifyAboutSwitchStateFXTriggered();
    }

    private void Handle_HitUltimateTriggered()
    {
        if (OnHitUltimateTriggered != null)
        {
            OnHitUltimateTriggered();
        }
    }

    public void PlayCast()
    {
        SetTrigger(TRIGGER_CAST);
    }

    private void Handle_CastTriggered()
    {
        if (OnCastTriggered != null)
        {
            OnCastTriggered();
        }
    }
    #endregion Extended  

    public void ResetAllTriggers()
    {
        SetSpeed(0);
        animator.ResetTrigger(TRIGGER_HIT);
        animator.ResetTrigger(TRIGGER_HIT_ULTIMATE);
        animator.ResetTrigger(TRIGGER_SHOOT);
        animator.ResetTrigger(TRIGGER_DISAPPEARANCE);
        animator.ResetTrigger(TRIGGER_APPEARANCE);
        animator.ResetTrigger(TRIGGER_DEATH);
        animator.ResetTrigger(TRIGGER_CAST);
    }
    #endregion Animator Play methods

    private void OnDeathTriggeredVanish()
    {
        StartCoroutine(DeathVanish());
    }

    private IEnumerator DeathVanish()
    {
        InitializeMaterials();
        Color transparent = new Color(1f, 1f, 1f, 0f);
        Color defColor = Color.white;
        float timer = 0f;
        // The colour is computed from timer before it advances, so the first frame is full white
        // and the loop stops short of full transparency. The line after the loop sets full
        // transparency. With a 2 second duration at 60 frames per second, each step is about
        // 0.0083, so the loop runs about 120 frames.
        while (timer < 1f)
        {
            float delta = Time.deltaTime / deathVanishDuration;
            Color col = Color.Lerp(defColor, transparent, timer);
            timer += delta;
            SetMegaBroColor(col);
            yield return null;
        }
        SetMegaBroColor(transparent);
    }

    private void InitializeMaterials()
    {
        MeshRenderer[] rendsm = GetComponentsInChildren<MeshRenderer>();
        SkinnedMeshRenderer[] rendssm = GetComponentsInChildren<SkinnedMeshRenderer>();

        foreach (MeshRenderer m in rendsm)
        {
            // Renderer.material returns this renderer's own material instance, so shared material
            // assets are not recoloured. Each call appends, so the list grows with every call.
            megabroMaterials.Add(m.material);
        }

        foreach (SkinnedMeshRenderer m in rendssm)
        {
            megabroMaterials.Add(m.material);
        }

        SetMegaBroColor(Color.green);
    }

    private void SetMegaBroColor(Color color)
    {
        foreach (Material m in megabroMaterials)
        {
            m.SetColor("_Color", color);
        }
    }

    private void OnDestroy()
    {
        // Sets the collected materials back to white. If the fade never ran, the list is empty and
        // nothing changes.
        SetMegaBroColor(Color.white);
    }

    public void IncreaseSize()
    {
        float mul = 1.1f;
        // Only the x scale is read, so a non-uniform scale becomes uniform. For example, an x of 2
        // becomes 2.2 on all three axes, and each further call multiplies by 1.1 again.
        float size = model.transform.localScale.x;
        size *= mul;
        Vector3 s = new Vector3(size, size, size);
        model.transform.localScale = s;

        // Only each collider's radius grows, by the same factor, while its height stays unchanged.
        foreach (CapsuleCollider co in megaBro.collidersForDeactivateInWarmBehavior)
        {
            IncreaseCollider(co, mul);
        }
    }

    private void IncreaseCollider(CapsuleCollider collider, float mul)
    {
        float radius = collider.radius;
        radius *= mul;
        collider.radius = radius;
    }
    #endregion Private methods
    #endregion Methods
}
