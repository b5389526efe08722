/*
 * Curve choices for RMath.EasedLerp, where Custom runs linear.
 */
namespace Telvano
{
    public enum EasingType
    {
        Linear,
        SinIn,
        Custom
    }
}
