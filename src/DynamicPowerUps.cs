/*
 * Reuses PowerUps unchanged under a separate component type.
 */
using UnityEngine;

public class DynamicPowerUps : PowerUps
{
}
