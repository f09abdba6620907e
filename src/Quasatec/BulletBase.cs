/*
 * Hit handling for base bullets: after the shared hit logic, rank 2 tries the second ability and
 * falls back to the first when it does not play, while rank 1 plays only the first.
 */
using UnityEngine;

namespace Quasatec {

    public class BulletBase : Bullet {

        protected override void EnemyHitted(Enemy enemy) {

            base.EnemyHitted(enemy);

            int index = GetRank();
            if (index == 2) {
                if (ability2 != null && !ability2.Play(enemy)) {
                    if (ability1 != null) {
                        ability1.Play(enemy);
                    }
                }
            }
            else if (index == 1) {
                if (ability1 != null) {
                    ability1.Play(enemy);
                }
            }
        }

        public override int GetRank() {
            Ammo ammo = GetAmmo();
            // When the ammo reports a negative rank, 5 is added and then used before the rank is
            // read again.
            if (ammo.GetRank() < 0) {
                ammo.Add(5);
                ammo.UseAmmo(5);
            }
            return ammo.GetRank();
        }

    }

}
