/*
 * On spawn, gives its rigidbody an upward impulse and a random backward spin, then destroys itself
 * after 2 seconds; without a Rigidbody it does neither.
 */
using UnityEngine;

public class Blood : MonoBehaviour {

    public float power = 2;

    // Use this for initialization
    void Start () {
        var rb = GetComponent<Rigidbody>();
        if (rb == null)
        {
            return;
        }
        rb.AddForce(Vector3.up * power, ForceMode.Impulse);
        rb.AddRelativeTorque(Vector3.back * Random.Range(0.5f, 1.0f), ForceMode.Impulse);
        Destroy(this.gameObject, 2);
	}
	
}
