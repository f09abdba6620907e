/*
 * Base class for MegaBro shot patterns. It caches the MegaBro, its sounds, its animator and the
 * wall mask at construction. Subclasses call NotifyAboutShot to raise OnShoted when a shot or
 * volley is over.
 */
using UnityEngine;

namespace Quasatec.Enemies
{
    public abstract class MegaBroShotBehavior : ShotBehavior
    {
        public delegate void ShotedHandler(ShotBehavior _shotBehavior);

        protected MegaBro megaBro = null;
        protected MegaBroSounds sounds = null;
        protected MegaBroAnimator animator = null;
        protected LayerMask wallMask;

        public event ShotedHandler OnShoted = null;

        public MegaBroShotBehavior(MegaBro _megaBro) : base(_megaBro)
        {
            this.megaBro = _megaBro;
            this.sounds = _megaBro.sounds;
            this.animator = _megaBro.animator;
            this.wallMask = Wall.mask;
        }

        protected void NotifyAboutShot()
        {
            if (this.OnShoted != null)
            {
                this.OnShoted(this);
            }
        }
    }
}
