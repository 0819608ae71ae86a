// The start's tile prefabs: the tiles and power-up sets that the level data under
// Resources/LevelData names by path, built from the game's own Tile classes, with blank art.
// Geometry, in tile units from the tile's position: a ground cell fills x..x+1 below it (y -1..0);
// a pit is a gap in the ground with its region below (y -4..-2); obstacles stand on the ground
// from x to x+1 (a static one placed at y 1 hangs over the ground: the runner slides under it) and
// arm on a trigger ahead of them; a power-up is a circle around its position; a
// tunnel's entrance is at x, its path relative to it; a building is 6 wide and 10 high.
using UnityEngine;
using tk2dRuntime.TileMap;

public static class LevelPrefabs
{
	public static void Register()
	{
		Resources.RegisterPrefab("Prefabs/Tiles/PowerUps", () =>
		{
			PowerUps pups = NewTile<PowerUps>("PowerUps", GameGlobal.GameLayer.Powerups, true, 40, 20);
			pups.cachedCollider = pups.gameObject.AddComponent<CircleCollider2D>();
			return pups.gameObject;
		});
		Resources.RegisterPrefab("Prefabs/Tiles/Ground", () =>
		{
			SpriteTile ground = NewTile<SpriteTile>("Ground", GameGlobal.GameLayer.Ground, true, 80, 40);
			Scenes.Box(ground.gameObject.AddComponent<BoxCollider2D>(), 1, 1, 0.5f, -0.5f);
			return ground.gameObject;
		});
		Resources.RegisterPrefab("Prefabs/Tiles/Pit", () =>
		{
			RegionBlock pit = NewTile<RegionBlock>("Pit", GameGlobal.GameLayer.Region, true, 20, -1);
			Scenes.Box(pit.gameObject.AddComponent<BoxCollider2D>(), 1, 2, 0.5f, -3);
			return pit.gameObject;
		});
		Resources.RegisterPrefab("Prefabs/Tiles/BonusExit", () =>
		{
			RegionBlock exit = NewTile<RegionBlock>("BonusExit", GameGlobal.GameLayer.Region, false, 10, -1);
			Scenes.Box(exit.gameObject.AddComponent<BoxCollider2D>(), 1, 16, 0.5f, 4);
			return exit.gameObject;
		});
		Resources.RegisterPrefab("Prefabs/Tiles/StaticObstacle", () =>
		{
			StaticObstacle obstacle = NewTile<StaticObstacle>("StaticObstacle", GameGlobal.GameLayer.Obstacles, true, 10, -1);
			obstacle.collTransfer = Transfer(obstacle.cachedTransform, "collider", GameGlobal.GameLayer.Player, 1, 1, 0.5f, 0.5f, true);
			return obstacle.gameObject;
		});
		// A trigger obstacle's trigger takes its x offset from the tile's floatVal; the others keep the prefab's.
		Resources.RegisterPrefab("Prefabs/Tiles/TriggerObstacle", () => NewTriggerTile<TriggerObstacle>("TriggerObstacle", true, GameGlobal.GameLayer.Player, 1, 1.5f, 0).gameObject);
		Resources.RegisterPrefab("Prefabs/Tiles/DynamicObstacle", () =>
		{
			// The collider and sprite sit on the target, which drops from targetPos when the trigger is entered.
			DynamicObstacle obstacle = NewTriggerTile<DynamicObstacle>("DynamicObstacle", true, GameGlobal.GameLayer.Player, 1, 1.5f, -4.5f);
			obstacle.sprite.transform.SetParent(obstacle.targetTransform, false);
			obstacle.collTransfer.transform.SetParent(obstacle.targetTransform, false);
			obstacle.targetPos = 6;
			obstacle.tweenDuration = 0.3f;
			return obstacle.gameObject;
		});
		Resources.RegisterPrefab("Prefabs/Tiles/FrameObstacle", () => NewTriggerTile<FrameObstacle>("FrameObstacle", true, GameGlobal.GameLayer.Player, 1, 2, -3.5f).gameObject);
		Resources.RegisterPrefab("Prefabs/Tiles/Tunnel", () => NewTunnel("Tunnel", Tunnel.TunnelType.Normal,
			new Vector3(0, 1, 0), new Vector3(2, -1, 0), new Vector3(8, -1, 0), new Vector3(10, 1, 0)));
		Resources.RegisterPrefab("Prefabs/Tiles/SkyTunnel", () => NewTunnel("SkyTunnel", Tunnel.TunnelType.Sky,
			new Vector3(0, 1, 0), new Vector3(3, 3, 0), new Vector3(6, 6, 0), new Vector3(9, 9, 0)));
		Resources.RegisterPrefab("Prefabs/Tiles/Building", () =>
		{
			// The building's collider hands on every layer: Building tells the giant's body from its shaking hand.
			Building building = NewTriggerTile<Building>("Building", false, GameGlobal.GameLayer.NONE, 6, 10, -2);
			building.sprite.transform.SetParent(building.spriteTrans, false);
			building.hpValue = 3;
			building.pplValue = 6;
			building.shakePpl = 1;
			building.approachPpl = 1;
			building.ReleaseTime = 1;
			building.shakeLevel = 0.3f;
			// One exit point for each PeopleStats Type, behind the building (people run on ahead of the giant).
			building.exitPoints = new Vector3[] { new Vector3(6, 0, 0), new Vector3(7, 0, 0), new Vector3(8, 0, 0) };
			Scenes.Set(building, "smokeSpIDs", new int[] { 0, 1 });
			return building.gameObject;
		});

		// Power-up sets; their tiles use prefab 0 of the level, its PowerUps tile.
		Resources.RegisterPrefab("Prefabs/Tiles/Sets/CoinLine", () => NewSet("CoinLine",
			Pup(0, 0, 201, "COIN_1"), Pup(1, 0, 201, "COIN_1"), Pup(2, 0, 201, "COIN_1"), Pup(3, 0, 201, "COIN_1"), Pup(4, 0, 201, "COIN_1")));
		Resources.RegisterPrefab("Prefabs/Tiles/Sets/CoinArc", () => NewSet("CoinArc",
			Pup(0, 0, 201, "COIN_1"), Pup(1, 1, 201, "COIN_1"), Pup(2, 2, 202, "COIN_2"), Pup(3, 1, 201, "COIN_1"), Pup(4, 0, 201, "COIN_1")));
		Resources.RegisterPrefab("Prefabs/Tiles/Sets/SeedLine", () => NewSet("SeedLine",
			Pup(0, 0, 101, "Seed01_01"), Pup(1, 0, 101, "Seed01_01"), Pup(2, 0, 102, "Seed01_02")));
		// Inside a tunnel (floatVal > 0): picked up only while tunneling.
		Resources.RegisterPrefab("Prefabs/Tiles/Sets/TunnelCoins", () => NewSet("TunnelCoins",
			Pup(0, 0, 202, "COIN_2", 1), Pup(1, 0, 202, "COIN_2", 1), Pup(2, 0, 202, "COIN_2", 1), Pup(3, 0, 202, "COIN_2", 1)));
		Resources.RegisterPrefab("Prefabs/Tiles/Sets/BonusCoins", () => NewSet("BonusCoins",
			Pup(0, 0, 203, "COIN_3"), Pup(1, 0, 203, "COIN_3"), Pup(2, 0, 203, "COIN_3"), Pup(3, 0, 203, "COIN_3"),
			Pup(0, 1, 203, "COIN_3"), Pup(1, 1, 203, "COIN_3"), Pup(2, 1, 203, "COIN_3"), Pup(3, 1, 203, "COIN_3")));
	}

	// A tile on its own object, which is its cachedTransform, in place of the placeholder the engine gives.
	static T NewTile<T>(string name, GameGlobal.GameLayer layer, bool usePool, int maxPoolNum, int preloadNum) where T : Tile
	{
		GameObject go = new GameObject(name);
		go.layer = (int)layer;
		T tile = go.AddComponent<T>();
		Scenes.Own(tile, "cachedTransform");
		tile.usePool = usePool;
		tile.maxPoolNum = maxPoolNum;
		tile.preloadNum = preloadNum;
		return tile;
	}

	// The collider stands on the ground from x; it reports only once the player has entered the trigger.
	static T NewTriggerTile<T>(string name, bool usePool, GameGlobal.GameLayer target, float width, float height, float triggerX) where T : TriggerObstacle
	{
		T obstacle = NewTile<T>(name, GameGlobal.GameLayer.Obstacles, usePool, 10, -1);
		obstacle.collTransfer = Transfer(obstacle.cachedTransform, "collider", target, width, height, width / 2, height / 2, false);
		obstacle.trigger = Transfer(obstacle.cachedTransform, "trigger", GameGlobal.GameLayer.Player, 1, 10, triggerX, 5, true);
		return obstacle;
	}

	static GameObject NewTunnel(string name, Tunnel.TunnelType type, params Vector3[] path)
	{
		Tunnel tunnel = NewTile<Tunnel>(name, GameGlobal.GameLayer.Blocks, false, 10, -1);
		tunnel.entranceCollider = Scenes.Box(tunnel.gameObject.AddComponent<BoxCollider2D>(), 1, 3, 0.5f, 1.5f);
		tunnel.type = type;
		tunnel.path = path;
		tunnel.duration = 1;
		return tunnel.gameObject;
	}

	// A child collider that hands its trigger on to the tile; target NONE hands on every layer.
	static CollisionTransfer Transfer(Transform parent, string name, GameGlobal.GameLayer target, float width, float height, float x, float y, bool checkCollision)
	{
		GameObject go = new GameObject(name);
		go.layer = parent.gameObject.layer;
		go.transform.SetParent(parent, false);
		CollisionTransfer transfer = go.AddComponent<CollisionTransfer>();
		transfer.cachedCollider = Scenes.Box(go.GetComponent<BoxCollider2D>(), width, height, x, y);
		transfer.targetLayer = target;
		transfer.checkCollision = checkCollision;
		return transfer;
	}

	static GameObject NewSet(string name, params TileData[] tiles)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<PowerUpsSet>().SetTiles(tiles);
		return go;
	}

	// A power-up of the level's prefab 0: intVal is pathType*10000 + PowerUpsType*100 + subtype.
	static TileData Pup(int x, int y, int intVal, string stringVal, float floatVal = 0)
	{
		TileInfo info = new TileInfo();
		info.intVal = intVal;
		info.floatVal = floatVal;
		info.stringVal = stringVal;
		return new TileData(x, y, 0, info);
	}
}
