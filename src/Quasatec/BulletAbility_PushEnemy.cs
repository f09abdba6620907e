/*
 * Knock-back ability: a hit starts a coroutine on the enemy that slides its rigidbody along the
 * bullet's direction. The push weakens every physics step and stops early at a wall.
 */
using System.Collections;
using UnityEngine;

namespace Quasatec
{
    public class BulletAbility_PushEnemy : BulletAbility
    {
        /// <summary>
        /// Only one push runs per ability instance; while this handle is set, further hits do not
        /// push.
        /// </summary>
        private Coroutine pushRoutine;
        private float pushPower = 0.4f;
        
        public BulletAbility_PushEnemy(Bullet _bullet) : base(_bullet) { }

        protected override BulletAbilityType GetAbilityType()
        {
            return BulletAbilityType.PushEnemy;
        }

        protected override float GetCooldown()
        {
            return 0f;
        }

        public override bool Play(Enemy enemy)
        {
            PushEnemy(enemy);
            return true;
        }

        private void PushEnemy(Enemy enemy) {
            if (pushRoutine == null && enemy != null){
                // Enemies that are dead or not moving are not pushed.
                if (enemy.isAlive && enemy.speed > 0f)
                    pushRoutine = enemy.StartCoroutine(PushEnemyRoutine(enemy));
            }
        }

        IEnumerator PushEnemyRoutine(Enemy enemy)
        {
            Debug.Log("Ability. Push enemy start");
            Vector3 direction = bullet.transform.forward;
            float power = pushPower;

            Rigidbody rb = enemy.GetComponent<Rigidbody>();

            // power starts at 0.4 and drops by fixedDeltaTime each step. With a 0.02 s step that
            // gives about 20 moves, roughly 4 units in total, along the direction read once at the
            // start.
            while (power > 0f) {
                yield return new WaitForFixedUpdate();

                rb.MovePosition(rb.position + direction * power);

                power -= Time.fixedDeltaTime;

                RaycastHit hit;
                bool isWallInFront = Physics.SphereCast(rb.position, 0.5f, direction * 0.1f, out hit, 0.5f, Wall.maskValue);

                // A wall within 0.5 after the move ends the routine and clears the handle, so a
                // later hit can push again.
                if (isWallInFront) {
                    enemy.StopCoroutine(pushRoutine);
                    pushRoutine = null;
                }
            }

            pushRoutine = null;
        }

        public override string GetDescription()
        {
            const string key = "ID_BULLET_ABIL_PUSH_ENEMY";
            if (LocalizationDictionary.isInitialized) {
                return LocalizationDictionary.GetWords(key);
            }  else {
                return key;
            }
        }
    } 
}
