// The StartLevel scene, the run: the "Manager" (InGameManager) with the stage (three tracks, each a tile
// spawner with its tile root: normal, sky bonus above, giant mode below), the people, the move paths,
// the power-ups and the mission recorder; the game camera that follows the player, with the background
// layers; the in-game UI under its camera; the sound manager. Also the prefabs of the run: the giant
// (KataPlayer), the sidekick, a person and the in-game tutorial.
using System;
using System.Collections.Generic;
using System.Linq;
using GamePopup;
using UnityEngine;

public static class StartLevelScene
{
	public static void Register()
	{
		Scenes.Prefab("Prefabs/KataPlayer", KataPlayer);
		Scenes.Prefab("Prefabs/SideKick", () =>
		{
			SideKick sideKick = Scenes.Root<SideKick>("SideKick");
			Scenes.Own(sideKick, "cachedTransform");
			sideKick.followSpeed = new Vector2(5, 5);
			return sideKick.gameObject;
		});
		Scenes.Prefab("Prefabs/People", () =>
		{
			People person = Scenes.Root<People>("People");
			person.gameObject.layer = (int)GameGlobal.GameLayer.People;
			Scenes.Own(person, "cachedTransform", "cachedCollider");
			person.cachedCollider.radius = 0.5f;
			return person.gameObject;
		});
		Scenes.Prefab("Prefabs/InGameTutorial", Tutorial);
	}

	public static void Build()
	{
		GameObject ui = Scenes.Root("UI Root");
		Camera uiCamera = Scenes.Add<Camera>(ui, "Camera");
		Scenes.On<UICamera>(uiCamera.gameObject);
		InGameUIController hud = Scenes.Add<InGameUIController>(ui, "InGameUIController");
		Scenes.Set(hud, "uiCameraObject", uiCamera.gameObject);
		foreach (string name in new[] { "coinNum", "seedNum" }) Scenes.Part<PulsateNumber>(hud, name);
		foreach (string name in new[] { "hpTimerBar", "kataTimerBar" }) Scenes.Part<TimeLifeBar>(hud, name);
		Scenes.Parts<UISprite>(Scenes.Part<ItemStateBoard>(hud, "itemStateBoard"), "itemIcons", Enum.GetValues(typeof(ConsumablesType)).Length);
		hud.endGameLableKeys = new[] { "GAME_END_1", "GAME_END_2" };
		BasicPopup resurrect = Prefabs.Popup(PopupType.Advance);
		resurrect.transform.SetParent(ui.transform, false);
		hud.popupResurrect = (AdvMessagePopup)resurrect;
		hud.loadingPopup.SetActive(false);

		GameObject cameraObject = Scenes.Root("Main Camera");
		Scenes.On<Camera>(cameraObject);
		FollowPlayerCam follow = Scenes.On<FollowPlayerCam>(cameraObject);
		BackGroundController background = Scenes.Part<BackGroundController>(hud, "bgController");
		background.transform.SetParent(cameraObject.transform, false);
		background.bgLayers = Enumerable.Range(0, 3).Select(i => Scenes.Add<LoopBackground>(background.gameObject, "bgLayer" + i)).ToArray();
		foreach (LoopBackground layer in background.bgLayers)
		{
			Scenes.Own(layer, "cachedTransform");
			Scenes.Parts<tk2dSprite>(layer, "spBackgroundList", 2);
		}

		InGameManager game = Scenes.Root<InGameManager>("Manager");
		game.uiController = hud;
		game.followPlayerCam = follow;
		game.playerPreab = Scenes.Load<Player>("Prefabs/Player");
		game.kataPlayerPreab = Scenes.Load<KataPlayer>("Prefabs/KataPlayer");
		game.sideKickPreab = Scenes.Load<SideKick>("Prefabs/SideKick");
		game.pupsPrefab = Scenes.Load<PowerUps>("Prefabs/Tiles/PowerUps");
		game.stageManager = Scenes.Part<StageManager>(game, "stageManager", "StageManager");
		Track(game.stageManager, "normalTileSpawner", 0);
		Track(game.stageManager, "bonusTileSpawner", 30);
		Track(game.stageManager, "kataTileSpawner", -30);
		game.stageManager.offsetNormal = game.stageManager.offsetBonus = new Vector3(4, 3, -10);
		game.stageManager.offsetKata = new Vector3(6, 6, -10);

		game.peopleManager = Scenes.Part<PeopleManager>(game, "peopleManager", "PeopleManager");
		game.peopleManager.charPrefab = Scenes.Load<People>("Prefabs/People");
		game.peopleManager.groundLevel = -30; // people come out onto the giant's track
		game.pathMoveManager = Scenes.Part<PathMoveManager>(game, "pathMoveManager", "PathMoveManager");
		game.pathMoveManager.pathMoveDatas = new[]
		{
			Path(false, Vector3.zero, Vector3.left * 2), Path(false, Vector3.zero, Vector3.right * 2), Path(false, Vector3.zero, Vector3.down * 2),
			Path(false, Vector3.zero, Vector3.up * 2), Path(true, Vector3.zero, new Vector3(1, 1, 0), new Vector3(0, 2, 0), new Vector3(-1, 1, 0), Vector3.zero),
		};
		game.pupsController = Scenes.Part<InGamePowerupsController>(game, "pupsController", "InGamePowerupsController");
		game.pupsController.raindropPrefab = game.pupsPrefab;
		game.pupsController.raindropBox = Scenes.On<BoxCollider2D>(game.pupsController.raindropBoxTrans.gameObject);
		game.pupsController.raindropBox.size = new Vector2(6, 1);
		// Rain falls from above the view ahead of the player: coins that drop down a path (type 3).
		game.pupsController.raindropBoxTrans.SetParent(cameraObject.transform, false);
		game.pupsController.raindropBoxTrans.localPosition = new Vector3(-1, 6, 10);
		game.pupsController.raindropData = new TileData(0, 0, 0, new tk2dRuntime.TileMap.TileInfo { intVal = 30201, stringVal = "COIN_1" });
		game.missionRecorder = Scenes.Part<MissionRecorder>(game, "missionRecorder", "MissionRecorder");

		Scenes.Wake(ui, cameraObject, game.gameObject, Prefabs.Audio(typeof(AudioManager.InGameSFXIdx)));
	}

	// A track: its spawner (named for its own pool) and the root that its tiles go under.
	static void Track(StageManager stage, string field, float y)
	{
		TileSpawnController spawner = Scenes.Part<TileSpawnController>(stage, field);
		spawner.tileRoot.localPosition = new Vector3(0, y, 0);
	}

	static PathMoveData Path(bool curve, params Vector3[] points)
	{
		return new PathMoveData { isCurve = curve, movePath = points, easingType = EasingType.Linear };
	}

	// The giant: its body (layer Player, which buildings take), its hands that catch people (Hook) ahead of
	// it down to the ground, the hand that shakes buildings (Shake) and the feet that crush people (Foot);
	// two skeleton layers, which play in step.
	static GameObject KataPlayer()
	{
		KataPlayer kata = Scenes.Root<KataPlayer>("KataPlayer");
		kata.gameObject.layer = (int)GameGlobal.GameLayer.Player;
		Scenes.Own(kata, "cachedTransform");
		kata.skeletonAnimationR.skeletonDataAsset = Giant(1);
		kata.skeletonAnimationL.skeletonDataAsset = Giant(2);
		kata.maxSpeed = 8;
		kata.accTime = 1;
		kata.speedDownWhenHook = 0.5f;
		Box(kata.gameObject, (int)GameGlobal.GameLayer.Player, 3, 6, 0, 3);
		kata.rightHandCollider = Box(kata.rightHandTrans.gameObject, (int)GameGlobal.GameLayer.Hook, 4, 2, 4, 1);
		kata.leftHandCollider = Box(kata.leftHandTrans.gameObject, (int)GameGlobal.GameLayer.Hook, 4, 4, 4, 2);
		kata.shakeHandCollider = Box(new GameObject("shakeHand"), (int)GameGlobal.GameLayer.Shake, 2, 4, 3, 4);
		kata.shakeHandCollider.transform.SetParent(kata.transform, false);
		kata.shakeHandCollider.enabled = false;
		Box(new GameObject("foot"), (int)GameGlobal.GameLayer.Foot, 3, 1, 0, 0.5f).transform.SetParent(kata.transform, false);
		return kata.gameObject;
	}

	// A layer of the giant's skeleton: both have the same animations, lengths and keyed events (the layer's own
	// named for it): it roars, stamps as it walks, opens and closes a hand as it eats, hits the building as
	// it shakes; the second layer also drops coins.
	static Spine.Unity.SkeletonDataAsset Giant(int layer)
	{
		string own = "_Layer" + layer;
		var animations = new List<Spine.Animation>
		{
			Scenes.Animation("Grow", 1), Scenes.Animation("Roar", 1, (0.2f, "Roar")), Scenes.Animation("Idle" + own, 1.2f),
			Scenes.Animation("Walk" + own, 0.8f, (0.2f, "Foot_Thump"), (0.6f, "Foot_Thump")),
			Scenes.Animation("R_Eat" + own, 1, (0.3f, "R_Eat_Start"), (0.7f, "R_Eat_End")),
			Scenes.Animation("L_Eat" + own, 1, (0.3f, "L_Eat_Start"), (0.7f, "L_Eat_End")),
			Scenes.Animation("Shake" + own, 1, (0.5f, "Building_Shake")), Scenes.Animation("Shrink" + own, 1),
		};
		if (layer == 2) animations.Add(Scenes.Animation("Poo_gold" + own, 0.5f));
		return Scenes.Skeleton(animations.ToArray());
	}

	static BoxCollider2D Box(GameObject g, int layer, float width, float height, float x, float y)
	{
		g.layer = layer;
		return Scenes.Box(g.AddComponent<BoxCollider2D>(), width, height, x, y);
	}

	// The in-game tutorial: a step for each tutorial state, at a run distance, with its message; the life
	// and giant bars shown for their steps; a tap goes on.
	static GameObject Tutorial()
	{
		InGameTutorialManager tutorial = Scenes.Root<InGameTutorialManager>("InGameTutorial");
		float[] distances = { 5, 12, 20, 28, 36, 2, 10, 18 };
		tutorial.normalTutorialSteps = Enumerable.Range(0, distances.Length).Select(i =>
		{
			var state = (GameSave.InGameTutState)((int)GameSave.InGameTutState.HP_BAR + i);
			GameObject target = new GameObject("tut_" + state);
			target.transform.SetParent(tutorial.transform, false);
			if (state == GameSave.InGameTutState.HP_BAR || state == GameSave.InGameTutState.KATA_BAR || state == GameSave.InGameTutState.KATA_MODE) Scenes.On<TimeLifeBar>(target);
			target.SetActive(false);
			return new InGameTutorialManager.TutorialStep { targetDistance = distances[i], targetObject = target, state = state, msgKey = "TUT_" + state };
		}).ToArray();
		tutorial.eventTrigger.transform.SetParent(tutorial.bgDim.transform, false); // the dim takes the tap that goes on
		tutorial.bgDim.SetActive(false);
		return tutorial.gameObject;
	}
}
