/*
 * Base class for Snuppy shots. It stores the boss and reads its animator once at construction. The
 * properties argument is not kept here; subclasses cast it themselves.
 */
using System;
using UnityEngine;

namespace Quasatec.Enemies
{
    public abstract class SnuppyShotBehavior
    {
        [Serializable]
        public class ShotProperties
        {

        }

        protected Snuppy snuppy = null;
        protected SnuppyAnimator animator = null;

        public SnuppyShotBehavior(Snuppy _snuppy, ShotProperties _properties)
        {
            this.snuppy = _snuppy;
            this.animator = this.snuppy.animator;
        }

        public abstract void Shot();
    }
}
