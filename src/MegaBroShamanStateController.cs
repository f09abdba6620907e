/*
 * Boss state that walks along random directions chosen against walls, fires at the target every
 * shootPeriod seconds, and summons enemies whenever every enemy from its last cast is dead. Update
 * starts a cast when the buffer holds no living enemy. After a random delay CastEnemies stops
 * walking and asks the skin controller to play Cast. CastComplete destroys the old enemies, spawns
 * new ones around the boss and resumes walking half a second later.
 */
using UnityEngine;
using System.Collections.Generic;

public class MegaBroShamanStateController : MegaBroController
{
	public MegaBroShamanStateProperties props;

	[Space(6f)]
	public EnemyBullet bulletPref;
	public Transform muzzle;

	[Space(8f)]
	public bool isDebug = false;

	// MOVEMENT:
	private float distance;
	private float maxDistance;
	private float shotTimer;
	private float castEnemiesTimer;

	/// <summary>
	/// Both start false, so the boss does not move until a first cast completes and StartWalking
	/// runs.
	/// </summary>
	private bool isWalking = false;
	private bool isCasting = false;

	private Rigidbody rb;

	private Vector3 direction;
	/// <summary>
	/// Eight directions on the XZ plane, clockwise from forward. The diagonals are not unit length,
	/// so Walk and CastComplete normalize them before use.
	/// </summary>
	private Vector3[] directions = new Vector3[8];
	private MegaBro megabro;
	private Transform myTransform;
	/// <summary>
	/// Holds the enemies from the last cast. An empty buffer counts as all dead, which is why a
	/// cast starts as soon as the state is enabled.
	/// </summary>
	private List<Enemy> enemyBuffer = new List<Enemy>();
	public LayerMask wallMask;

	public GameObject enemiesCastFX;

	public override void Awake()
	{
		base.Awake();

		rb = GetComponent<Rigidbody>();
		megabro = GetComponent<MegaBro>();
		myTransform = transform;

		directions[0] = Vector3.forward;
		directions[1] = new Vector3(1,0,1);

		directions[2] = Vector3.right;
		directions[3] = new Vector3(1,0,-1);

		directions[4] = Vector3.back;
		directions[5] = new Vector3(-1,0,-1);

		directions[6] = Vector3.left;
		directions[7] = new Vector3(-1,0,1);
	}

	void OnEnable () 
	{
        RecalculateDirection();

		Log("SHAMAN MODE ENABLED");
	}

	private void RecalculateDirection()
	{
		// Picks a new leg length and resets both the walked distance and the shot timer, so each
		// new direction restarts the shot countdown.
		maxDistance = Random.Range(props.minDistance, props.maxDistance);
		distance = 0;
		shotTimer = 0;

        direction = GetRandomDirection(directions, rb, maxDistance, wallMask);
	}

	public void Update()
	{
		if (megabro.isDead) 
		{
			return;
		}

		// isCasting blocks a second cast while one is pending. Only StartWalking clears it.
		if(IsAllEnemiesDead() && !isCasting)
		{
			StartCastEnemies();
			return;
		}

		if(isWalking)
		{
			Walk();
			ShotTimer();
		}
	}

	private void StartWalking()
	{
		isWalking = true;
		isCasting = false;
	}

	#region MOVEMENT:
	public override void Walk()
	{
		// Zeroing y keeps the movement on the ground plane.
		direction.y = 0;

		float stepForward = props.speed * Time.deltaTime;
		distance += stepForward;

		// On reaching the leg length no step is taken this frame. E.g. speed 3 at deltaTime 0.02
		// gives steps of 0.06, so a 4-unit leg ends on frame 67.
		if (distance >= maxDistance) 
		{
            RecalculateDirection();
            return;
		}

		rb.MovePosition(rb.position + direction.normalized * stepForward);
	}
	#endregion

	private void ShotTimer()
	{
		shotTimer += Time.deltaTime;

		// Shot resets the timer only when a target exists. Without one, a shot is attempted every
		// frame.
		if (shotTimer >= props.shootPeriod) 
		{
			Shot();
		}
	}

	private void Rotate()
	{
	}

	#region SHOOT:
	public void Shot()
	{		
		ShotEmidiatly();
	}

	public void ShotEmidiatly()
  	{
  		if (target == null) 
  		{
  			return;
  		}

		source.PlayEnergyShot();

		shotTimer = 0;

		EnemyBullet bullet = Instantiate(bulletPref);
		// The vector runs from the muzzle to the target's current position and is passed
		// unnormalized.
		Vector3 direction = target.position - muzzle.position;
		bullet.Shot(direction, muzzle.position);	
  	}
	#endregion

	#region CAST ENEMIES:
	private void StartCastEnemies()
	{
		isCasting = true;

		float timeToCast = Random.Range(props.minTimeToCastEnemies, props.maxTimeToCastEnemies);
		// Invoke looks the method up by name, so renaming CastEnemies would stop the cast without
		// any error.
		Invoke("CastEnemies", timeToCast);
	}

	public void CastEnemies()
	{
		isWalking = false;
		// The skin's Cast runs after another half-second delay.
		megabro.skinController.Invoke("Cast", 0.5f);
	}

	public override void CastComplete()
	{
		ClearEnemyBuffer();

		// The integer Random.Range excludes its upper bound, hence the +1. E.g. min 2 and max 4
		// give 2, 3 or 4.
		int enemyCount = Random.Range(props.minEnemyCount, props.maxEnemyCount + 1);
	
		// The copy is trimmed as prefabs are picked, so each prefab and each direction is used at
		// most once per cast and props stay unchanged.
		List<Enemy> enemies = new List<Enemy>(props.enemyPrefs);
		List<Vector3> availDirections = GetAvailableDirections(directions, rb.position, props.maxEnemyDistance, wallMask);

		for (int i = 0; i < enemyCount; i++) 
		{
			// Once the free directions run out, the remaining iterations spawn nothing.
			if (availDirections.Count == 0)
			{
				continue;
			}

			int rnd = Random.Range(0, enemies.Count);
			int randomDirectionIndex = Random.Range(0, availDirections.Count);
			float distance = Random.Range(props.minEnemyDistance, props.maxEnemyDistance);

			Vector3 direction = availDirections[randomDirectionIndex];
			// Each spawn lands between minEnemyDistance and maxEnemyDistance along the chosen
			// direction. The direction list was built with maxEnemyDistance as its range.
			Vector3 e_pos = rb.position + direction.normalized * distance;
         
			Enemy enemy = Instantiate(enemies[rnd]);
			enemy.transform.position = e_pos;
			enemy.SetTarget(target);
			enemyBuffer.Add(enemy);
			
			GameObject fx = Instantiate(enemiesCastFX);
			fx.transform.position = e_pos;

            availDirections.RemoveAt(randomDirectionIndex);
            enemies.RemoveAt(rnd);
		}

		Log("Enemies created: " + enemyCount);
	}

	private void ClearEnemyBuffer()
	{
		// Leftover enemies are destroyed whether they are dead or not.
		for (int i = 0; i < enemyBuffer.Count; i++) 
		{
			Destroy(enemyBuffer[i].gameObject);
		}

		enemyBuffer.Clear();

        // StartWalking also clears isCasting, which allows the next cast.
        Invoke("StartWalking", 0.5f);
	}
	#endregion

	private bool IsAllEnemiesDead()
	{
		for (int i = 0; i < enemyBuffer.Count; i++) 
		{
			if (!enemyBuffer[i].isDead)
			{
				return false;
			}
		}

		return true;
	}

	private void Log(string line)
	{
		if (isDebug) 
		{
			Debug.Log(line);
		}
	}
}
