/*
 * Toggles a bullet's idle look: PlayIdle sets the animator's idle bool and shows the idle particle
 * object, while PlayFly and Reset clear both.
 */
using UnityEngine;

namespace Quasatec
{
    public class BulletAnimator : AnimObject
    {
        public ParticleSystem fxIdle;
        private const string BOOL_NAME_IDLE = "idle";

        public void PlayIdle() {
            SetBoolTrue (BOOL_NAME_IDLE);
            fxIdle.gameObject.SetActive (true);
        }

        public void PlayFly() {
            Reset();
        }

        public void Reset() {
            SetBoolFalse (BOOL_NAME_IDLE);
            fxIdle.gameObject.SetActive (false);
        }
    }
}
