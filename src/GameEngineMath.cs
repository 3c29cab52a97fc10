using UnityEngine;

public static class GameEngineMath
{
    /// <summary>
    /// Clamps value to the source range and maps it linearly onto destinationMin..destinationMax.
    /// </summary>
    public static float ScaleValueWithSourceClamped(float value, float sourceMin, float sourceMax, float destinationMin, float destinationMax)
    {
        float clamped = Mathf.Clamp(value, sourceMin, sourceMax);

        return destinationMin + (clamped - sourceMin) / (sourceMax - sourceMin) * (destinationMax - destinationMin);
    }

    /// <summary>
    /// The same map for a destination that falls, e.g. 1.0 down to 0.25: sourceMin still gives
    /// destinationMin.
    /// </summary>
    public static float ScaleValueInvertedWithSourceClamped(float value, float sourceMin, float sourceMax, float destinationMin, float destinationMax)
    {
        return ScaleValueWithSourceClamped(value, sourceMin, sourceMax, destinationMin, destinationMax);
    }
}
