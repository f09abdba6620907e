/*
 * Keeps the passed properties cast to its own Properties type, which gives null when another type
 * is passed. Shot has an empty body, so calling it does nothing.
 */
using System;
using UnityEngine;

namespace Quasatec.Enemies
{
    public class SnuppyShotBehavior_SectorAttack : SnuppyShotBehavior
    {
        [Serializable]
        public class Properties : ShotProperties
        {

        }

        private Properties shotProperties = null;

        public SnuppyShotBehavior_SectorAttack(Snuppy _snuppy, ShotProperties _properties) : base(_snuppy, _properties)
        {
            this.shotProperties = _properties as Properties;
        }

        public override void Shot()
        {

        }
    }
}
