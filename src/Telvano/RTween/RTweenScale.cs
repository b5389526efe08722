/*
 * Tweens the object's local scale between From and To. GoTo sets the scale directly at an eased
 * point, while the Animation coroutine advances a progress value by frame time, eases the shared
 * delta toward 1 or 0, and applies the scale each frame. When it finishes it snaps to the end
 * point, and if looping it restarts in the other direction.
 */
using System.Collections;
using UnityEngine;

namespace Telvano.RTween
{
    public class RTweenScale : RTweenBase
    {
        public Vector3 From, To;
        public bool Relative = true;

        private Vector3 targetScale;

        public override void Init()
        {
            if (playOnInit) Play();
        }

        public override void GoTo(float lerpDelta)
        {
            float easeFloat;
            if (EasingFunction != EasingType.Custom)
                easeFloat = RMath.EasedLerp(0, 1, lerpDelta, EasingFunction);
            else
                easeFloat = CustomCurve.Evaluate(lerpDelta);

            targetScale = Vector3.Lerp(From, To, easeFloat);
            transform.localScale = targetScale;
        }

        public override IEnumerator Animation(float time, bool reverse = false, float delay = 0f)
        {
            if (delay > 0) yield return new WaitForSecondsRealtime(delay);

            var lerpDelta = 0f;
            var lerpTo = 1f;
            // Easing starts from the current delta, so a reversal continues from where it is
            // instead of jumping. For example, delta 0.4 with reverse eases 0.4 to 0.
            var lerpFrom = delta;
            reversing = reverse;
            if (reverse) lerpTo = 0f;


            // Before sw is first set, progress starts at InitDelta instead of 0.
            if (!sw) lerpDelta = InitDelta;


            isPlaying = true;


            while (lerpDelta < 1)
            {
                sw = true;

                if (EasingFunction != EasingType.Custom)
                    delta = RMath.EasedLerp(lerpFrom, lerpTo, lerpDelta, EasingFunction);
                else
                {
                    delta = CustomCurve.Evaluate(lerpDelta);
                    delta = RMath.Remap(delta, 0, 1, lerpFrom, lerpTo);
                }


                targetScale = Vector3.Lerp(From, To, delta);
                transform.localScale = targetScale;
                // Progress grows by frame time over duration. With time 2 and 0.02-second frames,
                // each frame adds 0.01, so the run takes about 100 frames.
                if (UnscaledTime)
                    lerpDelta += Time.unscaledDeltaTime / time;
                else
                    lerpDelta += Time.deltaTime / time;



                yield return 1;
            }

            isPlaying = false;
            // The last frame can stop short of the end, so the scale is set exactly to the end
            // point.
            GoTo(lerpTo);
            delta = lerpTo;
            // A loop restarts with Duration and Delay, not the time and delay passed in, and flips
            // direction.
            if (loop) StartCoroutine(Animation(Duration, !reverse, Delay));
        }
    }
}
