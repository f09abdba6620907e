/*
 * Fires pooled bullets from a muzzle as a single scene instance. Each shot is refused if a wall
 * lies within minDistanceToWall ahead of the muzzle. Otherwise it takes a free bullet from
 * BulletManager, places and launches it, and plays the body's shot animation. When no bullet is
 * free, the parameterless shot plays a dry-fire sound instead. isInitialized tracks whether a
 * DoubleBarrel has woken.
 */
using Quasatec;
using UnityEngine;

public class DoubleBarrel : MonoBehaviour
{
    public static DoubleBarrel instance;
    public static bool isInitialized;

    public Control control;
    public Transform muzzle;

    public float minDistanceToWall = 1.3f;

    public BodyRotationAnim bodyAnim;

    public LayerMask wallMask;

    [Space(6)]
    public AudioClip dryShotSFX;

    private void Awake()
    {
        CreateSingleton();
        isInitialized = true;
    }

    private void OnDestroy()
    {
        // Only the registered instance clears the static state, so destroying a duplicate does not
        // wipe it.
        if (instance != this)
            return;

        instance = null;
        isInitialized = false;
    }

    private void CreateSingleton()
    {
        if (instance == null)
        {
            instance = this;
            return;
        }

        // Destroys only this component and leaves its GameObject alive.
        Destroy(this);
    }

    public void Shot()
    {
        if (CheckWall())
            return;

        Quasatec.Bullet creator = BulletManager.instance.GetAvailable();
        if (creator == null)
        {
            SFXManager.PlaySFX(dryShotSFX);
            return;
        }

        if(muzzle == null)
        {
            Debug.Log("Cant shoot without muzzle. Muzzle is NULL.");
            return;
        }

        // Places the bullet half a unit ahead of the muzzle along its forward axis before
        // launching it.
        creator.transform.position = muzzle.position + muzzle.forward * 0.5f;
        creator.Shot(muzzle.forward);

        if (bodyAnim != null)
        {
            bodyAnim.Shot();
        }
    }

    public void Shot(Vector3 _direction)
    {
        if (CheckWall())
            return;

        Quasatec.Bullet creator = BulletManager.instance.GetAvailable();
        if (creator == null)
            return;
        // Unlike the parameterless Shot, this spawns exactly at the muzzle, fires in the given
        // direction and returns silently when no bullet is free.
        creator.transform.position = muzzle.position;
        creator.Shot(_direction);

        if (bodyAnim != null)
        {
            bodyAnim.Shot();
        }

    }

    private bool CheckWall()
    {
        if (Physics.Raycast(muzzle.position, muzzle.forward, minDistanceToWall, Wall.maskValue))
            return true;

        return false;
    }
}
