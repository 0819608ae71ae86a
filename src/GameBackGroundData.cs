/*
 * A Unity ScriptableObject that only holds data: a tk2d sprite collection, several arrays, effect
 * settings and a key string.
 */
using UnityEngine;

public class GameBackGroundData : ScriptableObject
{
    public tk2dSpriteCollectionData bgSpColData;
    public int[] bgOrders;
    public float[] bgSpeeds;
    public int[] ignoreSpeedFactors;
    public bool useEffect;
    public int effectRootIdx;
    public float effectInterval;
    public string bgNameKey;
}
