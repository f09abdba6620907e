/*
 * An enemy bullet that also turns its skin while flying; the rotator is optional and is skipped
 * when no child has one.
 */
using UnityEngine;

public class MegaBroBullet : EnemyBullet
{   
    private BulletSkinRotator skinRotator;

    protected override void Initialize()
    {
        base.Initialize();
        
        skinRotator = GetComponentInChildren<BulletSkinRotator>();
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        
        if(skinRotator)
        {
            skinRotator.DoFlyRotationMagic ();
        }
    }
}
