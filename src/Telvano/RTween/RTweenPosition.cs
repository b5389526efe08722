/*
 * Moves the transform between From and To in world or local space. With Relative on, Init passes
 * both points through RMath.TransformPointUnscaled against this transform once, then starts
 * playback if playOnInit is set. Animation interpolates the position each frame, and GoTo places
 * the object for a given progress.
 */
using System.Collections;
using UnityEngine;

namespace Telvano.RTween
{
    public class RTweenPosition : RTweenBase
    {
        public Vector3 From, To;
        public bool IsLocal;
        public bool Relative = true;

        private Vector3 targetPos;

        private Vector3 initPos;

        public override void Init()
        {
            if (Relative)
            {
                // Init overwrites From and To in place, so a second call converts the already
                // converted points again.
                To = RMath.TransformPointUnscaled(transform, To);
                From = RMath.TransformPointUnscaled(transform, From);
            }

            if (playOnInit) Play();

        
        }

        public override void GoTo(float lerpDelta)
        {
            // This GoTo also writes the eased value into the shared delta field; Animation then
            // sets delta to lerpTo right after calling it.
            if (EasingFunction != EasingType.Custom)
                delta = RMath.EasedLerp(0, 1, lerpDelta, EasingFunction);
            else
                delta = CustomCurve.Evaluate(lerpDelta);

            targetPos = Vector3.Lerp(From, To, delta);
            if (!IsLocal)
                transform.position = targetPos;
            else
                transform.localPosition = targetPos;
        }

        public override IEnumerator Animation(float time, bool reverse = false, float delay = 0f)
        {
            // The delay always waits in real time, whatever UnscaledTime is set to.
            if (delay > 0) yield return new WaitForSecondsRealtime(delay);

            var lerpDelta = 0f;
            var lerpTo = 1f;

            // lerpFrom is the last delta, so a reversed run starts where the previous run ended.
            var lerpFrom = delta;

            // sw is false only before the first run, so InitDelta offsets progress only once.
            if (!sw) lerpDelta = InitDelta;

            reversing = reverse;
            if (reverse) lerpTo = 0f;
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


                targetPos = Vector3.Lerp(From, To, delta);

                // IsLocal chooses localPosition (relative to the parent) or world position; From
                // and To must be given in that same space.
                if (!IsLocal)
                    transform.position = targetPos;
                else
                    transform.localPosition = targetPos;


                // UnscaledTime keeps the tween moving while Time.timeScale is 0; otherwise
                // progress follows scaled time.
                if (UnscaledTime)
                    lerpDelta += Time.unscaledDeltaTime / time;
                else
                    lerpDelta += Time.deltaTime / time;

                yield return 1;
            }

            isPlaying = false;
            GoTo(lerpTo);
            delta = lerpTo;
            // With loop set, the tween replays in the opposite direction, back and forth until
            // Stop is called.
            if (loop) StartCoroutine(Animation(Duration, !reverse, Delay));
        }
    }
}
