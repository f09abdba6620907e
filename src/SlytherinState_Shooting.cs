using System.Collections;
using UnityEngine;

public class SlytherinState_Shooting : SlytherinState
{
    public AudioClip shotSFX;
    public float idleBeforeAndAfterShooting = .5f;

    private EnemySFX sfx;

    /// <summary>
    /// Override this to do the custom actions after creating the SlytherinState's object
    /// </summary>
    protected override void Initialize()
    {
        sfx = slytherin.GetComponentInChildren<EnemySFX>();
    }

    /// <summary>
    /// Override this to add some custom actions after playing the SlytherinState. Use base.PlayState() to add animations and other stuff.
    /// It will be called automatically by the state machine immediately after enabing the state
    /// </summary>
    public override void PlayState()
    {
        animController.Stop();
        Shot();
    }

    /// <summary>
    /// Override this to add some custom actions after stoping the SlytherinState. Use base.StopState() to add animations and other stuff.
    /// It will be called automatically by the state machine right after disabing the state
    /// </summary>
    protected override void StopState()
    {
        //We have a problem - when we turn off the palyer from the game or destroy it and there were active corutine in the SlytherinState_Shooting 
        //then we can't stop it
        StopAllCoroutines();
    }

    private void Shot()
    {
        if (slytherin.isAlive && target != null)
        {
            Vector3 muzzleDirection = slytherin.GetDirectionMuzzleNormalized();
            Rotate(muzzleDirection);

            if (CanShoot(muzzleDirection))
            {
                animController.Attack();
            }
            else
            {
                //We can't shoot now so we react as it's happend right now
                ActionsAfterShot();
            }
        }
        //If slytherin cant't shot so as shot just happend then we need to do same actions any way
        else ActionsAfterShot();
    }

    private void ActionsAfterShot()
    {
        if (slytherin.isAlive)
        {
            StartCoroutine(nameof(ShootRightNowContinue));
        }
    }

    /// <summary>
    /// Checks whether there wall between gobbler and its target. Gobbler can't shoot through the walls!
    /// </summary>
    private bool CanShoot(Vector3 direction)
    {
        return NotWallThere(direction) && !SaveMeSystem.isActive;
    }

    IEnumerator ShootRightNowContinue()
    {
        //Pause between attack and hiding
        yield return new WaitForSeconds(idleBeforeAndAfterShooting);

        if (slytherin.isDead) yield break;

        slytherin.ShootingIsOver();
    }

    public override void AnimTriggered()
    {
        //We use animtrigger as event to shot
        ShotRightNow();
    }

    /// <summary>
    /// Shots right when Slytherin gets the command
    /// </summary>
    private void ShotRightNow()
    {
        if (target != null)
        {
            //Create bullet from the prefab
            EnemyBullet bullet = Instantiate(slytherin.bulletPref);
            Vector3 muzzleDirection = slytherin.GetDirectionMuzzleNormalized();

            bullet.Shot(muzzleDirection, slytherin.muzzle.position);

            sfx.PlaySFX(shotSFX);
        }

        ActionsAfterShot();
    }
}
