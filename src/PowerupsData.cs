using UnityEngine;

/// <summary>
///  power ups data storing at each tile data
/// </summary>
public class PowerupsData : TilesSettingData {

    /// <summary>
    /// Public array fields, so Unity serializes them and assigns them in the inspector.
    /// </summary>
    public PowerUpsSet[] powerUpsSets;
    public TileData[] tiles;
}
