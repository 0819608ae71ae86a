using System;
using System.Linq;
using GamePopup;
using UnityEngine;
using Xunit;

// The run's jobs (R1-R11) as the start drives them: a first run through the menu tutorial, Play, Loading
// and StartLevel, then the in-game buttons; then the rules that the jobs rest on.
public class RunTests
{
	Commands game;

	static InGameManager Game { get { return InGameManager.Instance; } }
	static Player Runner { get { return Game.currentPlayer; } }
	static float X { get { return Runner.cachedTransform.position.x; } }
	static GameSave Save { get { return GameSave.GetInstance(); } }

	// Into the run from Menu, past the menu tutorial, as a player who has played before (or on the first
	// run, with the in-game tutorial); inMenu is done in Menu before Play.
	void Start(bool firstRun = false, Action inMenu = null)
	{
		game = StartTests.Tutored();
		if (!firstRun) Save.InGameTutorialProcess = GameSave.InGameTutState.END;
		inMenu?.Invoke();
		Run("click btn_play");
		Until(() => Engine.SceneName == "StartLevel", pilot: false);
	}

	void Run(params string[] lines) { foreach (string line in lines) game.Run(line); }

	void Tap(string name) { Run("press " + name, "release " + name); }

	// Runs frames until done (at most two minutes of play); the pilot plays meanwhile.
	void Until(Func<bool> done, bool pilot = true)
	{
		for (int i = 0; i < 3600 && !done(); i++)
		{
			Engine.Step();
			if (pilot && Engine.SceneName == "StartLevel") Pilot();
		}
		Assert.True(done());
	}

	void RunTo(float x, bool pilot = false) { Until(() => X >= x, pilot); }

	int jumpsLeft;
	bool sliding;

	// Plays as a player would, with the buttons: jumps ahead of pits and obstacles (twice over a tall one or
	// a wide pit) and slides under a bar; as the giant, shakes the building in the way, else grabs.
	void Pilot()
	{
		if (Game.gameMode == GameGlobal.GameMode.Kata && Engine.FrameCount % 10 == 0)
			Tap(Game.kataPlayer.GetState(KataPlayer.KataPlayerState.BLOCKED) ? "btnScreenEventListener" : "btnRightEventListener");
		if (Game.gameMode != GameGlobal.GameMode.Normal) return;
		Transform root = Game.stageManager.normalTileSpawner.tileRoot;
		Tile[] tiles = Enumerable.Range(0, root.childCount).Select(i => root.GetChild(i).GetComponent<Tile>()).Where(t => t != null && t.gameObject.activeSelf && (t is RegionBlock || t is Obstacle)).ToArray();
		bool slide = false;
		foreach (Tile t in tiles)
		{
			Vector3 at = t.cachedTransform.position;
			bool tall = t is StaticObstacle s && s.height > 2, wide = t is RegionBlock && tiles.Any(o => o is RegionBlock && o.cachedTransform.position.x == at.x + 3);
			if (at.y > 0.5f) slide |= at.x - X > -1.2f && at.x - X < 1;
			else if (Runner.cachedTransform.position.y == 0 && at.x - X > (tall ? 2.4f : 1.6f) && at.x - X <= (tall ? 2.7f : 1.9f))
			{
				Tap("btnLeftEventListener");
				jumpsLeft = tall || wide ? 1 : 0;
			}
		}
		if (jumpsLeft > 0 && Runner.CurrentState == GameGlobal.PlayerState.JUMP && Runner.cachedTransform.position.y > 1.5f)
		{
			Tap("btnLeftEventListener");
			jumpsLeft--;
		}
		if (slide != sliding) Run((slide ? "press" : "release") + " btnRightEventListener");
		sliding = slide;
	}

	// The result popup on top in Menu.
	static ResultPopup Result()
	{
		PopupController popups = GamePrepareManager.Instance.PopupController;
		return popups.GetPopupByID(popups.popupInScene.Last()) as ResultPopup;
	}

	static T Tile<T>(float x) where T : Tile
	{
		return Engine.Objects.Select(g => g.GetComponent<T>()).First(t => t != null && t.gameObject.activeInHierarchy && Math.Abs(t.cachedTransform.position.x - x) < 0.5f);
	}

	// R1: the run starts in Town; the player runs, jumps over the obstacle and the pit and slides under the
	// bar from the buttons without a hit while life drains; the HUD counts coins and score, the progress bar
	// the level, and the next stage (Park) shows its label.
	[Fact]
	public void R01_PlayerRunsJumpsAndSlidesWhileLifeDrainsAndTheHudCounts()
	{
		Start();
		float max = Game.CurrentGameStates.maxTimeLife;
		Assert.Equal("Town", Commands.Text("lb_gameStage"));

		RunTo(12.3f);
		Assert.InRange(Game.currentTimeLife, max - 2, max - 1);
		Tap("btnLeftEventListener");
		Run("wait 0.1");
		Assert.Equal(GameGlobal.PlayerState.JUMP, Runner.CurrentState);
		RunTo(22.2f);
		Tap("btnLeftEventListener");
		RunTo(28.8f);
		Run("press btnRightEventListener", "wait 0.1");
		Assert.Equal(GameGlobal.PlayerState.SLIDE, Runner.CurrentState);
		RunTo(31.6f);
		Run("release btnRightEventListener", "wait 0.1");
		Assert.Equal(GameGlobal.PlayerState.RUN, Runner.CurrentState);
		Assert.True(Game.currentTimeLife > max - 5);
		Assert.Equal(Game.currentCoin.ToString(), Commands.Text("coinNum"));
		Assert.True(Game.currentCoin >= 10);
		Assert.Equal(Game.currentScore.ToString("N0"), Commands.Text("seedNum"));
		Assert.InRange(Game.uiController.progressBar.value, 0.5f, 1);

		Until(() => Commands.Text("lb_gameStage") == "Park");
		Assert.Equal(1, Game.stageManager.currentLevel);
	}

	// R1's background (C1 LoopBackground): each layer of the level's background lays its two copies side by
	// side by its sprite's width, scrolls left and wraps back by that width, so that the copies stay seamless.
	[Fact]
	public void R01_BackgroundLayersScrollAndWrapByTheirWidth()
	{
		Start();
		LoopBackground layer = Game.uiController.bgController.bgLayers[2];
		tk2dSprite[] copies = layer.gameObject.GetComponentsInChildren<tk2dSprite>();
		float width = copies[0].CurrentSprite.GetUntrimmedBounds().size.x, x = 0, before = 0;
		Assert.True(width > 0);
		Assert.Equal(new[] { 0, width }, copies.Select(c => c.transform.localPosition.x));
		for (int i = 0; i < 900 && x <= before; i++)
		{
			before = x;
			Engine.Step();
			Pilot();
			x = layer.cachedTransform.localPosition.x;
			Assert.True(x > -width);
		}
		Assert.InRange(x - before, width - 1, width);
	}

	// R2: the overlaps pick up coins, the heart (life back), the rain (coins falling), the seeds (giant
	// energy and score), the magnet (reaching as far as its upgrade), the random power-up (its score) and
	// the dash.
	[Fact]
	public void R02_PickupsByOverlap()
	{
		Start(inMenu: () => Run("click btn_powerUp", "wait 1", "click btn_upgrades4", "wait 1", "click btn_buy", "wait 1"));
		RunTo(12, pilot: true);
		Assert.Equal(5, Game.currentCoin);
		float life = Game.currentTimeLife;
		RunTo(19, pilot: true);
		Assert.True(Game.currentTimeLife > life);

		RunTo(35, pilot: true);
		int coins = Game.currentCoin;
		float score = Game.currentScore;
		RunTo(43, pilot: true);
		Assert.True(Game.currentCoin > coins);
		Assert.True(Game.currentKataEN >= 4);
		Assert.True(Game.currentScore >= score + 40);
		RunTo(45, pilot: true);
		Assert.True(Runner.MagnetActived);
		Assert.False(Runner.Dashing);
		Assert.Equal(2.1f, Runner.magnetCollider.transform.localScale.x, 3);

		RunTo(55, pilot: true);
		score = Game.currentScore;
		RunTo(63, pilot: true);
		Assert.Equal(score + 50, Game.currentScore);
		RunTo(70, pilot: true);
		Assert.True(Runner.Dashing);
	}

	// R2's rain: the rain power-up drops its 20 coins over its 2 s, and they fall down their path from above the
	// view (the scene's path preview is off).
	[Fact]
	public void R02_RainDropsItsCoinsForItsTimeDownThePath()
	{
		Start();
		Transform pool = Game.pupsController.transform;
		var active = new System.Collections.Generic.HashSet<Transform>();
		int spawned = 0;
		float start = 0, last = 0;
		Until(() =>
		{
			foreach (Transform drop in Enumerable.Range(0, pool.childCount).Select(pool.GetChild))
				if (!drop.gameObject.activeSelf) active.Remove(drop);
				else if (active.Add(drop)) { spawned++; last = Time.time; }
			if (spawned > 0 && start == 0) start = Time.time;
			return start > 0 && Time.time > start + 4;
		});
		Assert.Equal(20, spawned);
		Assert.InRange(last - start, 1.5f, 2);
		Assert.All(active, drop => Assert.True(drop.position.y < Game.pupsController.raindropBoxTrans.position.y - 1));
	}

	// R3: running into the obstacle shows the hit and costs the obstacle damage of the game's settings,
	// once; dashing, the runner crashes through the dropping obstacle, which flies off and costs nothing.
	[Fact]
	public void R03_ObstacleHitsOrIsCrashedThrough()
	{
		Start();
		RunTo(13.3f);
		float life = Game.currentTimeLife;
		Until(() => Runner.CurrentState == GameGlobal.PlayerState.HIT, pilot: false);
		Assert.InRange(life - Game.currentTimeLife, Game.CurrentGameStates.obsDamage, Game.CurrentGameStates.obsDamage + 0.1f);
		life = Game.currentTimeLife;
		Run("wait 0.2");
		Assert.InRange(life - Game.currentTimeLife, 0.15f, 0.25f);

		RunTo(70, pilot: true);
		Assert.True(Runner.Dashing);
		DynamicObstacle obstacle = Tile<DynamicObstacle>(72);
		life = Game.currentTimeLife;
		RunTo(74, pilot: true);
		Assert.True(obstacle.isCrashed);
		Assert.True(obstacle.cachedTransform.position.x > 74);
		Assert.True(Game.currentTimeLife > life - 1);
	}

	// R4: the tunnel takes the runner under the ground past its coins and out again; the sky tunnel leads to
	// the bonus track above, whose end leads back down onto the normal track.
	[Fact]
	public void R04_TunnelsAndTheSkyBonus()
	{
		Start();
		Until(() => Runner.CurrentState == GameGlobal.PlayerState.TUNNELING);
		int coins = Game.currentCoin;
		Until(() => Runner.CurrentState != GameGlobal.PlayerState.TUNNELING);
		Assert.True(Game.currentCoin >= coins + 8);
		Assert.InRange(X, 59, 61);

		Until(() => Game.gameMode == GameGlobal.GameMode.Bonus && !Game.inModeTransition);
		Vector3 entered = Game.enterBonusPos;
		Assert.True(Runner.cachedTransform.position.y > 25);
		coins = Game.currentCoin;
		Until(() => Game.gameMode == GameGlobal.GameMode.Normal && !Game.inModeTransition);
		Assert.True(Game.currentCoin > coins + 10);
		Assert.Equal(entered.x, X, 1);
		Until(() => Runner.CurrentState == GameGlobal.PlayerState.RUN);
		Assert.Equal(0, Runner.cachedTransform.position.y, 1);
	}

	// R5: falling into a pit ends the run at once (no revive), and Menu shows the result.
	[Fact]
	public void R05_PitEndsTheRun()
	{
		Start();
		Until(() => Runner.CurrentState == GameGlobal.PlayerState.EXPIRE, pilot: false);
		Assert.InRange(X, 24, 27);
		Assert.True(Game.currentTimeLife > 0);
		int coins = Game.currentCoin;
		Run("wait 0.1");
		Assert.Equal("Menu", Engine.SceneName);
		Run("wait 2");
		Assert.NotNull(Result());
		Assert.Equal(coins.ToString(), Commands.Text("lb_coin"));
	}

	// R6: the seeds and giant power-ups fill the bar and the runner turns giant; the giant is stopped by a
	// building, shakes it until it falls, which lets its people out, and eats some (score, coins, new people
	// for the collection); when the energy is gone the runner goes on.
	[Fact]
	public void R06_GiantShakesBuildingsAndEatsPeople()
	{
		Start();
		Until(() => Game.gameMode == GameGlobal.GameMode.Kata && !Game.inModeTransition);
		KataPlayer giant = Game.kataPlayer;
		Assert.Equal(giant.cachedTransform, Game.followPlayerCam.target);
		Assert.Equal(Localization.Get("STAGE_TEXT8"), Commands.Text("lb_gameStage"));
		float score = Game.currentScore;
		int coins = Game.currentCoin;

		Until(() => giant.GetState(KataPlayer.KataPlayerState.BLOCKED));
		Assert.InRange(giant.cachedTransform.position.x, 14, 16);
		Until(() => giant.cachedTransform.position.x > 23);
		Assert.True(Game.peopleManager.buildingCount > 0);
		Until(() => Game.gameMode == GameGlobal.GameMode.Normal && !Game.inModeTransition);
		Assert.NotEmpty(Game.peopleManager.unlockPeople);
		Assert.True(Game.currentScore > score);
		Assert.True(Game.currentCoin > coins);
		Assert.Equal(Runner.cachedTransform, Game.followPlayerCam.target);
	}

	// R7: the sidekick turns a seed into its own power-up, and the hamster's dash skill dashes by itself.
	[Fact]
	public void R07_SidekickAndHamsterSkillsAct()
	{
		Start(inMenu: () => Save.SelectedHamster = "hs03");
		Assert.Equal(HamsterSkillType.DASH, Runner.hamsterSkill.type);
		Assert.NotNull(Game.sideKick);
		bool dashed = false, turned = false;
		Until(() =>
		{
			dashed |= Runner.Dashing;
			turned |= Engine.Objects.Any(g => g.GetComponent<PowerUps>() is PowerUps p && p.igpID == Game.sideKick.sideKickData.pupData.info.intVal);
			return X > 45;
		});
		Assert.True(dashed);
		Assert.True(turned);
	}

	// R8: when the life runs out the runner stops and, with a revive item bought, the game offers it; taking
	// it marks the item used and the runner goes on with full life.
	[Fact]
	public void R08_TimeOverRevivesWithAnItem()
	{
		Start(inMenu: () =>
		{
			GameSave.AddCurrency(GameCurrency.GEM, 5);
			Run("click btn_powerUp", "wait 1", "click btn_consumables0", "wait 1", "click btn_buy", "wait 1");
		});
		Assert.Equal(1, Save.GetConsumableQty(ConsumablesType.RESURRECT));
		RunTo(3);
		Game.ReduceTimeLife(Game.currentTimeLife);
		Until(() => Game.uiController.popupResurrect.gameObject.activeSelf);
		Assert.Equal(GameGlobal.PlayerState.EXPIRE, Runner.CurrentState);
		Assert.Equal(0, Game.currentTimeLife);
		Assert.Equal(Localization.Get("AD_REVIVE_MSG"), Commands.Text("lb_msg"));
		float x = X;
		Run("wait 1");
		Assert.Equal(x, X);

		Run("click UIButtonStruct(Clone)");
		Assert.Equal(GameGlobal.PlayerState.REVIVE, Runner.CurrentState);
		Assert.Equal(Game.CurrentGameStates.maxTimeLife, Game.currentTimeLife);
		Assert.Equal(1, Save.GetConsumableUsedData() >> (int)ConsumablesType.RESURRECT & 1);
		Assert.False(Game.uiController.popupResurrect.gameObject.activeSelf);
		Until(() => X > x + 5);
		Assert.Equal("StartLevel", Engine.SceneName);
	}

	// R9: pause stops the run and Play resumes it after a count of three, as does Escape twice; Exit ends
	// the run and goes back to Menu with its result (stage reached; score, coins and its distance as exp
	// shown), which pays its coins and keeps the best score.
	[Fact]
	public void R09_PauseResumeAndExitBackToMenuWithTheResult()
	{
		Start();
		int saved = Save.Coins;
		RunTo(20, pilot: true);
		Run("click btnPauseEventListener");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(Localization.Get("GAME_PAUSED"), Commands.Text("lb_msg"));
		float x = X;
		Run("wait 1");
		Assert.Equal(x, X);

		Run("click UIButtonStruct(Clone)", "wait 0.5");
		Assert.Equal("3", Commands.Text("lb_countDown"));
		Assert.Equal(x, X);
		Until(() => X > x + 1);
		Run("key escape");
		x = X;
		Run("wait 1");
		Assert.Equal(x, X);
		Run("key escape");
		Until(() => X > 61);

		int coins = Game.currentCoin, score = (int)Game.currentScore, distance = (int)X;
		Run("click btnPauseEventListener", "click UIButtonStruct(Clone) 2", "wait 1");
		Assert.Equal("Menu", Engine.SceneName);
		Assert.Equal(1, GameStateManager.Instance.ResultStates.stateReach);
		Run("wait 2");
		Assert.Equal(coins.ToString(), Commands.Text("lb_coin"));
		Assert.Equal(score.ToString(), Result().lb_score.numText.text);
		Assert.Equal(distance.ToString(), Result().lb_exp.numText.text);
		Run("click btn_close", "wait 2");
		Assert.Equal(saved + coins, Save.Coins);
		Assert.Equal(score, Save.HighestGameScoreAllTime);
	}

	// R9 with M1's pending result: a run that the player quits midway keeps its result, which the next start
	// shows and pays once.
	[Fact]
	public void R09_RunQuitMidwayShowsItsResultAtTheNextStart()
	{
		Start();
		RunTo(20, pilot: true);
		int coins = Game.currentCoin, score = (int)Game.currentScore, saved = Save.Coins;
		Assert.True(coins > 0 && score > 0);
		Run("quit");
		string folder = Application.persistentDataPath;
		game = StartTests.Boot(folder: folder);
		Run("wait 10");
		Assert.Equal(score.ToString(), Result().lb_score.numText.text);
		Assert.Equal(coins.ToString(), Commands.Text("lb_coin"));
		Run("click btn_close", "wait 2");
		Assert.Equal(saved + coins, Save.Coins);

		game = StartTests.Boot(folder: folder);
		Run("wait 10");
		Assert.DoesNotContain(Engine.Objects, g => g.GetComponent<ResultPopup>() != null);
		Assert.Equal(saved + coins, Save.Coins);
	}

	// R10 (with R7's dash start): the bought dash start dashes the runner through the obstacles with no
	// life lost; each one counts toward the mission "smash 3 obstacles", shown on the HUD, which completes
	// and is saved.
	[Fact]
	public void R10_DashStartSmashesObstaclesAndTheMissionCompletes()
	{
		Start(inMenu: () => Run("click btn_powerUp", "wait 1", "click btn_consumables3", "wait 1", "click btn_buy", "wait 1"));
		Assert.Equal(MissionType.DestroyObs, Game.missionRecorder.currentMission.type);
		Assert.Equal(3, Game.missionRecorder.currentMission.value);
		Assert.Equal("0/3", Commands.Text("lb_missionVal"));
		Tap("btnDashEventListener");
		Assert.True(Runner.ultraDashing);
		Assert.Null(GameObject.Find("btnDashEventListener"));
		float life = Game.currentTimeLife;

		RunTo(16);
		Assert.Equal("1/3", Commands.Text("lb_missionVal"));
		RunTo(32);
		Assert.Equal("2/3", Commands.Text("lb_missionVal"));
		Assert.False(Save.MissionComplete);
		RunTo(40);
		Assert.Equal(Localization.Get("COMPLETE"), Commands.Text("lb_missionVal"));
		Assert.True(Save.MissionComplete);
		Assert.True(Game.currentTimeLife >= life);
	}

	// R11: a first run plays the in-game tutorial: at each step the run pauses with its message until a tap,
	// and the step is saved; the giant's steps follow in giant mode, and the tutorial ends.
	[Fact]
	public void R11_FirstRunPlaysTheInGameTutorial()
	{
		Start(firstRun: true);
		var steps = new System.Collections.Generic.List<string>();
		var saved = new System.Collections.Generic.List<GameSave.InGameTutState>();
		Until(() =>
		{
			if (Time.timeScale == 0 && Commands.Text("msgLable") is string message)
			{
				steps.Add(message);
				Tap("eventTrigger");
				saved.Add(Save.InGameTutorialProcess);
				Assert.Equal(1, Time.timeScale);
			}
			return Save.InGameTutorialProcess == GameSave.InGameTutState.END;
		});
		Assert.Equal(new[] { "HP_BAR", "JUMP", "DJUMP", "SLIDE", "KATA_BAR", "KATA_MODE", "KATA_BUILDING", "KATA_ACTING" }.Select(k => Localization.Get("TUT_" + k)), steps);
		Assert.Equal(new[] { "HP_BAR", "JUMP", "DJUMP", "SLIDE", "KATA_MODE", "KATA_MODE", "KATA_BUILDING", "END" }, saved.Select(s => s.ToString()));
		Assert.Null(GameObject.Find("eventTrigger"));
	}

	// Life drains from the extra life (a bought consumable's, with the time skill's of a hamster that has
	// it) first; with none left the time is over: the runner stops and the game offers the revive ad, which
	// revives it with full life that does not drain while it revives.
	[Fact]
	public void LifeDrainsFromTheExtraLifeFirstAndTimeOverWaitsForTheReviveAd()
	{
		Start(inMenu: () =>
		{
			Save.SelectedHamster = "hs04";
			Run("click btn_powerUp", "wait 1", "click btn_consumables1", "wait 1", "click btn_buy", "wait 1");
		});
		GameStates states = Game.CurrentGameStates;
		float extra = Game.exTimeLife;
		Assert.InRange(extra, 10 + 1 - 0.1f, 10 + 1);
		Run("wait 1");
		Assert.Equal(states.maxTimeLife, Game.currentTimeLife);
		Assert.InRange(Game.exTimeLife, extra - states.lifeConsumeSpeed - 0.1f, extra - states.lifeConsumeSpeed + 0.1f);

		Game.ReduceTimeLife(Game.exTimeLife + 2);
		Assert.Equal(states.maxTimeLife - 2, Game.currentTimeLife, 3);
		Game.ReduceTimeLife(Game.currentTimeLife);
		Run("wait 1");
		Assert.Equal(GameGlobal.PlayerState.EXPIRE, Runner.CurrentState);
		Assert.Equal(0, Game.currentTimeLife);
		Assert.Equal(Localization.Get("AD_REVIVE_MSG"), Commands.Text("lb_msg"));

		Run("click UIButtonStruct(Clone)", "wait 0.2");
		Assert.Equal(GameGlobal.PlayerState.REVIVE, Runner.CurrentState);
		Assert.False(Game.uiController.loadingPopup.activeSelf);
		Run("wait 1");
		Assert.Equal(states.maxTimeLife, Game.currentTimeLife);
	}

	// A revive costs the revive's gems, and only one revive is offered a run: the next time over ends the
	// run and goes back to Menu.
	[Fact]
	public void ReviveCostsItsGemsOnceARun()
	{
		Start(inMenu: () => GameSave.AddCurrency(GameCurrency.GEM, 150));
		RunTo(3);
		Game.ReduceTimeLife(Game.currentTimeLife);
		Run("wait 0.5");
		Assert.Equal(Localization.Get("GEM_OR_AD_REVIVE_MSG"), Commands.Text("lb_msg"));
		Run("click UIButtonStruct(Clone)");
		Assert.Equal(50, Save.Gems);
		Assert.Equal(GameGlobal.PlayerState.REVIVE, Runner.CurrentState);
		Assert.Equal(Game.CurrentGameStates.maxTimeLife, Game.currentTimeLife);

		Until(() => Runner.CurrentState == GameGlobal.PlayerState.RUN);
		Game.ReduceTimeLife(Game.currentTimeLife);
		Run("wait 0.5");
		Assert.False(Game.uiController.popupResurrect.gameObject.activeSelf);
		Assert.Equal(GameGlobal.PlayerState.EXPIRE, Runner.CurrentState);
		Run("wait 3");
		Assert.Equal("Menu", Engine.SceneName);
		Assert.Equal(50, Save.Gems);
	}

	// A second jump in the air is taken while jumps remain (two for this hamster), a third is not; landing
	// gives them back.
	[Fact]
	public void ASecondJumpOnlyWhileJumpsRemain()
	{
		Start();
		Assert.Equal(2, Game.CurrentGameStates.hamsterData.maxJump);
		RunTo(2);
		Tap("btnLeftEventListener");
		Until(() => Runner.CurrentState == GameGlobal.PlayerState.FALLING, pilot: false);
		Tap("btnLeftEventListener");
		Run("wait 0.1");
		Assert.Equal(GameGlobal.PlayerState.JUMP, Runner.CurrentState);
		Until(() => Runner.CurrentState == GameGlobal.PlayerState.FALLING, pilot: false);
		float y = Runner.cachedTransform.position.y;
		Tap("btnLeftEventListener");
		Run("wait 0.1");
		Assert.Equal(GameGlobal.PlayerState.FALLING, Runner.CurrentState);
		Assert.True(Runner.cachedTransform.position.y < y);

		Until(() => Runner.CurrentState == GameGlobal.PlayerState.RUN, pilot: false);
		Tap("btnLeftEventListener");
		Run("wait 0.1");
		Assert.Equal(GameGlobal.PlayerState.JUMP, Runner.CurrentState);
	}
}
