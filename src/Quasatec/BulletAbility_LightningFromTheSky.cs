/*
 * Ability that calls a lightning effect down from the sky onto the hit enemy and deals it the
 * bullet's damage as Electric type.
 */
namespace Quasatec
{
    public class BulletAbility_LightningFromTheSky : BulletAbility
    {
        public BulletAbility_LightningFromTheSky(Bullet _bullet) : base(_bullet) { }

        protected override BulletAbilityType GetAbilityType()
        {
            return BulletAbilityType.LightningFromTheSky;
        }

        protected override float GetCooldown()
        {
            return 0f;
        }

        /// <summary>
        /// Needs a BulletElectric bullet for its lightningsFromTheSky effect. Damage is GetDamage
        /// times 1, so 12 stays 12, and the method always returns true.
        /// </summary>
        public override bool Play(Enemy enemy)
        {
            (bullet as BulletElectric).lightningsFromTheSky.Play(enemy);

            int multiply = 1; //For easy balance variability
            enemy.Hit(bullet.GetDamage() * multiply, BulletType.Electric);

            return true;
        }

        public override string GetDescription()
        {
            const string key = "ID_BULLET_ABIL_LIGHTNING_FROM_SKY";
            if (LocalizationDictionary.isInitialized)
                return LocalizationDictionary.GetWords(key);
            else
                return key;
        }
    } 
}
