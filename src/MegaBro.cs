/*
 * Drives a multi-phase boss that runs one MegaBroBehavior at a time and swaps its skin to match.
 * Damage pushes lifes past level-dependent thresholds, and crossing one selects the next behavior.
 * A switch happens either at once or after a hit-ultimate animation reports that the boss has
 * fallen. Behaviors report back through HealingComplete and CreateEnemiesComplete to chain into
 * the next phase. Static animator events toggle the listed colliders, and a static instance lets
 * other code reach the boss.
 */
using System.Collections;
using UnityEngine;
using Quasatec;
using Quasatec.Enemies;

public class MegaBro : Boss {

	/// <summary>
	/// Points at the last MegaBro that ran Awake; isInitialized only checks that it is set.
	/// </summary>
	public static MegaBro instance;
	public static bool isInitialized
	{
		get{ return instance != null; }
	}

	[Header("MegaBro properties:")][Space(10)]
	public MegaBroBehavior_TripleShoot.Properties behaviorTripleShotProperties;
	public MegaBroBehavior_UndergroundWarm.Properties behaviorUnderwormProperties;
	public MegaBroBehavior_Heal.Properties behaviorHealProperties;
	public MegaBroBehavior_Shaman.Properties behaviorShamanProperties;
	public MegaBroBehavior_Rage.Properties behaviorRageProperties;

	[Space(6)] public CapsuleCollider[] collidersForDeactivateInWarmBehavior;

	private MegaBroSkinController skinController;

	/// <summary>
	/// Set as soon as Heal is requested; the level 3+ threshold rules use it so the pre-heal
	/// sequence runs only once.
	/// </summary>
	private bool wasHealed = false;
	private MegaBroBehavior behaviorTrippleShot;
	private MegaBroBehavior behaviorUndegroundWorm;
	private MegaBroBehavior behaviorHeal;
	private MegaBroBehavior behaviorShaman;
	private MegaBroBehavior behaviorRage;
	/// <summary>
	/// Assigned only when a switch completes, not while a falling switch is still waiting.
	/// </summary>
	private MegaBroBehavior currentBehavior = null;
	
	/// <summary>
	/// Raised while SetBehaviorRoutine waits for the hit-ultimate callback, which clears it.
	/// </summary>
	private bool waitUntilFalled = false;
	
	/// <summary>
	/// While true, Hit drops all damage; HealingComplete turns it off.
	/// </summary>
	private bool godMode = false;

	public MegaBroAnimator animator{ get; private set; }
	public MegaBroSounds sounds{ get; private set; }

	public float lifesNormalized
	{
		get{ return GetLifesNormalized(); }
	}

	public bool isFullLifes
	{
		get{ return lifesCurrent == lifesCount; }
	}

	#region Initialization

	/// <summary>
	/// Current lifes as a fraction of lifesCount, e.g. 900 of 1800 gives 0.5.
	/// </summary>
	private float GetLifesNormalized()
	{
		return (float)lifesCurrent / lifesCount;
	}

	protected override void Awake()
	{
		base.Awake();
		
		ResetState();
		
		CreateSingleton();
		Init ();
	}

	private void CreateSingleton()
	{
		instance = this;
	}
	
	/// <summary>
	/// Components are looked up in children, so sounds, animator and skin controller must sit under
	/// this object; each behavior is built with a reference to this boss.
	/// </summary>
	private void Init()
	{
		InitAmmoSpawner();

		sounds = GetComponentInChildren<MegaBroSounds>();
		animator = GetComponentInChildren<MegaBroAnimator>();
		skinController = GetComponentInChildren<MegaBroSkinController>();
		
		behaviorTrippleShot = new MegaBroBehavior_TripleShoot (this);
		behaviorUndegroundWorm = new MegaBroBehavior_UndergroundWarm (this);
		behaviorHeal = new MegaBroBehavior_Heal (this);
		behaviorShaman = new MegaBroBehavior_Shaman(this);
		behaviorRage = new MegaBroBehavior_Rage(this);

		// Static events keep these handlers after this object is gone, so OnDestroy removes the
		// same two.
		MegaBroAnimatorEvents.OnNeedTurnOffColliders += TurnOffColliders;
		MegaBroAnimatorEvents.OnNeedTurnOnColliders += TurnOnColliders;
	}

	private void OnDestroy()
	{
		MegaBroAnimatorEvents.OnNeedTurnOffColliders -= TurnOffColliders;
		MegaBroAnimatorEvents.OnNeedTurnOnColliders -= TurnOnColliders;
	}

	/// <summary>
	/// Life total grows with level: the level index is getLevel()-1, floored at 0, or 0 with no
	/// config. Level 1 gives 100*15 = 1500; level 3 gives 1500 + 100*1.5*2 = 1800.
	/// </summary>
	protected override int InitLifes()
	{
		var maxLifes = 100;

		var curLevel = 0;
		if(LevelConfigMan.isInitialized)
		{
			curLevel = Mathf.Max(LevelConfigMan.instance.getLevel() - 1, 0);
		}

		var lifesMulti = 15;
		var curLevelLifesPercentMulti = 1.5f;
		return Mathf.RoundToInt(maxLifes * lifesMulti + maxLifes * curLevelLifesPercentMulti * curLevel) ;
	}
	
	private void InitAmmoSpawner()
	{
		GetComponent<CollectableAmmoSpawnerOnDeath> ().InitializeNew ();
	}

	#endregion

	#region Behaviors

	/// <summary>
	/// Empty override, so no appearance step runs for this boss.
	/// </summary>
	protected override void Appearance(){}

	/// <summary>
	/// Asking for the current behavior again only plays a hit reaction. Otherwise running
	/// coroutines are stopped (a pending fall or the enemy watcher) and the old behavior is
	/// stopped. The new one then starts either at once, with a skin switch FX, or after the fall
	/// animation by re-entering here with withFalling false.
	/// </summary>
	public void SetBehavior(MegaBroBehavior newBehavior, bool withFalling = true)
	{
		if(currentBehavior != newBehavior)
		{
			StopAllCoroutines();

			if(currentBehavior != null)
			{
				currentBehavior.Stop();
			}

			// Flagged at request time, before any fall completes.
			if(newBehavior == behaviorHeal)
			{
				wasHealed = true;
			}

            if (withFalling)
            {
                // Started by name; a later switch cancels it through StopAllCoroutines.
                StartCoroutine("SetBehaviorRoutine", new MegaBroBehavior.Args(newBehavior, withFalling));
            }
            else
            {
                UpdateSkin(newBehavior);

			    skinController.MakeSwitchSkinFX();

			    currentBehavior = newBehavior;
			    currentBehavior.Play();
            }
		}
		else
        {
            animator.PlayHit();
        }
	}

	/// <summary>
	/// Subscribes to the animator callback, plays the hit-ultimate, then polls each frame until the
	/// callback clears waitUntilFalled. During the wait currentBehavior still refers to the stopped
	/// behavior, so SetBehavior's equality check compares against that one.
	/// </summary>
	private IEnumerator SetBehaviorRoutine(MegaBroBehavior.Args args)
	{
		if(args.withFalling)
		{
			waitUntilFalled = true;

			animator.OnHitUltimateTriggered += Animator_OnHitUltimateTriggered;

			animator.PlayHitUltimate();

			while (waitUntilFalled)
			{
				yield return null;
			}

			SetBehavior(args.newBehavior, false);
		}
	}
	
	private void Animator_OnHitUltimateTriggered()
	{
		// Removes itself so one fall releases one waiting routine.
		animator.OnHitUltimateTriggered -= Animator_OnHitUltimateTriggered;
		waitUntilFalled = false;
	}

	/// <summary>
	/// The Explosive skin also enlarges the animator before the skin objects are swapped.
	/// </summary>
	private void UpdateSkin(MegaBroBehavior newBehavior)
	{
		var skin = newBehavior.skin;

		if(MegaBroSkin.Explosive == skin)
		{
			animator.IncreaseSize();
		}

		skinController.SetSkin(skin);
	}

	void Start()
	{
		// Opening phase, applied without the fall animation.
		SetBehavior(behaviorTrippleShot, false);
	}

	#endregion

	#region Death

	/// <summary>
	/// In god mode the hit is dropped before any Boss damage handling.
	/// </summary>
	public override void Hit(int damage)
	{
		if(godMode == false)
			base.Hit(damage);
	}
	
	protected override void GetDamage(int damage)
	{
		base.GetDamage(damage);

		// A next phase is chosen only if the boss is still alive after the damage.
		if(isAlive)
		{
			UpdateBehavior();
		}
	}

	protected override void Death()
	{
		base.Death();

		// Stops the active behavior and any pending switch or watcher so nothing keeps acting
		// after death.
		currentBehavior.Stop();
		StopAllCoroutines();

		SetActiveColliders(false);

		animator.PlayDeath();

        if (ZenroTia.Analitycs.isInitialized)
        {
            ZenroTia.Analitycs.instance.RegisterBossWin();
        }

        // Rewards spawn only if a KillReward component is on this object.
        var killReward = GetComponent<KillReward>();
        if(killReward)
        {
        	killReward.SpawnRewards();
        }
    }

	#endregion

	#region External reactions

    public override void Triggered(Transform _target)
    {
    	base.Triggered(_target);

        // Shows the shared boss bar and binds it to this boss.
        BossLifesBar.instance.SetActive(true);
        BossLifesBar.instance.SetBoss(this);
    }
    
	/// <summary>
	/// Heals healCount thirtieths of lifesCount, rounded and capped at lifesCount; with 1800 lifes,
	/// healCount 1 adds 60.
	/// </summary>
	public void Heal( int healCount )
    {
        int healPoints = Mathf.RoundToInt(lifesCount * healCount / 30f);
        
        lifesCurrent = Mathf.Clamp( lifesCurrent + healPoints, 0, lifesCount );
    }

    public MegaBroSkinController GetSkinController()
    {
    	return skinController;
    }

    public void GodModeActivate()
    {
    	godMode = true;
    }

    public void GodModeDeactivate()
    {
    	godMode = false;
    }

    #endregion

    #region  Internal reactions

    /// <summary>
    /// God mode is lifted first. Above level 3, or with no level config (which counts as 5), the
    /// boss always goes Shaman. Otherwise it picks triple shot, worm or shaman at random, since
    /// Random.Range with ints excludes 3.
    /// </summary>
    public void HealingComplete()
    {
    	GodModeDeactivate();

    	var curLevel = 5;
    	if(LevelConfigMan.isInitialized)
		{
			curLevel = LevelConfigMan.instance.getLevel();
		}

		if(curLevel > 3)
		{
			SetBehavior(behaviorShaman, false);
			return;
		}

    	var options = new MegaBroBehavior[] {
    			behaviorTrippleShot,
    			behaviorUndegroundWorm,
    			behaviorShaman
    	};

	    int rnd = UnityEngine.Random.Range(0, options.Length);
	    var behavior = options[rnd];
    	SetBehavior(behavior, false);
    }

    /// <summary>
    /// After the shaman spawns enemies, the boss fights with triple shot or worm and returns to
    /// Shaman once every spawned enemy is dead.
    /// </summary>
    public void CreateEnemiesComplete()
    {
    	var options = new MegaBroBehavior[] {
    			behaviorTrippleShot,
    			behaviorUndegroundWorm
    	};

	    int rnd = UnityEngine.Random.Range(0, options.Length);
	    var behavior = options[rnd];
	    SetBehavior(behavior, false);

	    // Started after SetBehavior because SetBehavior calls StopAllCoroutines; a later
	    // damage-driven switch also cancels it.
	    StartCoroutine("ObserveCreatedEnemiesRoutine");
    }
    
    /// <summary>
    /// Checks once per real-time second, ignoring timeScale; the do-while waits a full second
    /// before the first check.
    /// </summary>
    private IEnumerator ObserveCreatedEnemiesRoutine()
    {
    	var frame = new WaitForSecondsRealtime(1f);

    	var activeBehaviorShaman = behaviorShaman as MegaBroBehavior_Shaman;

    	do
    	{
    		yield return frame;
    	}
    	while(activeBehaviorShaman.AllEnemiesAreDead() == false);

    	SetBehavior(behaviorShaman, false);
    }

   	#endregion

	#region Behavior handles
	
	/// <summary>
	/// Level 1 only flinches, levels 3 and 4 share rules, and any other value, including 5 with no
	/// config, uses stages scaled to lifesCount.
	/// </summary>
	public void UpdateBehavior()
    {
    	var curLevel = 5;
    	if(LevelConfigMan.isInitialized)
		{
			curLevel = LevelConfigMan.instance.getLevel();
		}

		switch(curLevel)
		{
			case 1 :
				animator.PlayHit();
			break;
			case 2 :
				UpdateBehaviorLevel_2();
			break;
			case 3 :
				UpdateBehaviorLevel_3_4();
			break;
			case 4 :
				UpdateBehaviorLevel_3_4();
			break;
			default: 
				UpdateBehaviorLevel_Max();
			break;
		}
    }

    /// <summary>
    /// Goes underground below an absolute 15 lifes, a value not scaled by lifesCount.
    /// </summary>
    private void UpdateBehaviorLevel_2()
    {
    	if(lifesCurrent < 15)
		{
			SetBehavior(behaviorUndegroundWorm);
		}
		else
		{
			animator.PlayHit();
		}
    }

    /// <summary>
    /// Before healing, 11 to 20 lifes goes worm, 10 or less heals, and above 20 flinches. After
    /// healing, hits change nothing here, not even a hit animation.
    /// </summary>
    private void UpdateBehaviorLevel_3_4()
    {
    	if(wasHealed == false)
        {
        	if(lifesCurrent <= 20 && lifesCurrent > 10)
			{
				SetBehavior(behaviorUndegroundWorm);
			}
			else if(lifesCurrent <= 10)
			{
				SetBehavior(behaviorHeal);
			}
			else
			{
				animator.PlayHit();
			}
        }
    }
    
    /// <summary>
    /// Stages are fractions of lifesCount; with 1800 they are 1380, 780 and 480. Before healing,
    /// 781 to 1380 goes worm, 780 or less heals and above 1380 flinches. After healing, below 480
    /// rages, otherwise it flinches.
    /// </summary>
    private void UpdateBehaviorLevel_Max()
    {
    	var stageOne   = Mathf.RoundToInt(lifesCount * 23 / 30f);
        var stageTwo   = Mathf.RoundToInt(lifesCount * 13 / 30f);
        var stageThree = Mathf.RoundToInt(lifesCount * 8  / 30f);

    	if(wasHealed == false)
        {
        	if(lifesCurrent <= stageOne && lifesCurrent > stageTwo)
			{
				SetBehavior(behaviorUndegroundWorm);
			}
			else if(lifesCurrent <= stageTwo)
			{
				SetBehavior(behaviorHeal);
			}
			else
			{
				animator.PlayHit();
			}

			return;
        }
        
        if(lifesCurrent < stageThree)
		{
			SetBehavior(behaviorRage);
		}
		else
		{
			animator.PlayHit();
		}
    }

    #endregion

    private void TurnOffColliders()
    {
    	SetActiveColliders(false);
    }

    private void TurnOnColliders()
    {
    	SetActiveColliders(true);
    }

    /// <summary>
    /// Enables or disables each listed collider; used by the animator events and on death.
    /// </summary>
    public void SetActiveColliders(bool isActive)
	{
		foreach ( var col in collidersForDeactivateInWarmBehavior )
		{
			col.enabled = isActive;
		}
	}
}
