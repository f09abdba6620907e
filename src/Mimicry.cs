/*
 * An enemy that loops through preparing, dashing and resting once it has a target. After
 * preparingTime it dashes straight toward where the target stood, for up to runDistance, then
 * rests for restTime and prepares again. Each phase runs as a coroutine started after
 * StopAllCoroutines, so starting one phase cancels the one in progress. Hitting an obstacle or the
 * player ends the dash and pushes the body backward for discardTime before it rests.
 */
using System.Collections;
using UnityEngine;

public class Mimicry : Enemy
{
	[Header("Mimicry properties:")]
	public float runDistance;
	public PlayerRadar playerRadar;
	[Space(6)]
	public LayerMask wallMask;
	[Space(6)]
	public bool isDebug;
	public GameObject testModel;
	
	private Transform myTransform;
	private Rigidbody rb;
	
	private float distance;
	private float step;
	
	private bool isAttacking;
	
	public float discardPower = 10;
	public float discardTime = 0.3f;
	public float restTime = 1f;
	public float preparingTime = 1f;

	private void Awake()
	{
		Init();
	}

	private void Init()
	{
		curLifes = lifes;
		myTransform = transform;
		rb = GetComponent<Rigidbody>();
		distance = 0;
		step = 0;
	}

	private void FixedUpdate()
	{
		if(isDead) return;
		if(target == null) return;
		if(!isAttacking) return;
		
		// Velocity is cleared every physics step so the dash is driven only by MovePosition.
		rb.velocity = Vector3.zero;
		
		Move();
	}

	public override void SetTarget(Transform _target)
	{
		// A new target is ignored while one is held, so the running cycle is not restarted.
		if(target != null) return;
		
		SetTargetImmediately(_target);
		
		StartPreparing();
	}

	private void StartPreparing()
	{
		Log("PREPARING START;");
		
		StopAllCoroutines();
		
		StartCoroutine("PreparingAsync");
	}

	private IEnumerator PreparingAsync()
	{
		while (target == null)
			yield return null;

		yield return new WaitForSeconds(preparingTime);
		
		Attack();
	}

	public override void Attack()
	{
		var vector = target.position - myTransform.position;
		vector = vector.normalized;
		
		if(IsWallThere(vector) || SaveMeSystem.isActive)
		{
			StartRest();
			return;
		}
		
		// The heading is fixed here; Move and DiscardAsync both use forward, so the dash stays
		// straight even if the target moves.
		myTransform.forward = vector;

		isAttacking = true;
		distance = 0;
		
		Log("ATTACK START;");
	}

	public override void Move()
	{
		step = Time.fixedDeltaTime * speed;
		
		if(CheckDistance()) return;
		
		rb.MovePosition(rb.position + myTransform.forward * step);
	}

	private bool CheckDistance()
	{
		// With speed 10 and fixedDeltaTime 0.02 each step adds 0.2, so runDistance 3.1 stops the
		// dash on step 16 (3.2).
		distance += step;
		
		if (distance > runDistance)
		{
			Stop();
			Log("STOP when DISTANCE IS OVER! Start RESTING;");
			return true;
		}

		return false;
	}

	private void Stop()
	{
		distance = 0;
		isAttacking = false;
		StartRest();
	}

	public override void StartCollisionObstacles()
	{
		Stop();
		// Discard cancels the rest that Stop just began; DiscardAsync starts it again when the
		// push ends.
		Discard();
		
		Log("STOP when OBSTACLE! Start RESTING;");
	}

	private void Discard()
	{
		StopAllCoroutines();
		
		StartCoroutine("DiscardAsync");
	}

	private IEnumerator DiscardAsync()
	{
		var time = 0f;

		while (time < discardTime)
		{
			var curStep = Time.deltaTime;
			
			// Uses frame time because this coroutine advances once per frame, not per physics
			// step.
			rb.MovePosition(rb.position - myTransform.forward * discardPower * curStep);

			time += curStep;
			yield return null;
		}
		
		StartRest();
	}

	private void StartRest()
	{
		Log("RESTING START;");
		
		StopAllCoroutines();
		
		StartCoroutine("RestAsync");
	}

	private IEnumerator RestAsync()
	{
		yield return new WaitForSeconds(restTime);
		
		StartPreparing();
	}

	public override void HitPlayer(Control control)
	{
		base.HitPlayer(control);
		
		Stop();
		Discard();
	}

	public override void Hit(int damage, BulletType type)
	{
		if(isDead) return;
		
		base.Hit(damage, type);
		
		curLifes -= damage;
		if (curLifes <= 0)
			Death();
	}

	public override void Death()
	{
		base.Death();
		
		StopAllCoroutines();
		
		testModel.SetActive(false);
	}

	private void Log(string line)
	{
		if (isDebug) 
			Debug.Log(line);
	}

	private bool IsWallThere(Vector3 direction)
	{
		if(target == null) return false;

		var distance = Vector3.Distance(target.position, myTransform.position);
		// The ray reaches only as far as the target, so walls behind it do not block the dash.
		if (Physics.Raycast(myTransform.position, direction, distance, wallMask.value))
			return true;

		return false;
	}
	
	public override void Rebirth()
	{
		isAttacking = false;
		
		testModel.SetActive(true);
		playerRadar.Scan();
		StartPreparing();
		base.Rebirth();
	}
}
