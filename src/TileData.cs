using tk2dRuntime.TileMap;

/// <summary>
/// One tile placement inside level data: grid offset from the level origin, the index of the tile
/// prefab to spawn, and the tile's own settings.
/// prefabIdx indexes the extraPrefabs of the LevelData being spawned; by convention index 0 is the
/// level's PowerUps tile (PowerUps.LoadTileData writes 0) and index 1 its ground, which
/// TileSpawnController also lays as the safety zone. In PowerupsData.tiles, prefabIdx picks the
/// PowerUpsSet of powerUpsSets that is placed at x, y; the tiles of that set index the level's
/// extraPrefabs again.
/// </summary>
[System.Serializable]
public class TileData {
	public int x;
	public int y;
	public int prefabIdx;
	public TileInfo info = new TileInfo();

	public TileData() {
	}

	public TileData(int pX, int pY, int pPrefabIdx, TileInfo pInfo) {
		x = pX;
		y = pY;
		prefabIdx = pPrefabIdx;
		info = pInfo;
	}
}
