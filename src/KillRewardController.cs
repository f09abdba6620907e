/*
 * Launches a spawned reward with a random impulse and watches its Rigidbody until it slows to a
 * near stop, recording that as landed.
 */
using UnityEngine;



public class KillRewardController : MonoBehaviour
{
    public float minPower;
    public float maxPower;

    [Space(6)]
    public bool playOnAwake;

    Rigidbody rb;
    bool isRewarded;
    bool isLanded;
    Control player;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();

        if (playOnAwake) isLanded = true;
    }



    public void Fly(Vector3 direction)
    {
        if (isRewarded) return;
        
        // Fixing the vertical part at 0.4 before normalizing gives every launch the same upward
        // tilt.
        direction.y = 0.4f;
        direction = transform.TransformDirection(direction).normalized;

        float power = Random.Range(minPower, maxPower);
        rb.AddForce(direction * power, ForceMode.Impulse);

        isLanded = false;
    }

	void Update ()
    {
		if (isLanded) return;

        // Exactly zero speed is ignored, so a body whose impulse has not yet taken effect is not
        // counted as landed.
        if (rb.velocity.magnitude != 0)
        {
            if(rb.velocity.magnitude < 0.1f)
            {
                isLanded = true;
            }
        }
	}
}
