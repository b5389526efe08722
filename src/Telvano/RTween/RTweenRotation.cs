/*
 * Turns the transform about Axis by an angle tweened from From to To degrees, applied on top of
 * the rotation Init records. Animation steps progress each frame and writes the rotation. GoTo
 * applies the angle for a given progress.
 */
using System.Collections;
using UnityEngine;

namespace Telvano.RTween
{
    public class RTweenRotation : RTweenBase
    {
        public float From, To;
        public Vector3 Axis;
        [HideInInspector] public Quaternion initRot;

        private float targetRot;

        public override void Init()
        {
            // Each frame composes this stored rotation with the angle, so turns never add up
            // across runs; calling Init again rebases on the current rotation.
            initRot = transform.rotation;
            if (playOnInit) Play();
        }

        public override void GoTo(float lerpDelta)
        {
            float easeFloat;
            if (EasingFunction != EasingType.Custom)
                easeFloat = RMath.EasedLerp(0, 1, lerpDelta, EasingFunction);
            else
                easeFloat = CustomCurve.Evaluate(lerpDelta);

            targetRot = Mathf.Lerp(From, To, easeFloat);
            // AngleAxis takes degrees and, multiplied on the right, turns about Axis in initRot's
            // frame: with From 0, To 90 and eased value 0.5 the object is 45 degrees from initRot.
            transform.rotation = initRot * Quaternion.AngleAxis(targetRot, Axis);
        }

        public override IEnumerator Animation(float time, bool reverse = false, float delay = 0f)
        {
            if (delay > 0) yield return new WaitForSecondsRealtime(delay);

            var lerpDelta = 0f;
            var lerpTo = 1f;
            // lerpFrom is the last delta, so a reversed run starts where the previous run ended.
            var lerpFrom = delta;

            reversing = reverse;
            if (reverse) lerpTo = 0f;

            // sw is false only before the first run, so InitDelta offsets progress only once.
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

                targetRot = Mathf.Lerp(From, To, delta);
                transform.rotation = initRot * Quaternion.AngleAxis(targetRot, Axis);
                if (UnscaledTime)
                    lerpDelta += Time.unscaledDeltaTime / time;
                else
                    lerpDelta += Time.deltaTime / time;
                yield return 1;
            }

            isPlaying = false;
            GoTo(lerpTo);
            // After GoTo sets the final angle, delta is set to the exact endpoint so the next run
            // starts from it.
            delta = lerpTo;

            // With loop set, the rotation replays in the opposite direction until Stop is called.
            if (loop) StartCoroutine(Animation(Duration, !reverse, Delay));
        }
    }
}
