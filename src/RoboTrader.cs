/*
 * Moves a trader between waypoints taken from routeParent's children. It rests for a random time,
 * walks to a neighbouring waypoint at speed, then rests again. On enable it jumps to a random
 * waypoint and subscribes to its HighlightedItem zone. While the player is in that zone it stops
 * and only turns toward the player, and otherwise isBlocked freezes it. The static isTraderZone
 * mirrors whether the player is in the zone.
 */
using UnityEngine;

public class RoboTrader : MonoBehaviour
{
	public float minRestDuration;
	public float maxRestDuration;
	[Space(6)]
	public float speed;
    [Space(6)]
	public Transform routeParent;

	public RoboTraderAnimController animController;
    public RoboTraderNotes notes;

    public HighlightedItem highlightedTrigger;

	private Control player;

	private Rigidbody rb;

	private Transform[] route;

	private Transform target;

	private Vector3 direction;

    public static bool isTraderZone { get; private set; }
    public bool isBlocked { get; set; }

    private bool isWalking = false;

    private bool inActivatingZone = false;

	private float timer;
	private float restTime;

	private int routeIndex;

	private void Awake()
	{
		rb = GetComponent<Rigidbody>();
	}

	private void Start()
	{
        player = FindObjectOfType<Control>();

        if(player == null)
        {
            Debug.LogError("Player is not found!");
        }
    }

    private void OnEnable()
	{
		// The route is read once and cached, so children added to routeParent later are never
		// picked up.
		if (route == null)
			DefineRoute();

		// With no waypoints the trader neither positions itself nor subscribes to the zone.
		if (route.Length == 0)
			return;

		routeIndex = Random.Range(0, route.Length);
		target = route[routeIndex];
		rb.position = target.position;

        isBlocked = false;
        isWalking = false;

        StartResting();

        highlightedTrigger.OnTriggerZoneEntered += ZoneTriggeredEnter;
        highlightedTrigger.OnTriggerZoneExited += ZoneTriggeredExit;
    }

    private void OnDisable()
    {
        highlightedTrigger.OnTriggerZoneEntered -= ZoneTriggeredEnter;
        highlightedTrigger.OnTriggerZoneExited -= ZoneTriggeredExit;

        isTraderZone = false;
    }

    private void DefineRoute()
	{
		route = new Transform[routeParent.childCount];

		for (int i = 0; i < routeParent.childCount; i++)
		{
			route[i] = routeParent.GetChild(i);
		}
	}

	private void Update()
	{
        if (inActivatingZone)
        {
            LookAtPlayer();
            return;
        }   

        if (isBlocked)
            return;

		if (isWalking)
		{
			Walk();
		}
		else
		{
			Rest();
		}
	}

	private void StartWalking()
	{
		isWalking = true;
		// Integer Random.Range excludes its upper bound, so the pick is the current index, one
		// below or one above, clipped to the route. For example, index 3 of 5 picks from 2 to 4.
		routeIndex = Random.Range(Mathf.Max(routeIndex - 1, 0), Mathf.Min(routeIndex + 2, route.Length));
		// A pick equal to the current target is moved to the next waypoint, wrapping to 0. For
		// example, re-picking 4 in a 5-point route gives 0.
		routeIndex = ClampIndex(routeIndex);
		target = route[routeIndex];

		// The direction is fixed at departure, and Walk does not re-aim while moving.
		direction = (target.position - rb.position).normalized;
		animController.WalkAnim();
	}

	private void Walk()
	{
		float step = speed * Time.deltaTime;
		// Arrival is declared when this frame's step would reach or pass the target. The full step
		// is still applied this frame.
		if (step >= Vector3.Distance(rb.position, target.position))
		{
			StartResting();
		}

		animController.Rotate(direction);
		rb.MovePosition(rb.position + direction * step);
	}

	private void StartResting()
	{
		isWalking = false;
		timer = 0f;
		restTime = Random.Range(minRestDuration, maxRestDuration);

        // Guarded because StartResting is called from OnEnable, when the animation controller may
        // not have its Animator yet.
        if (animController.isInitialized)
		    animController.IdleAnim();
	}

	private void Rest()
	{
		timer += Time.deltaTime;
		if (timer >= restTime)
		{
			StartWalking();
            return;
		}
	}

	private int ClampIndex(int index)
	{
		if (target == route[index])
		{
			index++;
		}

		if (index >= route.Length)
		{
			index = 0;
		}

		return index;
	}

    private void ZoneTriggeredEnter()
    {
        inActivatingZone = true;
        // isTraderZone is static, so with several traders the latest enter or exit sets it.
        isTraderZone = true;
    }

    private void ZoneTriggeredExit()
    {
        inActivatingZone = false;
        isTraderZone = false;
    }

    private void LookAtPlayer()
    {
        // Uses the player found in Start. Only the sign of x matters to Rotate.
        Vector3 dir = (player.transform.position - rb.position).normalized;
        animController.Rotate(dir);
    }
}
