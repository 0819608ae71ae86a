using tk2dRuntime.TileMap;

/// <summary>
/// One tile placement inside level data: grid offset from the level origin, the index of the tile
/// prefab to spawn, and the tile's own settings.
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
