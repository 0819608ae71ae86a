using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using tk2dRuntime.TileMap;

/* @ GOAL: lays the tiles of one track (normal, bonus or kata) ahead of its player
 * Levels follow each other along x from the tileRoot's origin
 * A tile's prefab is levelData.extraPrefabs[prefabIdx] (see TileData)
 * Pooled tiles (Tile.usePool) come from the spawner's pool, the others are instantiated
 */
public class TileSpawnController : MonoBehaviour
{
	public delegate void SpawnerDelegate(TileSpawnController spawner);

	const int GROUND_PREFAB_IDX = 1;

	public Transform tileRoot;
	public PowerUps lastSpawnPowerUps;
	public event SpawnerDelegate OnAllTileSpawned;
	public GameDelegate.FloatDelegate progressDelegate;

	// Tiles up to spawnDistance ahead of the player are laid, those despawnDistance behind are removed.
	public float spawnDistance = 30f;
	public float despawnDistance = 15f;
	// Ground laid from safetyZoneBack behind the player, safetyZoneLength long.
	public int safetyZoneBack = 5;
	public int safetyZoneLength = 30;

	SpawnPool tilePool;
	List<Tile> pooledPrefabs = new List<Tile>();
	List<Tile> spawnedTiles = new List<Tile>();

	LevelData firstLevelData;
	LevelData levelData;
	List<TileData> levelTiles = new List<TileData>();
	int tileIdx;
	float levelPosX;
	float levelLength;
	bool allTileSpawned;

	float lastDistance;
	int spawnCount;

	public void Init()
	{
		// The pool is named after this GameObject, so each track's spawner needs its own name.
		tilePool = PoolManager.Pools.Create(name, gameObject);
	}

	public void InitLevel(LevelData pLevelData)
	{
		firstLevelData = pLevelData;
		lastDistance = 0;
		StartLevel(pLevelData, 0);
	}

	public void LoadStartTile()
	{
		SpawnTileTo(lastDistance + spawnDistance);
	}

	/// <summary>
	/// The distance is the player's x. When it falls back by more than spawnDistance (the bonus
	/// track entered again from its start), the track is laid again from its first level.
	/// </summary>
	public void LoadTileToDis(int distance)
	{
		float dis = distance - tileRoot.position.x;

		if (dis < lastDistance - spawnDistance)
		{
			ResetLevel();
		}
		lastDistance = dis;

		for (int i = spawnedTiles.Count - 1; i >= 0; i--)
		{
			if (spawnedTiles[i] == null || spawnedTiles[i].cachedTransform.localPosition.x < dis - despawnDistance)
			{
				DespawnTile(i);
			}
		}

		SpawnTileTo(dis + spawnDistance);
	}

	/// <summary>
	/// Called from OnAllTileSpawned: the given level follows the one just laid.
	/// </summary>
	public void SetNextLevelData(LevelData pLevelData)
	{
		StartLevel(pLevelData, levelPosX + levelLength);
	}

	public void ResetLevel()
	{
		DespawnAllTile();
		lastDistance = 0;
		StartLevel(firstLevelData, 0);
	}

	/// <summary>
	/// Lays ground under the player's last distance; the level goes on after it from its next
	/// ground tile, so that no pit is cut in two.
	/// </summary>
	public void AddSafetyZone()
	{
		float zonePosX = Mathf.FloorToInt(lastDistance) - safetyZoneBack;
		TileInfo groundInfo = levelTiles.First(t => t.prefabIdx == GROUND_PREFAB_IDX).info;

		for (int i = 0; i < safetyZoneLength; i++)
		{
			SpawnTile(new TileData(i, 0, GROUND_PREFAB_IDX, groundInfo), zonePosX);
		}

		while (tileIdx < levelTiles.Count && levelTiles[tileIdx].prefabIdx != GROUND_PREFAB_IDX)
		{
			tileIdx++;
		}

		levelPosX = zonePosX + safetyZoneLength - (tileIdx < levelTiles.Count ? levelTiles[tileIdx].x : levelLength);
	}

	public void DespawnAllTile()
	{
		for (int i = spawnedTiles.Count - 1; i >= 0; i--)
		{
			DespawnTile(i);
		}
	}

	/// <summary>
	/// The level's tiles with the tiles of its power-up sets, in the order of x. The level ends at
	/// the column after its last tile.
	/// </summary>
	private void StartLevel(LevelData pLevelData, float posX)
	{
		levelData = pLevelData;
		levelPosX = posX;
		tileIdx = 0;
		allTileSpawned = false;

		List<TileData> tiles = new List<TileData>(levelData.tiles);
		foreach (PowerupsData pupsData in levelData.powerupsSettings)
		{
			foreach (TileData setData in pupsData.tiles)
			{
				PowerUpsSet pupsSet = pupsData.powerUpsSets[setData.prefabIdx];
				TileData[] setTiles = pupsSet.GetTiles();

				for (int i = 0; i < pupsSet.GetTotalTile(); i++)
				{
					tiles.Add(new TileData(setData.x + setTiles[i].x, setData.y + setTiles[i].y, setTiles[i].prefabIdx, setTiles[i].info));
				}
			}
		}

		levelTiles = tiles.OrderBy(t => t.x).ToList();
		levelLength = levelTiles.Count > 0 ? levelTiles[levelTiles.Count - 1].x + 1 : 1;
	}

	/// <summary>
	/// Lays the tiles up to posX; when posX passes the level's end, OnAllTileSpawned lets the
	/// listener give the next level (SetNextLevelData), which is laid on from there.
	/// </summary>
	private void SpawnTileTo(float posX)
	{
		while (!allTileSpawned)
		{
			while (tileIdx < levelTiles.Count && levelPosX + levelTiles[tileIdx].x <= posX)
			{
				SpawnTile(levelTiles[tileIdx], levelPosX);
				tileIdx++;
			}

			if (progressDelegate != null)
			{
				progressDelegate(Mathf.Clamp01((posX - levelPosX) / levelLength));
			}

			if (levelPosX + levelLength > posX)
			{
				return;
			}

			allTileSpawned = true;
			if (OnAllTileSpawned != null)
			{
				OnAllTileSpawned(this);
			}
		}
	}

	private Tile SpawnTile(TileData pData, float posX)
	{
		Tile prefab = levelData.extraPrefabs[pData.prefabIdx];
		Tile tile;

		if (prefab.usePool)
		{
			if (!pooledPrefabs.Contains(prefab))
			{
				PrefabPool prefabPool = new PrefabPool(prefab.cachedTransform);
				if (prefab.preloadNum >= 0)
				{
					prefabPool.preloadAmount = prefab.preloadNum;
				}
				prefabPool.limitInstances = true;
				prefabPool.limitAmount = prefab.maxPoolNum;
				// Past the limit the oldest tile is reused.
				prefabPool.limitFIFO = true;
				tilePool.CreatePrefabPool(prefabPool);
				pooledPrefabs.Add(prefab);
			}

			tile = tilePool.Spawn(prefab.cachedTransform, tileRoot).GetComponent<Tile>();
		}
		else
		{
			tile = (Tile)Instantiate(prefab);
			tile.cachedTransform.parent = tileRoot;
		}

		// A unique id for each placement, so that a reused building counts as a new one.
		tile.tileID = spawnCount++;

		SpriteTile spriteTile = tile as SpriteTile;
		if (spriteTile != null)
		{
			spriteTile.SetSpriteData(levelData.tileSpColData);
		}
		tile.SetTile(pData, Vector3.right * posX);

		if (tile is PowerUps)
		{
			lastSpawnPowerUps = (PowerUps)tile;
		}

		spawnedTiles.Remove(tile);
		spawnedTiles.Add(tile);
		return tile;
	}

	private void DespawnTile(int idx)
	{
		Tile tile = spawnedTiles[idx];
		spawnedTiles.RemoveAt(idx);

		if (tile == null)
		{
			return;
		}

		if (tile == lastSpawnPowerUps)
		{
			lastSpawnPowerUps = null;
		}

		if (tile.usePool)
		{
			tilePool.Despawn(tile.cachedTransform);
		}
		else
		{
			Destroy(tile.gameObject);
		}
	}
}
