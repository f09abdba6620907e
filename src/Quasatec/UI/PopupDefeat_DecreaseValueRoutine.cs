/*
 * Animates a Text from one integer to another over a given duration, then ends on the exact target
 * value. PlayDecreaseAnimation stores its arguments in a field, and the coroutine reads that field
 * on every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Quasatec.UI
{
    public class PopupDefeat_DecreaseValueRoutine : MonoBehaviour
    {
        public Text textValue;

        struct AnimationArgs
        {
            public int startValue;
            public int endValue;
            public float duration;

            public AnimationArgs(int _startValue, int _endValue, float _duration)
            {
                this.startValue = _startValue;
                this.endValue = _endValue;
                this.duration = _duration;
            }
        }

        AnimationArgs args;

        /// <summary>
        /// A new call overwrites args, so a routine that is still running switches to the new
        /// values.
        /// </summary>
        public void PlayDecreaseAnimation(int startValue, int endValue, float duration)
        {
            args = new AnimationArgs(startValue, endValue, duration);
            StartCoroutine("AnimationRoutine");
        }

        IEnumerator AnimationRoutine()
        {

            textValue.text = args.startValue.ToString();

            float timer = 0;

            while (timer < 1)
            {
                // timer is the fraction of the duration that has passed. With duration 1 at 60 fps
                // it grows by about 0.0167 per frame; with start 10 and end 5, at timer 0.5 Lerp
                // gives 7.5, which RoundToInt shows as 8.
                float speed = (Time.deltaTime) / args.duration;
                timer += speed;

                int value = Mathf.RoundToInt(Mathf.Lerp(args.startValue, args.endValue, timer));
                textValue.text = value.ToString();

                yield return null;
            }

            // Stop ends this routine by its name and writes endValue directly.
            Stop();

        }

        void Stop()
        {
            StopCoroutine("AnimationRoutine");
            textValue.text = args.endValue.ToString();
        }

        /// <summary>
        /// Editor context-menu hook that plays a 2 to 1 animation over one second.
        /// </summary>
        [ContextMenu("Test")]
        void Test()
        {
            PlayDecreaseAnimation(2, 1, 1f);
        }
    }
}
