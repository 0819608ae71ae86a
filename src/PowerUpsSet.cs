/*
 * Stores a serialized TileData array. GetTotalTile reports 0 when there is no array, and SetTiles
 * ignores null or empty input, keeping the current array.
 */
using UnityEngine;

public class PowerUpsSet : MonoBehaviour {

	[SerializeField]
	TileData[] pupsDataList;

	public int GetTotalTile() {
		if(pupsDataList == null) {
			return 0;
		}
		return pupsDataList.Length;
	}

	public TileData[] GetTiles() {
		if(pupsDataList == null) {
			return null;
		}

		return pupsDataList;
	}

	public void SetTiles(TileData[] tiles) {
		if(tiles != null && tiles.Length > 0) {
			pupsDataList = tiles;
		}
	}
}
