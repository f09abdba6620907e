/*
 * Bullet variant that shows one randomly chosen sprite and spins it about its local Z axis every
 * frame.
 */
using UnityEngine;
using UnityEngine.Events;

public class AngryBrainBullet : EnemyBullet
{
    [Space(6)]
    public SpriteRenderer spriteRenderer;

    public float rotationSpeed;

    public Sprite[] sprites;

    private Transform sprite;
    private Vector3 eulers;

    public override void Awake()
    {
        base.Awake();

        // The integer Random.Range excludes its maximum, so any index from 0 to Length-1 can be
        // picked; an empty array would throw here.
        int rndIndex = Random.Range(0, sprites.Length);
        spriteRenderer.sprite = sprites[rndIndex];

        sprite = spriteRenderer.transform;
        // LateUpdate applies this without deltaTime, so rotationSpeed is degrees per frame.
        eulers = new Vector3(0f, 0f, -rotationSpeed);
    }

    private void LateUpdate()
    {
        sprite.Rotate(eulers, Space.Self);
    }

}
