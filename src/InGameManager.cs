/*
 * Runs one play session of the runner game. Start preloads ads and calls StartInGame, which spawns
 * and wires the hamster, the Kata player and an optional sidekick, then sets up the stage, camera
 * and UI timers. Each frame Update drains time life in Normal mode or Kata energy in Kata mode.
 * Collision and pickup events from other objects call the public methods, which change time,
 * coins, score and Kata energy and pass counters to the mission recorder. Switches to the sky
 * bonus or to Kata mode run through nested fade callbacks while inModeTransition is set, and
 * running out of time leads to the revive popups or to EndGame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Google2u;

public class InGameManager : MonoBehaviour {
	private int reviveCouponCost = 1;
	private static InGameManager _inst;
	/// <summary>
	/// Main time bar value. ReduceTimeLife spends it only after exTimeLife is used up, and
	/// AddCurrentTimeLife caps it at gameStates.maxTimeLife.
	/// </summary>
	public float currentTimeLife = 10.0f;
	public bool inLevelEditor = false;

	public MissionRecorder missionRecorder;
	public StageManager stageManager;
	public PeopleManager peopleManager;
	public PathMoveManager pathMoveManager;
	public InGamePowerupsController pupsController;
	public InGameUIController uiController;

	public Player playerPreab;
	public KataPlayer kataPlayerPreab;
	public SideKick sideKickPreab;

	public FollowPlayerCam followPlayerCam;
	private GameStates gameStates;

	public PowerUps pupsPrefab;

	// State flags
	public GameStates CurrentGameStates { get { return gameStates; } set { gameStates = value; } }
	public GameGlobal.GameMode gameMode = GameGlobal.GameMode.Normal;
	// Reference Objects
	public Player currentPlayer;
	public KataPlayer kataPlayer;
	public SideKick sideKick;
	/// <summary>
	/// Extra time from the states' additionalTimeLife. It is drained before currentTimeLife and is
	/// never refilled by pickups or revive.
	/// </summary>
	public float exTimeLife = 0;
	/// <summary>
	/// Kata energy. Pickups raise it toward gameStates.maxKataEN, which starts Kata mode, and
	/// Update drains it while in Kata mode until it drops below zero.
	/// </summary>
	public float currentKataEN = 0;
	public float exKataEN = 0;
	public int currentCoin = 0;
	public float currentScore = 0;
	/// <summary>
	/// Position saved before leaving the normal run, for both the sky bonus and Kata mode, and used
	/// to place the hamster back on return.
	/// </summary>
	public Vector3 enterBonusPos;
	/// <summary>
	/// Set for the whole of a fade-based mode switch. While true, Update drains nothing, region
	/// triggers are ignored, and dash, magnet and random pickups are refused.
	/// </summary>
	public bool inModeTransition = false;

	/// <summary>
	/// Allows one revive per session. Once set, the next time over goes straight to EndGame.
	/// </summary>
	private bool isRevived = false;

	private Vector3[] skyBonusPath;

	/// <summary>
	/// Falls back to finding the GameObject named "Manager" when OnEnable has not yet stored an
	/// instance, for example when another object calls this first.
	/// </summary>
	public static InGameManager Instance { get {
			if (_inst == null) {
				FindInGameManager();
			}

			return _inst;
		} }

	public bool PlayerMagneticActive { get { return currentPlayer.MagnetActived; } }

	private void OnEnable() {
		// The most recently enabled manager becomes the shared instance.
		_inst = this;
	}

	private void Awake() {
	}

	public bool disableKataMode = false;

	private Building lastCollidedBuilding;

	// Achievement record
	private float numOfRunDistance = 0;
	private int numOfDestroyObs = 0;
	private int numOfJumpTime = 0;
	private int numOfReachKata = 0;
	private int numOfDestroyBuilding = 0;
	private int numOfEatPeople = 0;
	private int numOfCollectSeeds = 0;
	private int numOfPassPit = 0;
	private int lastStageReach = 0;

	// Use this for initialization
	private void Start() {
		// preload video ads at the beginning of inGame
		Singleton<AdManager>.Instance.PreloadEvent("revive");
		// Both rewarded placements are loaded early so they are likely ready when the revive or
		// result popups ask for them.
		Singleton<AdManager>.Instance.PreloadEvent("double_rewards");

		StartInGame();
	}



	private bool isDashStartUsed = false;
	private bool isTimeOver = false;
	// Update is called once per frame
	void Update() {
		// Escape (the Android back button) toggles the pause UI in any mode.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (uiController.GamePaused()) {
				uiController.ResumeGame();
			} else {
				uiController.PauseInGame();
			}
		}

		// The drain is skipped during transitions so time and energy do not run out while fades
		// and animations play.
		if (!inModeTransition) {
			switch (gameMode) {
				// Any action after normal mode switch should be handle here
				case GameGlobal.GameMode.Normal:
					// Reduce time
					ReduceTimeLife(Time.deltaTime * gameStates.lifeConsumeSpeed);
					// Warns when under five seconds of play remain. For example, 6 main plus 2
					// extra at speed 2 gives 4 seconds, so the warning shows.
					uiController.ShowTimeWarning(((currentTimeLife + exTimeLife) / gameStates.lifeConsumeSpeed) < 5.0f);

					break;

				case GameGlobal.GameMode.Kata:
					// Handle Kata consumption
					currentKataEN -= (Time.deltaTime * gameStates.kataENConsumeSpeed);

					// Crossing below zero calls EndKataMode once. That sets inModeTransition,
					// which stops this branch from running again while the recovery plays.
					if (currentKataEN < 0) {
						EndKataMode();
					} else {
						uiController.UpdateKataTimerBar(currentKataEN / gameStates.maxKataEN);
					}

					break;

				case GameGlobal.GameMode.Bonus:
					break;
			}
		}
	}

	// Class helper
	private static void FindInGameManager() {
		Debug.Log("FindInGameManager");
		_inst = GameObject.Find("Manager").GetComponent<InGameManager>();
	}

	private void InitLevelManager() {
	}

	public void PauseInGame(bool state) {
		if (state) {
			// A time scale of 0 freezes Time.deltaTime, so Update drains nothing while paused.
			Time.timeScale = 0;
		} else {
			Time.timeScale = 1;
		}

	}

	private void StartInGame() {
		// Counted at the start of each session, before any setup that could fail.
		GameSave.GetInstance().PlayCount++;

		// Make sure PUP controller is loaded
		pupsController.InitController();

		gameStates = GameStateManager.Instance.CurrentStates;
		gameMode = GameGlobal.GameMode.Normal;
		float playerYNormalMap = stageManager.bonusTileSpawner.tileRoot.position.y;


		skyBonusPath = new Vector3[] {
			new Vector3 (-4, playerYNormalMap-2, (float)GameGlobal.PLAYER_Z_ORDER),
			new Vector3 (-4, playerYNormalMap-2, (float)GameGlobal.PLAYER_Z_ORDER),
			new Vector3 (1, playerYNormalMap+6, (float)GameGlobal.PLAYER_Z_ORDER),
			new Vector3 (1, playerYNormalMap+6, (float)GameGlobal.PLAYER_Z_ORDER),
			new Vector3 (1, playerYNormalMap+6, (float)GameGlobal.PLAYER_Z_ORDER),
			new Vector3 (1, playerYNormalMap+6, (float)GameGlobal.PLAYER_Z_ORDER),
			new Vector3 (4, playerYNormalMap+2, (float)GameGlobal.PLAYER_Z_ORDER),
			new Vector3 (4, playerYNormalMap+2, (float)GameGlobal.PLAYER_Z_ORDER)
		};

		// A player already placed in the scene is reused; otherwise one is spawned at the stage's
		// Normal-mode start position.
		if (currentPlayer == null) {
			currentPlayer = (Player)Instantiate(playerPreab, stageManager.GetPlayerStartPos(GameGlobal.GameMode.Normal), Quaternion.identity);
		}

		currentPlayer.Init(gameStates.hamsterData);

		currentPlayer.enabled = true;
		currentPlayer.OnPlayerMove += HandleOnPlayerMove;
		currentPlayer.OnSpeedChange += HandleOnHamsterSpeedChange;
		currentPlayer.OnTimeOver += HandleOnTimeOver;

		if (kataPlayer == null) {
			kataPlayer = (KataPlayer)Instantiate(kataPlayerPreab, stageManager.GetPlayerStartPos(GameGlobal.GameMode.Kata), Quaternion.identity);
		}

		kataPlayer.Init(gameStates.hamsterData);
		// The Kata player is wired now but stays inactive until StartKataMode turns it on.
		kataPlayer.gameObject.SetActive(false);
		kataPlayer.OnPlayerMove += HandleOnKataPlayerMove;
		kataPlayer.OnSpeedChange += HandleOnKataSpeedChange;
		kataPlayer.OnDigestPeople = HandleOnDigestPeople;
		kataPlayer.OnPoopCoin = HandleOnPoopCoin;

		// The sidekick appears only after the menu tutorial is finished and when the states give
		// it a non-empty skin.
		if (GameSave.GetInstance().MenuTutorialProcess == GameSave.MenuTutorialState.END) {
			if (!string.IsNullOrEmpty(gameStates.sideKickData.skin)) { // Check sidekick available first
				if (sideKick == null) {
					sideKick = (SideKick)Instantiate(sideKickPreab, new Vector3(0, 12, 0), Quaternion.identity);
				}

				sideKick.Init(currentPlayer, gameStates.sideKickData);
			}
		}

		// Initializer level
		if (!inLevelEditor) {
			stageManager.Init();
			peopleManager.Init();
		}

		followPlayerCam.SetFollowOffset(stageManager.GetCamOffset(gameMode));
		followPlayerCam.target = currentPlayer.transform;
		followPlayerCam.startFollowing = true;

		// Coins and Kata energy restart at zero each session, while time life comes from the
		// prepared states.
		currentCoin = 0;
		currentKataEN = 0;

		currentTimeLife = gameStates.maxTimeLife;
		exTimeLife = gameStates.additionalTimeLife;
		uiController.SetSwitchControl(gameStates.switchControl);
		uiController.SetHPTimer(gameStates.lifeIcon, currentTimeLife, 1, exTimeLife, gameStates.timeBarSize);
		uiController.SetKataTimer(gameStates.maxKataEN, 0, 0, gameStates.kataBarSize);
		uiController.SetTimerDecors();
		uiController.SwitchMode(false);

		uiController.OnUIButtonStateChange += HandleOnUIButtonStateChange;

		// The normal tile spawner reports progress straight to the UI progress bar.
		stageManager.normalTileSpawner.progressDelegate += uiController.ChangeProgress;

		// Only marks the chosen consumables as used in the save. The effects themselves come from
		// the states prepared beforehand.
		UseItem(gameStates.consStates);

		uiController.itemStateBoard.SetItemState(gameStates.consStates);

		AudioManager.PlaySFX = gameStates.playSFX;
		if (gameStates.playBGM) {
			// The int overload of Random.Range excludes its upper bound, so one of the tracks 0, 1
			// or 2 is picked.
			AudioManager.PlayMuisc(UnityEngine.Random.Range(0, 3));
		}

		if (GameSave.GetInstance().MenuTutorialProcess == GameSave.MenuTutorialState.END) {
			// Missions are recorded only after the menu tutorial is finished.
			missionRecorder.StartRecorderMission(gameStates.currentMission);
		}
		uiController.SetDashButtonVisible(gameStates.canDashStart);

		if (InGameTutorialManager.Instance != null) {
			InGameTutorialManager.Instance.InGameSetup();
		}
	}

	/// <summary>
	/// stateValue is a bit mask indexed by ConsumablesType. Shift binds tighter than &amp;, so each
	/// test reads (stateValue &gt;&gt; index) &amp; 1. For example, a mask of 5 (binary 101) has
	/// bits 0 and 2 set.
	/// </summary>
	private void UseItem(int stateValue) {
		// Check if using extra life
		if ((stateValue >> (int)ConsumablesType.ADDLIFE & 1) == 1) {
			GameSave.GetInstance().UsedConsumableInGame(ConsumablesType.ADDLIFE);
		}

		// Check extra kata
		if ((stateValue >> (int)ConsumablesType.EXTRAEXP & 1) == 1) {
			GameSave.GetInstance().UsedConsumableInGame(ConsumablesType.EXTRAEXP);
		}

		// Check random upgrade
		if ((stateValue >> (int)ConsumablesType.PUPSEX & 1) == 1) {
			GameSave.GetInstance().UsedConsumableInGame(ConsumablesType.PUPSEX);
		}
	}

	//--Calls
	void HandleOnTimeOver() {
		// The hamster can report time over more than once. This flag lets the revive popup or end
		// sequence start only once until ReviveHamster clears it.
		if (isTimeOver)
			return;
		isTimeOver = true;

		// Check resurrect consumable stock
		// Only if not revived already and finish duplo mission
		if (!isRevived && GameSave.GetInstance().MenuTutorialProcess == GameSave.MenuTutorialState.END) {
			// Check resurrect count
			int qty = GameSave.GetInstance().GetConsumableQty(ConsumablesType.RESURRECT, true);
			// A revive item in stock is offered first. Gems or an ad are offered only when no item
			// is held.
			if (qty > 0) {
				// Show resurrect pop up with item
				uiController.ResurrectWithItem(delegate (bool revive) {
					if (revive) {
						FlurryManager.LogInGameResurrect("item");

						// Use item to resurrect
						GameSave.GetInstance().UsedConsumableInGame(ConsumablesType.RESURRECT);
						FlurryManager.LogConsumableUsed("RESURRECT");

						ReviveHamster();
					} else {
						FlurryManager.LogInGameResurrect("item-exit");

						// Game over
						EndGame(true, true);
					}
				});
			} else {
				Debug.Log("HandleOnTimeOver ResurrectByGemOrAD");
				// Show res pop up with gem/AD
				var row = Google2u.GameCostStats.Instance.GetRow("revive");
				GameCurrency currency = row.CostType.ParseTo<GameCurrency>();
				// The revive price and its currency come from the "revive" row of the cost table.
				bool gemAvailable = GameSave.GetInstance().GetCurrency(currency) >= row.CostVal;
				// An ad counts as available only if the placement is loaded and the device has a
				// network connection.
				bool adAvailable = Singleton<AdManager>.Instance.IsPlacementAdReady("revive") && Application.internetReachability != NetworkReachability.NotReachable;
				if (gemAvailable || adAvailable) {
					uiController.ResurrectWithGemOrAD(gemAvailable, adAvailable, delegate (int intValue, bool revive) {
						if (revive) {
							// The popup passes 0 for the gem choice and any other value for the ad
							// choice.
							if (intValue == 0) {
								// Gem
								GameSave.UseCurrency(currency, row.CostVal);
								ReviveHamster();
								FlurryManager.LogInGameResurrect("gem");
							} else {
								// AD
								uiController.loadingPopup.SetActive(true);
								Singleton<AdManager>.Instance.AddRewardCallback("revive", HandleAdReviveReward);
								Singleton<AdManager>.Instance.AddStopCallback("revive", HandleAdReviveStop);
								Singleton<AdManager>.Instance.StartEvent("revive");
							}
						} else {
							// The exit log records which choices were offered, such as
							// "gemad-exit" when both were.
							string desc = string.Empty;
							if (gemAvailable) { desc += "gem"; }
							if (adAvailable) { desc += "ad"; }
							desc += "-exit";
							FlurryManager.LogInGameResurrect(desc);

							// Game over
							EndGame(true, true);
						}
					});
				} else {
					EndGame(true, true);
				}
			}
		} else {
			EndGame(true, true);
		}
	}

	/// <summary>
	/// The ad's reward and stop callbacks may arrive in either order. This flag marks that the
	/// first one has arrived, and the second one decides the outcome.
	/// </summary>
	bool didReviveAdRewardedOrStopped;
	bool reviveAdRewarded;
	Tween adReviveTimer;
	/// <summary>
	/// If the reward result arrived first, it is applied here. If stop arrives first, the reward
	/// gets three more seconds before the timeout treats it as not rewarded.
	/// </summary>
	void HandleAdReviveStop() {
		if (didReviveAdRewardedOrStopped) {
			didReviveAdRewardedOrStopped = false;
			if (reviveAdRewarded) {
				FlurryManager.LogInGameResurrect("ad");

				// Revive
				ReviveHamster();
			} else {
				FlurryManager.LogInGameResurrect("ad-fail");

				// Game over
				EndGame(true, true);
			}
			uiController.loadingPopup.SetActive(false);
		} else {
			// wait 3 seconds more
			didReviveAdRewardedOrStopped = true;
			adReviveTimer = DOVirtual.DelayedCall(3, HandleRewardTimeOut);
		}
		Singleton<AdManager>.Instance.RemoveStopCallback("revive");
	}

	/// <summary>
	/// Runs when no reward callback came within three seconds of the ad stopping, and ends the game
	/// as a failed ad.
	/// </summary>
	void HandleRewardTimeOut() {
		HandleAdReviveReward(false);
	}

	/// <summary>
	/// When stop came first, a late reward kills the pending timeout and settles the outcome right
	/// away. Otherwise the result is kept in reviveAdRewarded for HandleAdReviveStop to apply.
	/// </summary>
	void HandleAdReviveReward(bool rewarded) {
		if (didReviveAdRewardedOrStopped) {
			if (adReviveTimer != null) {
				adReviveTimer.Kill(false);
				adReviveTimer = null;
			}
			didReviveAdRewardedOrStopped = false;
			if (rewarded) {
				FlurryManager.LogInGameResurrect("ad");

				// Revive
				ReviveHamster();
			} else {
				FlurryManager.LogInGameResurrect("ad-fail");

				// Game over
				EndGame(true, true);
			}
			uiController.loadingPopup.SetActive(false);
		} else {
			// stop callback not yet reached
			reviveAdRewarded = rewarded;
			didReviveAdRewardedOrStopped = true;
		}
		Singleton<AdManager>.Instance.RemoveRewardCallback("revive");
	}

	/// <summary>
	/// Each player's speed moves the background only in its own mode, so the inactive player cannot
	/// change the scroll.
	/// </summary>
	void HandleOnKataSpeedChange(float floatValue) {
		if (gameMode == GameGlobal.GameMode.Kata) {
			uiController.bgController.ChangeBGSpeedFactor(floatValue);
		}
	}

	void HandleOnHamsterSpeedChange(float floatValue) {
		if (gameMode == GameGlobal.GameMode.Normal || gameMode == GameGlobal.GameMode.Bonus) {
			uiController.bgController.ChangeBGSpeedFactor(floatValue);
		}
	}

	void HandleOnPlayerMove(float floatValue) {
		if (!inLevelEditor)
			stageManager.AddTileWhenPlayerMove(floatValue);
		// The move value feeds tile spawning. Run distance keeps the largest value seen, so it
		// never goes down after a position reset such as returning from a bonus.
		numOfRunDistance = Mathf.Max(numOfRunDistance, floatValue);
		missionRecorder.ChangeMissionRecord(numOfRunDistance, MissionType.RunDistance);
	}

	void HandleOnKataPlayerMove(float floatValue) {
		if (!inLevelEditor)
			stageManager.AddTileWhenPlayerMove(floatValue);
	}

	void HandleOnDigestPeople(People target) {
		target.RemoveFromStage();
		numOfEatPeople++;
		missionRecorder.ChangeMissionRecord(numOfEatPeople, MissionType.EatPeople);
	}

	void HandleOnPoopCoin(int coinVal, Vector3 poopPos) {
		// A coin power-up spawns at the poop position. Its collider is turned off so the player
		// cannot pick it up, and it flies to the UI coin counter, where its value is added and the
		// object destroyed. The int Random.Range(20, 30) gives 20 to 29.
		PowerUps tempPups = (PowerUps)Instantiate(pupsPrefab, poopPos, Quaternion.identity);
		tempPups.SetType(1, coinVal, InGamePowerupsController.GetCoinSprite(coinVal));
		tempPups.cachedCollider.enabled = false;
		MoveTools.Instance.MoveToTarget(
				tempPups.cachedTransform
				, uiController.coinPoint
				, Random.Range(20, 30)
				, 0.3f
				, delegate () {
					AddCoin(coinVal);
					Destroy(tempPups.gameObject);
				}
		);
	}

	void HandleOnUIButtonStateChange(int intValue, bool boolValue) {
		// Input is ignored after time over and while the revive animation plays.
		if (isTimeOver || currentPlayer.CurrentState == GameGlobal.PlayerState.REVIVE) {
			return;
		}

		// Kata mode forwards the raw button id, while the normal and bonus modes map LEFT and
		// RIGHT onto the hamster's two controls.
		if (gameMode == GameGlobal.GameMode.Kata) {
			kataPlayer.UpdateControlState((GameGlobal.InGameButtonID)intValue, boolValue);
		} else {
			if (intValue == (int)GameGlobal.InGameButtonID.LEFT) { // Handle jump
				currentPlayer.UpdateControlState(true, boolValue);
			} else if (intValue == (int)GameGlobal.InGameButtonID.RIGHT) { // Handle slide
				currentPlayer.UpdateControlState(false, boolValue);
			} else if (intValue == (int)GameGlobal.InGameButtonID.DASH) { // Handle Dash Start
				// Dash start can be used once per session. EndKataMode reads isDashStartUsed so
				// the button does not come back after Kata mode.
				isDashStartUsed = true;
				uiController.SetDashButtonVisible(false);
				GameSave.GetInstance().UsedConsumableInGame(ConsumablesType.DASHSTART);
				FlurryManager.LogConsumableUsed("DASHSTART");
				currentPlayer.UltraDash(gameStates.dashStartTime);
				AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.ROCKET);
			}
		}
	}

	//--EVENTS
	public void PlayerEnterTunnel(Vector3[] path, Tunnel.TunnelType type) {
		// Tunnels are skipped while dashing, so the player runs past the entrance.
		if (currentPlayer.Dashing) { // Cannot enter if poweup active
			return;
		}

		currentPlayer.EnterTunnel(); // Change state once here only, do not change each type
		switch (type) {
			case Tunnel.TunnelType.Normal:
				currentPlayer.MovePlayerPosOnPath(path, currentPlayer.maxDashSpeed, PlayerExitTunnel);
				break;

			case Tunnel.TunnelType.Sky:
				// EnterBonus is set for both bonus tunnel types before the path starts, and
				// PlayerExitSkyBonus clears it on return.
				currentPlayer.EnterBonus = true;
				currentPlayer.MovePlayerPosOnPath(path, currentPlayer.maxDashSpeed, PlayerExitSkyTunnel);
				break;

			case Tunnel.TunnelType.Underground:
				currentPlayer.EnterBonus = true;
				currentPlayer.MovePlayerPosOnPath(path, currentPlayer.maxDashSpeed, PlayerExitUndergroundTunnel);
				break;
		}

	}

	public void PlayerExitTunnel() {
		currentPlayer.ExitTunnel();
	}

	public void PlayerExitSkyTunnel() {
		inModeTransition = true;
		// The swap to the bonus area happens while the screen is faded out: save the return
		// position, jump to the first sky path point, switch mode and camera, clear the normal
		// tiles and load the bonus background.
		uiController.FadeOut(delegate () {
			enterBonusPos = currentPlayer.cachedTransform.position;
			currentPlayer.cachedTransform.position = skyBonusPath[0];
			gameMode = GameGlobal.GameMode.Bonus;
			followPlayerCam.SetFollowOffset(stageManager.GetCamOffset(gameMode));
			stageManager.normalTileSpawner.DespawnAllTile();
			uiController.LoadBG(LevelManager.Instance.GetBonusLevelData().bgData);
			uiController.FadeIn(delegate () {
				PlayerEnterSkyBonus();
			});
		});
	}

	public void PlayerEnterSkyBonus() {
		// inModeTransition stays set until the hamster has run the whole sky path.
		currentPlayer.MovePlayerPosOnPath(skyBonusPath, currentPlayer.maxDashSpeed, delegate () {
			currentPlayer.ExitTunnel();
			inModeTransition = false;
			if (gameStates.playBGM) {
				AudioManager.ChangeBGM((int)AudioManager.GameBGM.BONUS, 0.5f);
			}
		});
	}

	public void PlayerExitSkyBonus() {
		inModeTransition = true;
		currentPlayer.EnterTunnel(); // Change state once here only, do not change each type

		// The hamster drops five units straight down while the screen fades out, which is what you
		// see before the return.
		Vector3[] path = new Vector3[] { currentPlayer.cachedTransform.position, currentPlayer.cachedTransform.position + Vector3.down * 5 };
		currentPlayer.MovePlayerPosOnPath(path, currentPlayer.maxDashSpeed);

		uiController.FadeOut(delegate () {
			gameMode = GameGlobal.GameMode.Normal;
			followPlayerCam.SetFollowOffset(stageManager.GetCamOffset(gameMode));
			// The hamster goes back to where it entered the bonus, and a safety zone is added to
			// the normal tiles.
			currentPlayer.cachedTransform.position = enterBonusPos;
			stageManager.normalTileSpawner.AddSafetyZone();
			uiController.LoadBG(stageManager.currentBgData);
			uiController.FadeIn(delegate () {
				if (gameStates.playBGM) {
					AudioManager.ChangeBGM(UnityEngine.Random.Range(0, 3), 0.5f);
				}
				currentPlayer.ExitTunnel();
				inModeTransition = false;
				currentPlayer.EnterBonus = false;
				// Falling is triggered only after the fade-in ends, so the player sees the hamster
				// land.
				currentPlayer.Falling();
			});
		});
	}

	public void StartKataMode() {
		inModeTransition = true;
		uiController.SetDashButtonVisible(false);
		// enterBonusPos is reused to store the return point for Kata mode.
		enterBonusPos = currentPlayer.cachedTransform.position;
		currentPlayer.StartKataMutation(delegate () {
			// The building last met in Kata mode is reset by InitData unless it was destroyed.
			if (lastCollidedBuilding != null && !lastCollidedBuilding.isCrashed) {
				lastCollidedBuilding.InitData();
			}
			kataPlayer.Reset();
			kataPlayer.cachedTransform.localPosition = stageManager.GetPlayerStartPos(GameGlobal.GameMode.Kata);
			uiController.FadeOut(delegate () {
				gameMode = GameGlobal.GameMode.Kata;
				followPlayerCam.target = kataPlayer.cachedTransform;
				// The Kata player starts at zero scale, and StartMutation runs only after the
				// fade-in. The transition ends only when that mutation finishes.
				kataPlayer.cachedTransform.localScale = Vector3.zero;
				followPlayerCam.SetFollowOffset(stageManager.GetCamOffset(gameMode));
				currentPlayer.enabled = false;
				currentPlayer.cachedTransform.localScale = Vector3.one;
				kataPlayer.gameObject.SetActive(true);
				stageManager.normalTileSpawner.DespawnAllTile();

				if (gameStates.playBGM) {
					AudioManager.ChangeBGM((int)AudioManager.GameBGM.KATA, 0.5f);
				}
				uiController.LoadBG(LevelManager.Instance.GetKataLevelData().bgData);
				uiController.FadeIn(delegate () {
					uiController.ShowStageLable("STAGE_TEXT8");
					uiController.SwitchMode(true);
					kataPlayer.StartMutation(delegate () {
						inModeTransition = false;
					});
				});
			});
		});
	}

	public void EndKataMode() {
		inModeTransition = true;
		kataPlayer.StartRecovery(delegate () {
			uiController.FadeOut(delegate () {
				stageManager.ResetKataLevel();
				peopleManager.Reset();
				gameMode = GameGlobal.GameMode.Normal;
				followPlayerCam.target = currentPlayer.cachedTransform;
				followPlayerCam.SetFollowOffset(stageManager.GetCamOffset(gameMode));
				// The hamster comes back at its saved x and z but at height 18, and then falls in.
				currentPlayer.cachedTransform.position = new Vector3(enterBonusPos.x, 18, enterBonusPos.z);
				currentPlayer.enabled = true;
				kataPlayer.gameObject.SetActive(false);
				// Each completed Kata run counts toward the ReachKata mission.
				numOfReachKata++;
				missionRecorder.ChangeMissionRecord(numOfReachKata, MissionType.ReachKata);
				stageManager.normalTileSpawner.AddSafetyZone();
				uiController.LoadBG(stageManager.currentBgData);

				uiController.FadeIn(delegate () {
					if (gameStates.playBGM) {
						AudioManager.ChangeBGM(Random.Range(0, 3), 0.5f);
					}
					uiController.SwitchMode(false);
					currentPlayer.EndKataRecovery(delegate () {
						// The dash button comes back only if dash start is allowed and was not
						// used before Kata mode.
						uiController.SetDashButtonVisible(gameStates.canDashStart && !isDashStartUsed);
						inModeTransition = false;
						AudioManager.StopAllSFX();
					});
				});
			});
		});
	}

	public void PlayerExitUndergroundTunnel() {

	}

	public void PlayerEnterRegion(Tile target) {
		// Region triggers during transitions are ignored, so a pit passed while fading cannot end
		// the run.
		if (inModeTransition) {
			return;
		}

		switch (gameMode) {
			case GameGlobal.GameMode.Normal:
				AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.PIT);
				currentPlayer.Expire();
				// Falling into a pit ends the run at once, with no revive offer, no label and no
				// delay.
				EndGame(false, false);
				break;

			case GameGlobal.GameMode.Bonus:
				// In bonus mode the region is the way back to the normal run. Kata mode ignores
				// regions.
				PlayerExitSkyBonus();
				break;
		}

	}

	public void PullPowerUps(PowerUps target) {
		// Items inside a tunnel can be pulled or picked only while tunneling, and items outside
		// only while not tunneling.
		if (target.inTunnel != (currentPlayer.CurrentState == GameGlobal.PlayerState.TUNNELING)) {
			return;
		}

		target.PlayMagneticAnimation(currentPlayer.cachedTransform, currentPlayer.Dashing);
	}

	public void PickPowerUps(PowerUps target) {
		if (target.inTunnel != (currentPlayer.CurrentState == GameGlobal.PlayerState.TUNNELING)) { // Not within tunnel, cannot pickup
			return;
		}

		// Add score
		if (GameStateManager.Instance.CurrentStates.inGamePowupsScoreList.ContainsKey(target.igpID)) {
			AddScore(GameStateManager.Instance.CurrentStates.inGamePowupsScoreList[target.igpID]);
		}

		// Add Kata EN
		if (GameStateManager.Instance.CurrentStates.inGamePowupsKataEnList.ContainsKey(target.igpID)) {
			AddKataEN(GameStateManager.Instance.CurrentStates.inGamePowupsKataEnList[target.igpID]);
		}

		// Add Coin
		if (GameStateManager.Instance.CurrentStates.inGamePowupsCoinList.ContainsKey(target.igpID)) {
			AddCoin(GameStateManager.Instance.CurrentStates.inGamePowupsCoinList[target.igpID]);
		}

		PickPowerUps(target.type, target.igpID);

		target.Disappear();
	}

	public void PickPowerUps(PowerUps.PowerUpsType type, int id) {
		// Effects are not applied after time over.
		if (isTimeOver)
			return;
		switch (type) {
			case PowerUps.PowerUpsType.COIN:
				break;

			case PowerUps.PowerUpsType.SEED:
				numOfCollectSeeds++;
				missionRecorder.ChangeMissionRecord(numOfCollectSeeds, MissionType.CollectSeeds);
				AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.SEED);
				break;

			case PowerUps.PowerUpsType.DASH:
				if (inModeTransition) { // Cannot pickup dash while exiting sky
					return;
				}
				AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.DASH);
				if (gameStates.powerupExtend) {
					// With powerupExtend, the DASH row value from the extend stats is passed to
					// Dash; otherwise 0 is passed.
					currentPlayer.Dash(Google2u.PowerupExtendStats.Instance.GetRow(Google2u.PowerupExtendStats.rowIds.DASH).Value);
				} else {
					currentPlayer.Dash(0);
				}
				break;

			case PowerUps.PowerUpsType.DASH_SK:
				if (inModeTransition) { // Cannot pickup dash while exiting sky
					return;
				}
				AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.DASH);
				// The sidekick dash and magnet take their value from the states' per-id table and
				// do not use the extend bonus.
				currentPlayer.Dash(gameStates.inGamePowupsValueList[id], 0f, false);
				break;

			case PowerUps.PowerUpsType.MAGNET:
				if (inModeTransition) { // Cannot pickup magnet while exiting sky
					return;
				}
				AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.MAGNET);
				if (gameStates.powerupExtend) {
					currentPlayer.Magnet(gameStates.magnetTime + Google2u.PowerupExtendStats.Instance.GetRow(Google2u.PowerupExtendStats.rowIds.MAGNET).Value, true, true);
				} else {
					currentPlayer.Magnet(gameStates.magnetTime, true, true);
				}
				break;

			case PowerUps.PowerUpsType.MAGNET_SK:
				if (inModeTransition) { // Cannot pickup magnet while exiting sky
					return;
				}
				AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.MAGNET);
				currentPlayer.Magnet(gameStates.inGamePowupsValueList[id], false, true);
				break;

			case PowerUps.PowerUpsType.RANDOM:
				if (inModeTransition) { // Cannot pickup random while exiting
					return;
				}
				AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.ITEM);
				// Reruns with the type the controller draws, keeping the same id. Its own
				// transition check has already passed.
				PickPowerUps(pupsController.PickRandomPowerUps(), id);
				break;

			case PowerUps.PowerUpsType.LIFE:
				AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.TIME);
				if (gameStates.powerupExtend) {
					// Added life is still capped at maxTimeLife by AddCurrentTimeLife.
					AddCurrentTimeLife(gameStates.inGamePowupsValueList[id] + Google2u.PowerupExtendStats.Instance.GetRow(Google2u.PowerupExtendStats.rowIds.LIFE).Value);
				} else {
					AddCurrentTimeLife(gameStates.inGamePowupsValueList[id]);
				}

				break;

			case PowerUps.PowerUpsType.TIMEFREEZE:
				break;

			case PowerUps.PowerUpsType.RAIN:
				AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.ITEM);

				if (gameStates.powerupExtend) {
					pupsController.MakeItRain(gameStates.inGamePowupsValueList[id] + Google2u.PowerupExtendStats.Instance.GetRow(Google2u.PowerupExtendStats.rowIds.RAIN).Value, PowerUps.PowerUpsType.COIN);
				} else {
					pupsController.MakeItRain(gameStates.inGamePowupsValueList[id], PowerUps.PowerUpsType.COIN);
				}
				break;

			case PowerUps.PowerUpsType.R_CHAR:
				break;
		}
	}

	public void PlayerJump() {
		numOfJumpTime++;
		missionRecorder.ChangeMissionRecord(numOfJumpTime, MissionType.JumpTime);
	}

	public void AddScore(float value) {
		currentScore += value;
		// The UI shows the score truncated to an int.
		uiController.Seed = (int)currentScore;
	}

	public void AddCoin(int value) {
		// The collect sound depends on the amount. For example, 5 plays COIN and 10 or more plays
		// GOLD.
		if (value < 10) {
			AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.COIN);
		} else {
			AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.GOLD);
		}
		currentCoin += value;
		uiController.AddCoin(value);
		// The CollectCoins mission receives the running total, not the amount added.
		missionRecorder.ChangeMissionRecord(currentCoin, MissionType.CollectCoins);
	}

	public void AddKataEN(float value) {
		// When Kata mode is disabled, energy is dropped entirely, not stored.
		if (disableKataMode) {
			return;
		}

		currentKataEN = (currentKataEN + value);
		// Energy is clamped at the maximum. For example, with max 100, 90 + 15 becomes 100, which
		// starts Kata mode unless a transition is already running.
		if (currentKataEN >= gameStates.maxKataEN) {
			currentKataEN = gameStates.maxKataEN;

			if (!inModeTransition) {
				StartKataMode();
			}
		}
		uiController.UpdateKataTimerBar(currentKataEN / gameStates.maxKataEN);
	}

	public void AddCurrentTimeLife(float val) { // Always ADD (do not use this func to reduce)
		// Only the main bar is refilled. For example, with max 10, 7 + 5 gives 10, and the extra
		// bar keeps its value.
		currentTimeLife = Mathf.Min(currentTimeLife + val, gameStates.maxTimeLife);
		uiController.UpdateHPTimerBar(currentTimeLife / gameStates.maxTimeLife, exTimeLife / gameStates.maxTimeLife);
		uiController.ShowTimeWarning(((currentTimeLife + exTimeLife) / gameStates.lifeConsumeSpeed) < 5.0f);
	}

	public void ReduceTimeLife(float value) { // Always reduce
		// Time is frozen during revive and ultra dash.
		if (currentPlayer.CurrentState == GameGlobal.PlayerState.REVIVE || currentPlayer.ultraDashing) { // Do not reduce if under ultra dash or revive)
			return;
		}
		if (exTimeLife > 0) {
			// Extra time pays first. For example, with extra 0.5, main 10 and a cost of 2, the
			// remaining 1.5 comes out of main, leaving 8.5 and extra 0.
			if (exTimeLife < value) {
				currentTimeLife = Mathf.Max(0, currentTimeLife - (value - exTimeLife));
				exTimeLife = 0;
			} else {
				exTimeLife -= value;
			}
		} else {
			currentTimeLife -= value;
			if (currentTimeLife < 0) {
				currentTimeLife = 0;
			}
		}

		uiController.UpdateHPTimerBar(currentTimeLife / gameStates.maxTimeLife, exTimeLife / gameStates.maxTimeLife);
		// While tunneling the bar still drains, but time over waits. Main time stays at 0, so the
		// next reduction outside the tunnel sets TimeOver.
		if (currentPlayer.CurrentState == GameGlobal.PlayerState.TUNNELING) {
			return;
		}

		if (currentTimeLife == 0) {
			currentPlayer.TimeOver = true;
		}
	}

	public void CollideObstacle(Obstacle obstacle) {
		// Obstacles break with no damage during transitions or when the hamster's crash check
		// passes.
		if (inModeTransition || currentPlayer.CheckCrash()) {
			AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.DESTROY_OBS);
			numOfDestroyObs++;
			missionRecorder.ChangeMissionRecord(numOfDestroyObs, MissionType.DestroyObs);
			obstacle.Crash();
		} else if (currentPlayer.CurrentState != GameGlobal.PlayerState.TUNNELING && currentPlayer.CheckHit()) {
			AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.COLLISION);
			ReduceTimeLife(gameStates.obsDamage);
			uiController.ShowTimeWarning(((currentTimeLife + exTimeLife) / gameStates.lifeConsumeSpeed) < 5.0f);
			currentPlayer.Hit();
		}
	}

	public void CollideBuilding(Building building) {
		// Kept so StartKataMode can reset this building's data next time.
		lastCollidedBuilding = building;
		kataPlayer.EncounterBuilding();
	}

	public void AttackBuilding(Building building) {
		kataPlayer.AttackBuilding();
		building.Shake();
	}

	public void CrashedBuilding(Building building) {
		numOfDestroyBuilding++;
		missionRecorder.ChangeMissionRecord(numOfDestroyBuilding, MissionType.DestroyBuilding);
		kataPlayer.PassBuilding();
	}

	public void CatchCharater(People character) {
		// A blocked Kata player cannot catch people.
		if (!kataPlayer.GetState(KataPlayer.KataPlayerState.BLOCKED)) {
			kataPlayer.CatchCharater(character);
		}
	}

	void ReviveHamster() {
		isTimeOver = false;
		// Clearing isTimeOver lets a later time over be handled again, and isRevived makes that
		// later one end the game with no offer.
		isRevived = true;
		// Adding the full maximum refills the main bar to its cap.
		AddCurrentTimeLife(gameStates.maxTimeLife);
		Debug.Log("ReviveHamster -" + gameStates.maxTimeLife);
		currentPlayer.Revive();
		Singleton<AdManager>.Instance.PreloadEvent("double_rewards");
	}

	public void EndGame(bool wait, bool showLable = true) {
		Singleton<AdManager>.Instance.PreloadEvent("double_rewards");
		if (showLable) {
			uiController.ShowGameEndLable();
		}
		// Results are stored in memory only, and GameStateManager saves them to the record only on
		// app quit.
		SaveGameRecord(false);
		if (wait) {
			// With wait, the label shows for three seconds, then EndGame(false, true) runs and
			// loads the Menu scene.
			StartCoroutine(WaitToEndGame(3.0f));
		} else {
			UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
		}
	}

	System.Collections.IEnumerator WaitToEndGame(float s) {
		yield return new WaitForSeconds(s);

		EndGame(false, true);
	}

	private void SaveGameRecord(bool saveToRecord) {
		GameStateManager.Instance.ResultStates.score = (int)currentScore;
		GameStateManager.Instance.ResultStates.coin = currentCoin;
		// The unlocked-people collection is stored by reference, not copied.
		GameStateManager.Instance.ResultStates.collectPeopleDict = peopleManager.unlockPeople;
		GameStateManager.Instance.ResultStates.runDistance = numOfRunDistance;
		GameStateManager.Instance.ResultStates.stateReach = stageManager.currentLevel;
		GameStateManager.Instance.ResultStates.resultSaved = true;
		if (saveToRecord) {
			GameStateManager.Instance.SaveGameRecord();
		}

		// These analytics logs run on every call, including pause and quit.
		FlurryManager.LogCharacterCompletion(CurrentGameStates.hamsterData.skin, (int)CurrentGameStates.maxTimeLife, (int)numOfRunDistance);
		FlurryManager.LogInGameCoinsEarned(CurrentGameStates.hamsterData.skin, currentCoin);
		FlurryManager.LogInGameStageReached(CurrentGameStates.hamsterData.skin, stageManager.currentLevel);
		FlurryManager.LogKataModeActivatedPerPlay(numOfReachKata);
	}

	private void OnApplicationQuit() {
		SaveGameRecord(true);
	}

	private void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
			// Going to the background stores the results and opens the pause UI, so the player
			// returns to a paused game.
			SaveGameRecord(false);
			uiController.PauseInGame();
		} else {
			//do nothing when player quits and restart the game
		}
	}
}
