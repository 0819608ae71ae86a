using UnityEngine;

/// <summary>
/// The curved counterpart of LinePath: a Catmull-Rom curve that passes through every point. The end
/// points are repeated first (LinePath.Wrap), so the curve starts and ends on them.
/// </summary>
public static class Spline
{
    /// <summary>
    /// The points of a curve; a Vector3[] converts to it.
    /// </summary>
    public class Path
    {
        public Vector3[] pts;

        public Path(Vector3[] pts)
        {
            this.pts = pts;
        }

        public static implicit operator Path(Vector3[] pts)
        {
            return new Path(pts);
        }
    }

    public static Vector3 Interp(Path path, float t, EasingType ease = EasingType.linear, bool easeIn = true, bool easeOut = true)
    {
        return Interp(path.pts, Wrapped(path.pts), t, ease, easeIn, easeOut);
    }

    // The points with their ends repeated (LinePath.Wrap), made once for all the t of one curve; null for
    // 0, 1 or 2 points, which give LinePath's fixed point or lerp.
    static Vector3[] Wrapped(Vector3[] pts)
    {
        return pts.Length < 3 ? null : LinePath.Wrap(pts);
    }

    static Vector3 Interp(Vector3[] pts, Vector3[] wrapped, float t, EasingType ease, bool easeIn, bool easeOut)
    {
        t = LinePath.Ease(t, ease, easeIn, easeOut);
        return wrapped == null ? LinePath.Interp(pts, t) : CatmullRom(wrapped, t);
    }

    /// <summary>
    /// pts holds each point once plus the repeated ends, so there are pts.Length - 3 sections; the
    /// one at t runs from its second to its third point, shaped by the first and fourth.
    /// </summary>
    static Vector3 CatmullRom(Vector3[] pts, float t)
    {
        int numSections = pts.Length - 3;
        int currPt = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
        float u = t * numSections - currPt;

        Vector3 a = pts[currPt];
        Vector3 b = pts[currPt + 1];
        Vector3 c = pts[currPt + 2];
        Vector3 d = pts[currPt + 3];

        return 0.5f * ((3f * b - a - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (c - a) * u + 2f * b);
    }

    //maxSpeed and smoothnessFactor work as in LinePath.MoveOnPath, which walks the curve's
    //samples, 1/smoothnessFactor apart, as it walks its own.
    public static Vector3 MoveOnPath(Vector3[] pts, Vector3 currentPosition, ref float pathPosition, float maxSpeed = 1, float smoothnessFactor = 100, EasingType ease = EasingType.linear, bool easeIn = true, bool easeOut = true)
    {
        return LinePath.MoveOnPath(Sample(pts, (int)smoothnessFactor, ease, easeIn, easeOut), currentPosition, ref pathPosition, maxSpeed, smoothnessFactor);
    }

    public static void GizmoDraw(Color color, Vector3[] pts, float t, EasingType ease = EasingType.linear, bool easeIn = true, bool easeOut = true)
    {
        Gizmos.color = color;
        // Draws 40 pieces of the curve, as Line.GizmoDraw does. The t argument is not used.
        Vector3[] curve = Sample(pts, 40, ease, easeIn, easeOut);
        for (int i = 1; i < curve.Length; i++)
        {
            Gizmos.DrawLine(curve[i - 1], curve[i]);
        }
    }

    static Vector3[] Sample(Path path, int count, EasingType ease, bool easeIn, bool easeOut)
    {
        Vector3[] samples = new Vector3[count + 1];
        Vector3[] wrapped = Wrapped(path.pts);
        for (int i = 0; i <= count; i++)
        {
            samples[i] = Interp(path.pts, wrapped, i / (float)count, ease, easeIn, easeOut);
        }
        return samples;
    }
}
