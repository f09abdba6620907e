/*
 * Triggers the line-attack animation on each Shot and listens for the next shot event. The handler
 * removes itself, so each Shot answers a single raise. The stored properties are null when another
 * properties type is passed.
 */
using System;
using UnityEngine;

namespace Quasatec.Enemies
{
    public class SnuppyShotBehavior_LineAttack : SnuppyShotBehavior
    {
        [Serializable]
        public class Properties : ShotProperties
        {

        }

        private Properties shotProperties = null;

        public SnuppyShotBehavior_LineAttack(Snuppy _snuppy, ShotProperties _properties) : base(_snuppy, _properties)
        {
            this.shotProperties = _properties as Properties;
        }

        public override void Shot()
        {
            this.animator.OnShotTriggered += this.ShotImmediately;
            this.animator.PlayShot_LineAttack();
        }

        private void ShotImmediately()
        {
            this.animator.OnShotTriggered -= this.ShotImmediately;
        }
    }
}
