using UnityEngine;

/// <summary>
/// Angles of screen drags.
/// </summary>
public class CalculateAngle
{
    /// <summary>
    /// The drag's angle from the horizontal in degrees, -90..90: up-right and down-left are
    /// positive.
    /// </summary>
    public static float getAngle(Vector3 from, Vector3 to)
    {
        return Mathf.Atan((to.y - from.y) / (to.x - from.x)) * Mathf.Rad2Deg;
    }
}
