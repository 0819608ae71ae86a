// The Player prefab (Resources "Prefabs/Player"), built from the game's own classes as the prefab holds them:
// the runner (layer Player) with its hamster skill, body box and hamster skeleton; the attract box
// (LAYER.PlayerAttract) and the magnet circle (LAYER.CharacterMagnetRange) as children; the sidekick's follow point.
// The start sets InGameManager.playerPreab to Resources.Load("Prefabs/Player", typeof(Player)).
using System.Linq;
using UnityEngine;

public static class PlayerPrefab
{
	public static void Register()
	{
		Resources.RegisterPrefab("Prefabs/Player", Build);
	}

	static GameObject Build()
	{
		var root = new GameObject("Player") { layer = (int)LAYER.Player };
		Player player = root.AddComponent<Player>();
		// AddComponent gave the Transform field a placeholder; the runner's own transform is meant.
		Scenes.Own(player, "cachedTransform");
		player.sideKickPoint.localPosition = new Vector3(-1.5f, 2.5f, 0);
		player.hamsterSkill = root.AddComponent<HamsterSkill>();
		player.skeletonAnimation.skeletonDataAsset = Hamster();

		// The feet are at the pivot; the boxes reach 0.1 below them so that they touch the ground stood on.
		player.bodyCollider = Box(root);
		player.attractCollider = Box(Child(root, "Attract", LAYER.PlayerAttract));
		player.magnetCollider = Child(root, "MagnetRange", LAYER.CharacterMagnetRange).AddComponent<CircleCollider2D>();
		player.magnetCollider.radius = 2;
		return root;
	}

	// The hamster's skeleton, in the run and in the menu: an animation for each of the runner's states and
	// dashes (played looping), and Idle.
	public static Spine.Unity.SkeletonDataAsset Hamster()
	{
		return Scenes.Skeleton(new[] { ("Idle", 1.2f), ("RUN", 0.5f), ("JUMP", 0.6f), ("SLIDE", 0.5f), ("FALLING", 0.4f), ("LANDING", 0.3f), ("HIT", 0.6f),
			("EXPIRE", 1f), ("REVIVE", 1f), ("TUNNELING", 0.5f), ("KATA", 0.8f), ("DASH", 0.4f), ("skill_dash", 0.4f) }.Select(a => Scenes.Animation(a.Item1, a.Item2)).ToArray());
	}

	static GameObject Child(GameObject parent, string name, LAYER layer)
	{
		var child = new GameObject(name) { layer = (int)layer };
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	static BoxCollider2D Box(GameObject target)
	{
		return Scenes.Box(target.AddComponent<BoxCollider2D>(), 0.8f, 1.5f, 0, 0.65f);
	}
}
