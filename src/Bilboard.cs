/*
 * Keeps this object facing along the main camera's forward, set after each frame's movement.
 */
using UnityEngine;

public class Bilboard : MonoBehaviour {

    Transform myTransform;

    Transform cam;

	void Awake () {
        myTransform = transform;
        cam = Camera.main.transform;
	}
	
	void LateUpdate () {
        myTransform.forward = cam.forward;
	}

}
