/*
 * Homing ability: it turns the bullet toward the nearest collider on the Enemy layer within 6
 * units, other than the hit enemy's, and always returns true. If no enemy is found, the bullet
 * keeps its heading.
 */
using UnityEngine;

namespace Quasatec
{
    public class BulletAbility_RedirectToEnemy : BulletAbility
    {
        public BulletAbility_RedirectToEnemy(Bullet _bullet) : base(_bullet) { }

        public override bool Play(Enemy enemy)
        {
            Transform bulletTransform = bullet.transform;

            const float searchRadius = 6f;
            LayerMask mask = LayerMask.GetMask("Enemy");

            // A sweep of radius 6 that barely moves upward collects the Enemy-layer colliders
            // around the bullet.
            RaycastHit[] hits = Physics.SphereCastAll(bulletTransform.position, searchRadius, Vector3.up*0.01f, searchRadius, mask.value);

            RaycastHit closestHit = new RaycastHit();
            // Starting at the radius means only hits closer than 6 count. On a tie the earlier hit
            // stays, and with no hit, closestHit keeps a null transform.
            float currentClosestDistance = searchRadius;

            foreach (RaycastHit item in hits) {
                float distance = Vector3.Distance(item.transform.position, bulletTransform.position);
                if (distance < currentClosestDistance && item.collider.GetComponentInParent<Enemy>() != enemy) {
                    closestHit = item;
                    currentClosestDistance = distance;
                }
            }

            if (closestHit.transform != null) {
                Vector3 direction = (closestHit.transform.position - bulletTransform.position).normalized;
                bulletTransform.forward = direction;
            }

            return true;
        }

        protected override BulletAbilityType GetAbilityType()
        {
            return BulletAbilityType.RedirectToEnemy;
        }

        protected override float GetCooldown()
        {
            return 0f;
        }

        public override string GetDescription()
        {
            return LocalizationDictionary.GetWords("ID_BULLET_ABIL_REDIRECT_TO_ENEMY");
        }
    }
}
