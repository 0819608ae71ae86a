/*
 * Interpolates along an array of points piece by piece, giving each segment an equal share of t in
 * 0..1 whatever its length. Interp and Velocity use the same segment lookup, and GizmoDraw samples
 * Interp to draw the polyline. Both lookups expect at least two points and t from 0 to 1.
 */
using UnityEngine;
 
public static class Line
{
    public static Vector3 Interp( Vector3[] pts, float t ){
        int numSections = pts.Length - 1;
        // Capping at numSections - 1 keeps t = 1 on the last segment with u = 1 instead of reading
        // past the end. For example, with 4 points and t = 0.5, numSections is 3, floor(1.5) = 1
        // and u = 0.5.
        int currPt = Mathf.Min( Mathf.FloorToInt( t * (float) numSections ), numSections - 1 );
        float u = t * (float) numSections - (float) currPt;
         
        Vector3 a = pts[ currPt ];
        Vector3 b = pts[ currPt + 1 ];
         
        return Vector3.Lerp( a, b, u );
    }
     
    public static Vector3 Velocity( Vector3[] pts, float t ){
        int numSections = pts.Length - 1;
        int currPt = Mathf.Min( Mathf.FloorToInt( t * (float) numSections ), numSections - 1 );
        float u = t * (float) numSections - (float) currPt;
         
        Vector3 a = pts[ currPt ];
        Vector3 b = pts[ currPt + 1 ];
         
        // Returns the whole segment vector, scaled by neither u nor numSections.
        return b - a;
    }
     
    public static void GizmoDraw( Vector3[] pts, float t ){
        Gizmos.color = Color.white;
         
        Vector3 lastPos = Interp( pts, 0 );
        int smoothAmount = 40;   
        for( int i = 1; i <= smoothAmount; i++ ){
            float b = i / (float) smoothAmount;       
            Vector3 pos = Interp( pts, b );
            Gizmos.DrawLine( pos, lastPos );
            lastPos = pos;
        }
    }
}
