/*
 * Logs this GameObject's name each time the component is enabled or disabled.
 */
using UnityEngine;

public class LogOnDisabled : MonoBehaviour {

	void OnEnable() {
		Debug.Log("Object " + gameObject.name + " enabled");
	}

	void OnDisable()
	{
		Debug.Log("Object " + gameObject.name + " disabled");
	}

}
