using UnityEngine;

public class RandomItemSetting : MonoBehaviour {

	public tk2dTileMap itemTileMap;

	public tk2dTileMapData itemTileMapData;

	// Use this for initialization
	void Awake () {
		// Assigned in Awake so the map has its data before any Start runs.
		itemTileMap.data = itemTileMapData;
	}

	// Update is called once per frame
	void Update () {

	}
}
