/*
 * A summoned totem with level-scaled health. Cast places it, restores it and activates it at a
 * point, then spawns an appearance effect as its child. It takes damage without animation. On
 * death it destroys its GameObject instead of running the base death sequence, so OnDeath is not
 * raised and no rewards spawn.
 */
using UnityEngine;

public class MegaBroTotem : Enemy
{
    [Header("MegaBro Totem properties:")]
    [Space(6)]
    public GameObject testModel;

    public GameObject fxAppearance;

    private void Awake()
    {
        Init();
    }

    private void Init()
    {
        lifes = GetLifes();
        curLifes = lifes;
    }

    /// <summary>
    /// Same formula as AngryBrain: 150 at level 1, plus 15 for each further level.
    /// </summary>
    private int GetLifes()
    {
        int lifes = 100;

        int level = 0;
        if (LevelConfigMan.isInitialized)
        {
            level = Mathf.Max(LevelConfigMan.instance.getLevel() - 1, 0);
        }

        return Mathf.RoundToInt((lifes * 1.5f) + (lifes * 0.15f * level));
    }

    public void Cast(Vector3 position)
    {
        transform.position = position;
        // Rebirth runs before activation, so health and colliders are restored before
        // Enemy.OnEnable schedules InitDelay.
        Rebirth();
        gameObject.SetActive(true);

        MakeAppearanceFX();
    }

    public override void Hit(int damage, BulletType type)
    {
        if (isDead)
            return;

        base.Hit(damage, type);
        curLifes -= damage;

        if (curLifes <= 0)
        {
            Death();
            return;
        }
    }

    public override void Death()
    {
        Destroy();
    }

    public override void Rebirth()
    {
        base.Rebirth();
        testModel.SetActive(true);
        curLifes = lifes;
    }

    protected void MakeAppearanceFX()
    {
        // The effect is parented to the totem, so it follows it and is destroyed with it.
        GameObject.Instantiate(fxAppearance, transform).transform.position = transform.position;
    }

    public void Destroy()
    {
        // Unity's overloaded equality makes this false once the object is destroyed, so a repeated
        // call does nothing.
        if(this != null)
            GameObject.Destroy(gameObject);
    }
}
