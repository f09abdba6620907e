/*
 * Ability that sometimes turns a bullet around so it flies straight at the player.
 */
using UnityEngine;

namespace Quasatec
{
    public class BulletAbility_RedirectToPlayer : BulletAbility
    {
        ZenroTia.Chance chance;

        public BulletAbility_RedirectToPlayer(Bullet _bullet) : base(_bullet)
        {
            // The chance object is built from 25 and kept for the whole life of the ability.
            const float defaultChance = 25f;
            chance = new ZenroTia.Chance(defaultChance);
        }

        public override bool Play(Enemy enemy)
        {
            // Returns true when the roll succeeds, even if there is no player, in which case the
            // heading is left unchanged. Returns false when the roll fails.
            var eventTriggered = chance.IsEventTriggered();

            if (eventTriggered) {
                Transform bulletTransform = bullet.transform;

                if (Control.instance != null) {
                    Vector3 direction = (Control.instance.transform.position - bulletTransform.position).normalized;
                    bulletTransform.forward = direction;
                }

                return true;
            } else {
                return false;
            }
        }

        protected override BulletAbilityType GetAbilityType()
        {
            return BulletAbilityType.RedirectToPlayer;
        }

        protected override float GetCooldown()
        {
            return 0f;
        }

        public override string GetDescription()
        {
            return LocalizationDictionary.GetWords("ID_BULLET_ABIL_REDIRECT_TO_PLAYER");
        }
    }
}
