/*
 * Rotates a bullet's visual child to follow the flight heading and snaps it to a flat pose when
 * the bullet stops. The parent bullet transform comes from Initialize, found as an EnemyBullet
 * parent in Awake or passed in by the owning bullet; DoFlyRotationMagic reads it every step.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BulletSkinRotator : MonoBehaviour
{
    public bool isWater;

    private Transform myTransform;

    private Transform baseBulletTransform;

    private void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        //Try to find GameObject on awake, works in beta tests
        EnemyBullet baseBullet = GetComponentInParent<EnemyBullet>();

        if(baseBullet)
        {
            Initialize(baseBullet.transform);
        }
    }

    public void Initialize(Transform _baseBulletTransform)
    {
        baseBulletTransform = _baseBulletTransform;
        myTransform = transform;
    }

    public void DoFlyRotationMagic()
    {
        // Yaw 0 gives local z -270 (same as 90), yaw 90 gives -360 (same as 0), so the sprite
        // turns opposite to the parent's yaw.
        float parentYAngle = baseBulletTransform.localEulerAngles.y;

        float currTargetAngle = -270 - parentYAngle;
        Vector3 nextRotate = new Vector3(0, 0, currTargetAngle);

        myTransform.localEulerAngles = nextRotate;
    }

    public void Stop()
    {
        Vector3 startAngles = myTransform.localEulerAngles;

        // Local z below 90 or above 270 snaps to 0, anything between snaps to 180, and water skins
        // also get x 180 in that second case.
        if (startAngles.z < 90 || startAngles.z > 270)
        {
            startAngles.z = 0;
        }
        else
        {
            startAngles.z = 180;

            if (isWater)
            {
                startAngles.x = 180;
            }
        }

        myTransform.localEulerAngles = startAngles;
    }

    #region UNITY CALLBACKS =========

    private void OnEnable()
    {
        // Water skins have their horizontal flip cleared each time the object is enabled.
        if(isWater)
        {
            GetComponent<SpriteRenderer>().flipX = false;
        }
    }

    #endregion
}
