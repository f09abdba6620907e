/*
 * Drives the trader's Animator and facing. The walk integer is 1 while walking and 0 at rest. The
 * ready_for_conversation bool follows the player entering and leaving the HighlightedItem zone.
 * Rotate snaps the yaw to 0 or 180 by the sign of x and mirrors the note sprite to match.
 */
using UnityEngine;

public class RoboTraderAnimController : MonoBehaviour
{
	public HighlightedItem highlightedTrigger;
	public RoboTraderNotes notesController;

	private Animator anim;
	private Transform myTransform;

    private Vector3 rightDirection;
    private Vector3 leftDirection;

    /// <summary>
    /// True once Awake has fetched the Animator. RoboTrader checks it before asking for the idle
    /// animation.
    /// </summary>
    public bool isInitialized
    {
        get
        {
            return anim != null;
        }
    }

	private void Awake()
	{
		anim = GetComponent<Animator>();
		myTransform = transform;

        rightDirection = Vector3.zero;
        // These are Euler angles, not directions: a 180 degree yaw turns the rig to face left.
        leftDirection = new Vector3(0, 180, 0);
	}

    private void OnEnable()
    {
        highlightedTrigger.OnTriggerZoneEntered += ZoneTriggeredEnter;
        highlightedTrigger.OnTriggerZoneExited += ZoneTriggeredExit;
    }

    private void OnDisable()
    {
        highlightedTrigger.OnTriggerZoneEntered -= ZoneTriggeredEnter;
        highlightedTrigger.OnTriggerZoneExited -= ZoneTriggeredExit;
    }

    public void WalkAnim()
	{
		anim.SetInteger("walk", 1);
	}

	public void IdleAnim()
	{
		anim.SetInteger("walk", 0);
	}

	public void ReadyForConversationAnim(bool isReady)
	{
		anim.SetBool("ready_for_conversation", isReady);
	}

    public void Rotate(Vector3 direction)
    {
        // Zero x counts as right, so a straight-up direction keeps the trader facing right.
        if(direction.x >= 0)
        {
            myTransform.localEulerAngles = rightDirection;
            notesController.isMirrored = false;
        }
        else
        {
            myTransform.localEulerAngles = leftDirection;
            notesController.isMirrored = true;
        }
    }

    private void ZoneTriggeredEnter()
    {
        ReadyForConversationAnim(true);
    }

    private void ZoneTriggeredExit()
    {
        ReadyForConversationAnim(false);
    }
}
