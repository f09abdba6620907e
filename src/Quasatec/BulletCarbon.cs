/*
 * Carbon bullet. On a rank-2 hit it rolls a critical chance set in the inspector to choose the
 * second ability, otherwise the first; rank 1 plays the first ability when it exists.
 */
using UnityEngine;
using ZenroTia;

namespace Quasatec {

    public class BulletCarbon : Bullet {

        [Space(6)]
        public Properties carbonProperties;

        private Chance chanceToCrit;

        protected override void Initialize() {
            base.Initialize();
            // The percentage is passed by value once here, so editing chanceToCrit after
            // Initialize does not change this bullet's rolls.
            chanceToCrit = new Chance(carbonProperties.chanceToCrit);
        }

        protected override void EnemyHitted(Enemy enemy) {

            base.EnemyHitted(enemy);

            int index = GetRank();
            if (index == 2) {

                // Because of short-circuit evaluation, the crit chance is rolled only when
                // ability2 exists.
                if (ability2 != null && chanceToCrit.IsEventTriggered()) {
                    ability2.Play(enemy);
                }
                else if (ability1 != null) {
                    ability1.Play(enemy);
                }
            }
            else if (index == 1) {
                if (ability1 != null) {
                    ability1.Play(enemy);
                }
            }
        }

        [System.Serializable]
        public class Properties {
            [Range(0, 100)]
            public float chanceToCrit = 25;
        }
    }

}
