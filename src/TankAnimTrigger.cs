/*
 * Forwards ShotNow calls to the linked tank's Shot method.
 */
using UnityEngine;

public class TankAnimTrigger : MonoBehaviour
{
    public Tank tank;
    public void ShotNow()
    {
        tank.Shot();
    }
}
