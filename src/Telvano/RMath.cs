using UnityEngine;

namespace Telvano
{
    public static class RMath
    {
        /// <summary>
        /// t is clamped to 0..1. Custom has no curve here and runs linear; the tweens evaluate
        /// their own CustomCurve.
        /// </summary>
        public static float EasedLerp(float from, float to, float t, EasingType easing)
        {
            t = Mathf.Clamp(t, 0f, 1f);
            if (easing == EasingType.SinIn)
            {
                t = 1f - (float)System.Math.Cos(t * System.Math.PI / 2);
            }
            return from + (to - from) * t;
        }

        public static float Remap(float value, float from1, float to1, float from2, float to2)
        {
            return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
        }

        public static Vector3 TransformPointUnscaled(Transform transform, Vector3 point)
        {
            return transform.position + transform.rotation * point;
        }
    }
}
