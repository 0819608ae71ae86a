/*
 * Groups delegate type declarations as nested types, so callers write GameDelegate.IntDelegate and
 * similar; the class has no state or methods. Each delegate returns void and differs only in its
 * parameter list. These range from none in VoidDelegate to two ints in DuoIntDelegate or an int
 * and a bool in IntBoolDelegate.
 */
using UnityEngine;

public class GameDelegate
{
    public delegate void BoolDelegate(bool boolValue);
    public delegate void BoolStringDelegate(bool boolValue, string stringValue);
    public delegate void Collider2DDelegate(Collider2D collValue);
    public delegate void DoubleDelegate(double doubleValue);
    public delegate void DuoIntDelegate(int intValue1, int intValue2);
    public delegate void FloatDelegate(float floatValue);
    public delegate void GODelegate(GameObject go);
    public delegate void IntBoolDelegate(int intValue, bool boolValue);
    public delegate void IntDelegate(int intValue);
    public delegate void StringDelegate(string stringValue);
    public delegate void StringListDelegate(string[] values);
    public delegate void TileDelegate(Tile tileValue);
    public delegate void TransformDelegate(Transform tranValue);
    public delegate void Vector2Delegate(Vector2 vectorValue);
    public delegate void Vector3Delegate(Vector3 vectorValue);
    public delegate void VoidDelegate();    
}
