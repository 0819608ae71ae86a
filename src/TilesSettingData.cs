using UnityEngine;

/// <summary>
/// Base asset of the tile settings (LevelData, PowerupsData).
/// </summary>
public class TilesSettingData : ScriptableObject {
}
