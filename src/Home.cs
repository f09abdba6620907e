/*
 * On Start, gives the camera the room's two corner transforms as its follow limits.
 */
using UnityEngine;

public class Home : MonoBehaviour
{
	public Transform leftBottomCorner;
	public Transform rightTopCorner;

	void Start ()
	{
		CameraFollow.instance.UpdateLimitsForHomeRoom(leftBottomCorner, rightTopCorner);
	}
}
