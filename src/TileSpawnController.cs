using UnityEngine;

public class TileSpawnController : MonoBehaviour {
	public delegate void SpawnerDelegate(TileSpawnController spawner);

	public Transform tileRoot;
	public PowerUps lastSpawnPowerUps;
	public event SpawnerDelegate OnAllTileSpawned;
	public GameDelegate.FloatDelegate progressDelegate;

	public void Init() {
	}

	public void InitLevel(LevelData levelData) {
	}

	public void LoadStartTile() {
	}

	public void LoadTileToDis(int distance) {
	}

	public void SetNextLevelData(LevelData levelData) {
	}

	public void ResetLevel() {
	}

	public void AddSafetyZone() {
	}

	public void DespawnAllTile() {
	}
}
