/*
 * Rotates a visual object on its Z axis to follow a bullet's yaw while that bullet is shooting,
 * and snaps it to a left or right facing when the base bullet reports that it stopped.
 */
using UnityEngine;

public class BulletSkinController : MonoBehaviour
{
    public Quasatec.Bullet baseBullet;

    [Space(6)]
    public bool isSmallBullet;
    public Transform smallBullet;
    [Space(6)]
    public bool isWater;

    private Transform myTransform;
    private Transform bullet;

    #region MonoBehaviour
    void Awake()
    {
        myTransform = transform;

        // Stopped is subscribed only in base-bullet mode, so a small bullet is never snapped.
        if(isSmallBullet)
        {
            bullet = smallBullet;
        } else
        {
            bullet = baseBullet.transform;
            baseBullet.OnBulletStopped += Stopped;
        }
    }

    void Update()
    {
        // With no base bullet assigned, the rotation updates every frame.
        if (baseBullet != null && !baseBullet.isShooting)
            return;

        Vector3 angles = bullet.localEulerAngles;

        float y = bullet.localEulerAngles.y;
        // Z mirrors the yaw: a yaw of 0 gives -270, which is 90, and a yaw of 90 gives -360, which
        // is 0.
        float z = -270f - y;

        Vector3 rot = new Vector3(0f, 0f, z);

        myTransform.localEulerAngles = rot;
    }
    #endregion
    #region Event
    private void Stopped()
    {
        Vector3 angles = myTransform.localEulerAngles;
     
        if (angles.z < 90f || angles.z > 270f)
        {
            angles.z = 0f;
        }
        else
        {
            angles.z = 180f;

            if (isWater)
                angles.x = 180f;
        }

        myTransform.localEulerAngles = angles;
    }
    #endregion

    void OnEnable()
    {
        if (isWater)
            GetComponent<SpriteRenderer>().flipY = false;
    }
}
