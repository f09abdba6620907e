/*
 * Chain-lightning ability: a hit damages every enemy that Enemy.GetNearestEnemies returns within
 * 20 of the struck one, then plays the lightning effect to them.
 */
using UnityEngine;

namespace Quasatec
{
    public class BulletAbility_ElectroshokLarge : BulletAbility
    {
        public BulletAbility_ElectroshokLarge(Bullet _bullet) : base(_bullet)
        { }

        protected override BulletAbilityType GetAbilityType()
        {
            return BulletAbilityType.ElectroshokLarge;
        }

        protected override float GetCooldown()
        {
            return 0f;
        }

        public override bool Play(Enemy enemy)
        {
            Enemy[] enemies = Enemy.GetNearestEnemies(enemy, 20f);
            int damage = bullet.GetDamage();

            // Each listed enemy takes the plain bullet damage as Electric type. The bullet must be
            // a BulletElectric, because its lightnings are then drawn from the hit enemy to all of
            // these enemies.
            foreach (Enemy item in enemies) {
                item.Hit(damage, BulletType.Electric);
            }

            (bullet as BulletElectric).lightnings.Play(enemy.transform, enemies);

            return true;
        }

        public override string GetDescription()
        {
            const string key = "ID_BULLET_ABIL_ELECTROSHOK_LARGE";
            if (LocalizationDictionary.isInitialized)
                return LocalizationDictionary.GetWords(key);
            else
                return key;
        }
    } 
}
