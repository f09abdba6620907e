/*
 * Moves this object onto the test player's position every frame, after updates.
 */
using UnityEngine;

public class TestCam : MonoBehaviour {

	public Transform testPlayer;

	public void LateUpdate() {
		Vector3 targetPos = testPlayer.position;
		transform.position = targetPos;
	}
}
