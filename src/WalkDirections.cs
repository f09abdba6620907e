/*
 * Eight XZ walk directions, clockwise from left, in one static writable array shared by every
 * user.
 */
using UnityEngine;

public class WalkDirections {

	public static Vector3[] directions = new Vector3[]
	{
		Vector3.left,
		new Vector3(-1, 0, 1),
		Vector3.forward,
		new Vector3(1, 0, 1),
		Vector3.right,
		new Vector3(1, 0, -1),
		Vector3.back,
		new Vector3(-1, 0, -1)
	};

}
