/*
 * Moves along a point path with optional easing. Interp eases t, handles paths of zero, one or two
 * points directly, and otherwise pads the path with Wrap before calling Line.Interp. MoveOnPath
 * advances a caller-held pathPosition by a distance budget for each frame, stepping through
 * samples spaced 1/smoothnessFactor apart. The rotation overload and RotationBetween derive a
 * facing from these sampled positions.
 */
using UnityEngine;
using System.Linq;

public static class LinePath
{
    public static Vector3 Interp(Vector3[] pts, float t, EasingType ease = EasingType.linear, bool easeIn = true, bool easeOut = true)
    {
        t = Ease(t, ease, easeIn, easeOut);
        if (pts.Length == 0)
        {
            return Vector3.zero;
        }
        if (pts.Length == 1)
        {
            return pts[0];
        }
        if (pts.Length == 2)
        {
            return Vector3.Lerp(pts[0], pts[1], t);
        }
        // Wrap repeats the first and last points, so Line.Interp sees zero-length sections at both
        // ends. For example, 3 points become 5 entries in 4 sections, and any t from 0 to 0.25
        // stays at pts[0].
        return Line.Interp(Wrap(pts), t);
    }

    internal static float Ease(float t, EasingType ease = EasingType.linear, bool easeIn = true, bool easeOut = true)
    {
        // Clamping happens before easing, so the easing functions only ever receive 0..1.
        t = Mathf.Clamp01(t);
        // Both flags select EaseInOut. If neither flag is set, t passes through unchanged.
        if (easeIn && easeOut)
        {
            t = (float)Easing.EaseInOut(t, ease);
        }
        else if (easeIn)
        {
            t = (float)Easing.EaseIn(t, ease);
        }
        else if (easeOut)
        {
            t = (float)Easing.EaseOut(t, ease);
        }
        return t;
    }   

    //maxSpeed: Maximum speed that could reach the player, you can change it according to the speed of the player.
    //smoothnessFactor: Amount of nodes, higher amount means more accuracy. Exceding lenght might casue performance issues.
    public static Vector3 MoveOnPath(Vector3[] pts, Vector3 currentPosition, ref float pathPosition, float maxSpeed = 1, float smoothnessFactor = 100, EasingType ease = EasingType.linear, bool easeIn = true, bool easeOut = true)
    {
        Vector3 pos = currentPosition;
        // From here on maxSpeed is the distance this frame may still cover.
        maxSpeed *= Time.deltaTime;
        pathPosition = Mathf.Clamp01(pathPosition);
        Vector3 next = Interp(pts, pathPosition, ease, easeIn, easeOut);
        float calc;
        // Jumps from sample to sample while the next one lies within the remaining budget,
        // spending that distance each time, and stops once pathPosition reaches 1.
        while ((calc = (next - pos).magnitude) <= maxSpeed && pathPosition < 1)
        {
            pos = next;
            maxSpeed -= calc;
            pathPosition = Mathf.Clamp01(pathPosition + 1f / smoothnessFactor);
            next = Interp(pts, pathPosition, ease, easeIn, easeOut);
        }
        // If samples remain, the loop only stops when next is farther than the leftover budget, so
        // MoveTowards covers part of the gap. pathPosition stays on the sample being approached,
        // so the next frame continues toward it.
        if(calc != 0)
        {
            pos = Vector3.MoveTowards(pos, next, maxSpeed);
        }
        return pos;
    }

    public static Vector3 MoveOnPath(Vector3[] pts, Vector3 currentPosition, ref float pathPosition, ref Quaternion rotation, float maxSpeed = 1, float smoothnessFactor = 100, EasingType ease = EasingType.linear, bool easeIn = true, bool easeOut = true)
    {
        Vector3 pos = MoveOnPath(pts, currentPosition, ref pathPosition, maxSpeed, smoothnessFactor, ease, easeIn, easeOut);
        // Equal positions give identity, which avoids LookRotation of a zero vector.
        rotation = pos.Equals(currentPosition) ? Quaternion.identity : Quaternion.LookRotation(pos - currentPosition);

        return pos;
    }

    public static Quaternion RotationBetween(Vector3[] pts, float t1, float t2, EasingType ease = EasingType.linear, bool easeIn = true, bool easeOut = true)
    {
        // Faces along the straight line from the t1 sample to the t2 sample, with the same easing
        // applied to both.
        return Quaternion.LookRotation(Interp(pts, t2, ease, easeIn, easeOut) - Interp(pts, t1, ease, easeIn, easeOut));
    }

    public static Vector3 Velocity(Vector3[] pts, float t, EasingType ease = EasingType.linear, bool easeIn = true, bool easeOut = true)
    {
        // Eases with linear and both flags whatever ease arguments were passed.
        t = Ease(t, EasingType.linear, true, true);
        if (pts.Length == 0)
        {
            return Vector3.zero;
        }
        if (pts.Length == 1)
        {
            return pts[0];
        }
        if (pts.Length == 2)
        {
            return Vector3.Lerp(pts[0], pts[1], t);
        }
        // On the wrapped path the result is the current section's vector, which is zero in the
        // padded first and last sections.
        return Line.Velocity(Wrap(pts), t);
    }

    public static Vector3[] Wrap(Vector3[] path) 
    {
        // Needs a non-empty path. The result is two entries longer than the input.
        return new[] {path[0]}.Concat(path).Concat(new[] {path[path.Length - 1]}).ToArray();
    }
}
