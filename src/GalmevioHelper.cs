/*
 * A sign function that returns 0 for zero, unlike Mathf.Sign, which returns 1 there.
 */
using UnityEngine;

public static class GalmevioHelper {

	public static float Sign(float value)
	{
		if (value.Equals(0f)) return 0f;
		else return Mathf.Sign(value);
	}

}
