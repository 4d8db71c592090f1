// Stand-in for the spline plug-in's Spline component: a polyline through world-space nodes,
// parameterized by length (t = 0.5 is half way along).
using UnityEngine;

/// <summary>
/// A path through nodes; positions and orientations by the fraction of its length.
/// </summary>
public class Spline : MonoBehaviour
{
    public Vector3[] nodes = new Vector3[0];

    public float Length
    {
        get
        {
            float len = 0f;
            for (int i = 1; i < nodes.Length; i++)
            {
                len += Vector3.Distance(nodes[i - 1], nodes[i]);
            }
            return len;
        }
    }

    public Vector3 GetPositionOnSpline(float t)
    {
        int i = segment(ref t);
        return Vector3.Lerp(nodes[i], nodes[i + 1], t);
    }

    public Quaternion GetOrientationOnSpline(float t)
    {
        int i = segment(ref t);
        return Quaternion.LookRotation(nodes[i + 1] - nodes[i]);
    }

    /// <summary>
    /// The segment that holds t, with t turned into the fraction along it.
    /// </summary>
    int segment(ref float t)
    {
        float dis = Mathf.Clamp01(t) * Length;
        for (int i = 1; i < nodes.Length; i++)
        {
            float len = Vector3.Distance(nodes[i - 1], nodes[i]);
            if (dis <= len || i == nodes.Length - 1)
            {
                t = len > 0f ? dis / len : 0f;
                return i - 1;
            }
            dis -= len;
        }
        return 0;
    }
}
