/*
 * Each frame, rolls this object around z to match the bullet's yaw: a yaw of 90 gives z = -360,
 * meaning sprite and bullet turn together.
 */
using UnityEngine;

public class BulletEnemySkinController : MonoBehaviour
{
    public EnemyBullet baseBullet;
    Transform myTransform;
    Transform bullet;

    void Awake()
    {
        myTransform = transform;
        bullet = baseBullet.transform;
    }

    void Update()
    {
        float y = bullet.localEulerAngles.y;

        Vector3 newAngle = new Vector3(0, 0, -270 - y);
        myTransform.localEulerAngles = newAngle;
    }
}
