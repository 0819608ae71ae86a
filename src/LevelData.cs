/*
 * Level asset that adds power-up settings, tile sprites, background and tile data to the inherited
 * tile settings.
 */
using UnityEngine;

public class LevelData : TilesSettingData {
    public PowerupsData[] powerupsSettings;
	public tk2dSpriteCollectionData tileSpColData;
    public GameBackGroundData bgData;
    public Tile[] extraPrefabs;
    public TileData[] tiles;
}
