/*
 * Each physics step, pushes the rigidbody on X and Z by the input axes scaled by moveForce.
 */
using UnityEngine;

public class TestPlayer : MonoBehaviour {

	public float moveForce = 1;

	// component
	public Rigidbody rbody;

	void FixedUpdate() {
		
		rbody.AddForce(new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")) * moveForce);

	}
}
