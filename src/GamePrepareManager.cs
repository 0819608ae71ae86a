using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using GamePopup;
using Google2u;

using DG.Tweening;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class GamePrepareManager : MonoBehaviour {
	public static string GameManagerPrefabPath = "Prefabs/GameManager";

	private static GamePrepareManager _inst;
	private bool doubleRewardsTapped = false;
	
	#region Access component
    public GameObject gameDataHolder;
    public InGameSettingStats inGameSettingStats;

    public InGameTutorialManager inGameTutorialPrefab;

    public static GamePrepareManager Instance {
		get { 
			if (_inst == null) {
				FindGameManager ();
			}
			return _inst;
		}
	}

	#endregion

	#region Access component

	[SerializeField]
	private MenuUIController menuUIController;
	[SerializeField]
	private PopupController popupController;

	[SerializeField]
	private CharacterManager characterManager;
    [SerializeField]
    private PowerupsManager powerupsManager;
    [SerializeField]
    private MissionManager missionManager;
	[SerializeField]
	private PlayerDataManager playerDataManager;
	[SerializeField]
	private IAPManager iapManager;
	[SerializeField]
	private CollectionManager collectionManager;
	[SerializeField]
	private DailyBonusManager dailyBonusManager;
	[SerializeField]
	private ChestManager chestManager;

	void FindGameData()
	{
		characterManager = GetComponentInChildren<CharacterManager>();
		characterManager.GetGameDataStats();

		powerupsManager = GetComponentInChildren<PowerupsManager>();
		powerupsManager.GetGameDataStats();
		
		missionManager = GetComponentInChildren<MissionManager>();
		missionManager.GetGameDataStats();

		playerDataManager = GetComponentInChildren<PlayerDataManager>();
		playerDataManager.GetGameDataStats();

		iapManager = GetComponentInChildren<IAPManager>();
		iapManager.GetGameDataStats();
		
		collectionManager = GetComponentInChildren<CollectionManager>();
		collectionManager.GetGameDataStats();

		dailyBonusManager = GetComponentInChildren<DailyBonusManager>();
		dailyBonusManager.GetGameDataStats();

		chestManager = GetComponentInChildren<ChestManager>();
		chestManager.GetGameDataStats();

		inGameSettingStats = gameDataHolder.GetComponent<InGameSettingStats>();
	}
	#endregion
	
	// Use this for initialization
	void Start () {
		OnSceneDebug.Log("GamePrepareManager.Start()");

		_inst = this;
		FindGameData ();
		
		PopupController.InitController();
        MenuUIController.InitController ();

		GameStateManager.Instance.SetupInGameSetting(inGameSettingStats.Rows[0]);

		OnSceneDebug.Log("gamePrepareManager.Start() resultSaved=" + GameStateManager.Instance.ResultStates.resultSaved + ", LastGameScore=" + GameSave.GetInstance().LastGameScore);

		if (GameStateManager.Instance.ResultStates.resultSaved) {

            if (Application.internetReachability != NetworkReachability.NotReachable && !GameSave.GetInstance().RemoveAD && GameSave.GetInstance().MenuTutorialProcess == GameSave.MenuTutorialState.END && Singleton<AdManager>.Instance.IsPlacementAdReady("retry")) {
			    Instance.PopupController.PopAdLoading((id, state, returnVal)=> {
				    if(state == PopupState.Closing) {
					    Singleton<AdManager>.Instance.StopEvent("retry");
				    }
			    });
			    Singleton<AdManager>.Instance.AddStartCallback("retry", (success) => {
				    if(!success) {
					    Instance.PopupController.PopMsg("VIDEO_ADS_NONE");
				    }
				    Singleton<AdManager>.Instance.RemoveStartCallback("retry");
			    });
			    Singleton<AdManager>.Instance.AddStopCallback("retry", () => {
				    Singleton<AdManager>.Instance.RemoveStopCallback("retry");
				    popupController.CloseLoading();
				    LoadResultPopup(false);
			    });
			    Singleton<AdManager>.Instance.StartEvent("retry");
		    } else {
			    LoadResultPopup(false);
		    }
		} else if (GameSave.GetInstance().LastGameScore > 0) {
			LoadResultPopup(true);
		}else {
			menuUIController.ShowTips ();
		}

		SetupSound();

        //free chest and chest item ads preloading

        FreeChestStatsRow freechestRow = Instance.ChestManager.GetFreeChestStatsRow(FreeChestStats.rowIds.free_chest);
        Singleton<AdManager>.Instance.PreloadEvent(freechestRow.placementid);

        freechestRow = Instance.ChestManager.GetFreeChestStatsRow(FreeChestStats.rowIds.chest_items);
        Singleton<AdManager>.Instance.PreloadEvent(freechestRow.placementid);
    }

    internal static string GetPriceString(string currency, int amount)
    {
        return "<" + currency + "> " + amount.ToString("N0");

    }

    internal static string GetPriceString(GameCurrency currency, int amount)
    {
        return GetPriceString(currency.GetName(), amount);

    }

    void OnApplicationPause (bool pauseStatus) {
	}

	#region Language settings
	public static string GetLanguage() {
#if UNITY_ANDROID && !UNITY_EDITOR

		try{
			AndroidJavaClass localeClass = new AndroidJavaClass("java.util.Locale");
			AndroidJavaObject defaultLocale =  localeClass.CallStatic<AndroidJavaObject>("getDefault");
			return defaultLocale.Call<string>("getLanguage"); 
		}catch(Exception ){
			return "Error";
		}

#else
		return Application.systemLanguage.ToString();
#endif
	}

	public static string GetCountry (){
		try{
			AndroidJavaClass localeClass = new AndroidJavaClass("java.util.Locale");
			AndroidJavaObject defaultLocale =  localeClass.CallStatic<AndroidJavaObject>("getDefault");
			return defaultLocale.Call<string>("getCountry"); 
		}catch(Exception ){
			return "Error";
		}
		
	}

	#endregion

	#region Others

	void SetupSound() {
		if (GameSave.GetInstance ().GetGameSettingState (GameGlobal.SettingOption.Music)) {
			AudioManager.PlayMuisc();
		} else {
			AudioManager.StopMuisc();
		}
		AudioManager.PlaySFX = GameSave.GetInstance ().GetGameSettingState (GameGlobal.SettingOption.SFX);
	}

	void CountConsumablesAfterGame(){

		Debug.Log ("CountConsumablesAfterGame");

		int ConsumablesSettingFlag = GameSave.GetInstance ().GetConsumableUsedData ();

		if (ConsumablesSettingFlag == 0) {

			Debug.Log ("Not Consumables used");
			return;
		}

		var array = Enum.GetValues (typeof(ConsumablesType));
		List<ConsumablesType> ConsumablesList = new List <ConsumablesType>();

		GameSave.GetInstance ().ReSetConsumableState (); //Set false for all consumables


		foreach (ConsumablesType consumableType in array) {
			
			if ((ConsumablesSettingFlag >> (int)consumableType & 1) == 1) {

				ConsumablesList.Add (consumableType);
			}
		}

        GameSave.GetInstance().UseConsumables(ConsumablesList, (success) => {
            Debug.Log("- UseConsumables success");
            if (success) {
                GameSave.GetInstance().ReSetUsedConsumable();
            }
        });
    }

	void LoadResultPopup (bool fromRecord){
		CountConsumablesAfterGame ();
		int score = 0;
		Dictionary<string, object> scoreBonus, coinBonus, expBonus;
		int coin = 0, exp = 0;
		Dictionary<string, object> ppl;

		if (fromRecord) {
			scoreBonus = GameSave.GetInstance().LastGameScoreMultipleDict;
			coinBonus = GameSave.GetInstance().LastGameCoinMultipleDict;
			expBonus = GameSave.GetInstance().LastGameExpMultipleDict;
			score = GameSave.GetInstance().LastGameScore;
			coin = GameSave.GetInstance().LastGameCoin;
			exp = (int)(GameSave.GetInstance().LastGameRunDistance * GameStateManager.Instance.ResultStates.disExpMultiple);
			ppl = GameSave.GetInstance().LastGameCollectPeople;
		} else {
			scoreBonus = GameStateManager.Instance.ResultStates.scoreMultipleDict;
			coinBonus = GameStateManager.Instance.ResultStates.coinMultipleDict;
			expBonus = GameStateManager.Instance.ResultStates.expMultipleDict;
			score = GameStateManager.Instance.ResultStates.score;
			coin = GameStateManager.Instance.ResultStates.coin;
			exp = (int)(GameStateManager.Instance.ResultStates.runDistance * GameStateManager.Instance.ResultStates.disExpMultiple);
			ppl = GameStateManager.Instance.ResultStates.collectPeopleDict;
		}
		OnSceneDebug.Log("GamePrepareManager.LoadResultPopup() [init] with score: " + score + " coin: " + coin + " exp: " + exp);

		Hashtable resultPopupTable = new Hashtable ();
		resultPopupTable.Add (POPUP_KEY.TYPE, PopupType.Result);
		resultPopupTable.Add(POPUP_KEY.SCORE, score);
		resultPopupTable.Add (POPUP_KEY.SCORE_BONUS, scoreBonus);
		resultPopupTable.Add (POPUP_KEY.COIN, coin);
		resultPopupTable.Add (POPUP_KEY.COIN_BONUS, coinBonus);
		resultPopupTable.Add (POPUP_KEY.EXP, exp);
		resultPopupTable.Add (POPUP_KEY.EXP_BONUS, expBonus);
		resultPopupTable.Add (POPUP_KEY.SHOW_BANNER, true);
		doubleRewardsTapped = false;
		if (Application.internetReachability != NetworkReachability.NotReachable && GameSave.GetInstance().InGameTutorialProcess == GameSave.InGameTutState.END && Singleton<AdManager>.Instance.IsPlacementAdReady("double_rewards")) {
			resultPopupTable.Add(POPUP_KEY.DOUBLE, true);
		}
		if (ppl.Count > 0) {
			resultPopupTable.Add (POPUP_KEY.PPL_UNLOCK, ppl);
		}

		
        PopupController.PopImmediate(resultPopupTable, (id, state, returnVal)=>{
			if (state == PopupState.Disappear) {
				
				// Show award
				int highestScore = Mathf.Max(score, GameSave.GetInstance().HighestGameScoreAllTime);
				GameSave.GetInstance().HighestGameScoreAllTime = highestScore;
				
				if (!GameSave.GetInstance().UploadScoreCancelled) {
					FBManager.GetPlayerScore((intValue) => {
						//If don't have FB score, upload it
						if (intValue < highestScore) {
							FBManager.UplaodScore(highestScore, (boolValue, error) => {
								if (error == "UserCancelled") {
									GameSave.GetInstance().UploadScoreCancelled = true;
								} else {
									MenuUIController.SetupLeaderBoardScore ();
								}
							});
						} else if (highestScore < intValue) {
							//If there is a higher score, keep it
							GameSave.GetInstance().HighestGameScoreAllTime = intValue;
						}
					});
				}

				GameStateManager.Instance.SaveCoinAndExpResult(fromRecord, (levelUp) => {
					Debug.Log ("levelup" + levelUp);
					LoadRankPopup (levelUp);
					ShowMissionResult ();
				});

			}else if(state == PopupState.Closing) {
				if(doubleRewardsTapped) {
					FlurryManager.LogDoubleReward("tapped");
				} else if(Singleton<AdManager>.Instance.IsPlacementAdReady("double_rewards")) {
					FlurryManager.LogDoubleReward("ignored");
				} else {
					FlurryManager.LogDoubleReward("no_ad");
				}
			}else if(state == PopupState.EventTrigged) {
				if(returnVal == 1) {
					FBManager.ShareScore(Localization.Get("FB_FR_DESC", true), Localization.Get("FB_SCORE", true), score);
				} else if(returnVal == 2) {
					// Check net
					if (Application.internetReachability == NetworkReachability.NotReachable) {
						Instance.PopupController.PopMsg("NO_INTERNET");
						return;
					}
					doubleRewardsTapped = true;
					Instance.PopupController.PopAdLoading((idL, stateL, returnValL)=> {
						if(stateL == PopupState.Closing) {
							Singleton<AdManager>.Instance.StopEvent("double_rewards");
						}
					});

					Singleton<AdManager>.Instance.AddRewardCallback("double_rewards", (rewarded) => {
						if(rewarded){
							ResultPopup resultPopup = (ResultPopup)Instance.PopupController.GetPopupByID(id);
							resultPopup.DoubleReward();
							GameStateManager.Instance.ResultStates.doubleReward = 2;
						}
						Instance.PopupController.CloseLoading();
						Singleton<AdManager>.Instance.RemoveRewardCallback("double_rewards");
					});
					Singleton<AdManager>.Instance.AddStartCallback("double_rewards", (success) => {
						if(!success) {
							Instance.PopupController.PopMsg("VIDEO_ADS_NONE");
							Singleton<AdManager>.Instance.RemoveStartCallback("double_rewards");
						}
					});
					Singleton<AdManager>.Instance.AddStopCallback("double_rewards", () => {
						Instance.PopupController.CloseLoading();
						Singleton<AdManager>.Instance.RemoveStopCallback("double_rewards");
					});
					Singleton<AdManager>.Instance.StartEvent("double_rewards");
				}
			}
		});
	}

	void ShowMissionResult() {
		if (GameSave.GetInstance ().MissionComplete) {
            CheckAchievement();

			Hashtable missionTable = new Hashtable ();
			missionTable.Add (POPUP_KEY.TYPE, PopupType.Mission);
			Instance.PopupController.AddToQueue (missionTable, (targetId, state, returnVal) => {
				if(state == PopupState.EventTrigged) {
					
				}
			});	
		} 

	}
	
	void CheckAchievement() {
        Mission currentMission = MissionManager.GetCurrentMission();
	}
	
	// Level up and show reward
	void LoadRankPopup (int level) {
		Debug.Log ("Level up again " + level);
		if (level > 0) {
			
			// The rank that this level reached: with two levels up, the first popup shows the rank
			// before the current one.
			PlayerRankStatsRow row = PlayerDataManager.GetRankStatsRow(GameSave.GetInstance().PlayerRank - level + 1);
			
			Hashtable table = new Hashtable ();
			table.Add (POPUP_KEY.TYPE, PopupType.Rank);
			table.Add (POPUP_KEY.SCORE_BONUS, (int)Mathf.Round(row.Multiplier * 100 - 100));
			table.Add (POPUP_KEY.COIN, row.RewardCoin);
			table.Add (POPUP_KEY.GEM, row.RewardGem);
			PopupController.PopImmediate (table, (id, state, returnVal)=>{
				if(state == PopupState.Popping) {
					AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.LEVELUP);
				}

				if (state == PopupState.Disappear) {
					
					GameSave.AddCurrency(GameCurrency.COIN, row.RewardCoin, (int intVal, bool success) =>{
					});
					GameSave.AddCurrency(GameCurrency.GEM, row.RewardGem);
					LoadRankPopup (level -1);
				}else if(state == PopupState.EventTrigged) {
					
				}
			});

			
		} else {
			menuUIController.ShowTips ();
		}
	}

    #endregion

    #region Getter / Setter

    public MenuUIController MenuUIController {
		get {
			if (menuUIController == null) {
				menuUIController = GetComponentInChildren<MenuUIController> ();
			}
			return menuUIController;
		}
	}	
	
	public PopupController PopupController {
		get {
			if (popupController == null) {
				popupController = GetComponentInChildren<PopupController> ();
			}
			return popupController;
		}
	}

	public CharacterManager CharacterManager {
		get {
			if (characterManager == null) {
				characterManager = GetComponentInChildren<CharacterManager> ();
			}
			return characterManager;
		}
	}

    public PowerupsManager PowerupsManager {
        get {
            if (powerupsManager == null) {
                powerupsManager = GetComponentInChildren<PowerupsManager> ();
            }
            return powerupsManager;
        }
    }

    public MissionManager MissionManager {
        get {
            if (missionManager == null) {
                missionManager = GetComponentInChildren<MissionManager>();
            }
            return missionManager;
        }
    }

	public PlayerDataManager PlayerDataManager {
        get {
			if (playerDataManager == null) {
				playerDataManager = GetComponentInChildren<PlayerDataManager>();
            }
			return playerDataManager;
        }
    }

	public IAPManager IAPManager {
		get {
			if (iapManager == null) {
				iapManager = GetComponentInChildren<IAPManager>();
			}
			return iapManager;
		}
	}

	public CollectionManager CollectionManager {
		get {
			if (collectionManager == null) {
				collectionManager = GetComponentInChildren<CollectionManager>();
			}
			return collectionManager;
		}
	}

	public DailyBonusManager DailyBonusManager {
		get {
			if (dailyBonusManager == null) {
				dailyBonusManager = GetComponentInChildren<DailyBonusManager>();
			}
			return dailyBonusManager;
		}
	}

	public ChestManager ChestManager {
		get {
			if (chestManager == null) {
				chestManager = GetComponentInChildren<ChestManager>();
			}
			return chestManager;
		}
	}

	#endregion

	static void FindGameManager(){
		Debug.Log ("FindInGameManager");
		_inst = GameObject.Find ("GameManager").GetComponent<GamePrepareManager> ();
	}

	private SideKickData GetSideKickData() {
		SideKickData result = new SideKickData();

		// Chosen sidekick
		SideKickStatsRow chosenSkStatsRow = characterManager.GetSelectedSideKickStatsRow();
		// No skick or skick level = 0
		if (chosenSkStatsRow == null || GameSave.GetInstance().GetSidekickLevel(chosenSkStatsRow.SideKickID) == 0) {
			return result;
		}

		result.skin = chosenSkStatsRow.Skin;
		result.skillCD = chosenSkStatsRow.SkillCD;
		result.skillType = (SKSkillType)System.Enum.Parse(typeof(SKSkillType), chosenSkStatsRow.SkillType);
		result.skillVal = chosenSkStatsRow.SkillVal;

		if (result.skillType == SKSkillType.POWERUP) {
			InGamePupsStatsRow inGamePupsRow = powerupsManager.inGamePupsStats.GetRow(result.skillVal);
			result.pupData = new TileData();
			result.pupData.info.intVal = inGamePupsRow.ID;
			result.pupData.info.floatVal = inGamePupsRow.Value;
			result.pupData.info.stringVal = inGamePupsRow.Icon;
		}

		return result;
	}

	public void PrepareNewInGame(Upgrades[] upgradesList, Consumables[] consumablesList) {
		GameStateManager.Instance.ResetState();

		GameStateManager.Instance.SetupInGameSetting(inGameSettingStats.Rows[0]);
		GameStateManager.Instance.SetPlayRankScoreMultiple(PlayerDataManager.GetRankStatsRow ().Multiplier);

		HamsterStatsRow hamsterStats = characterManager.GetSelectedHamsterStatsRow();
		GameStateManager.Instance.SetupHamster (hamsterStats, characterManager.GetSkillStatsRow(hamsterStats.Skill));
		GameStateManager.Instance.SetupSideKick (GetSideKickData());

		GameStateManager.Instance.UpdateUpgradesState(upgradesList);
		GameStateManager.Instance.UpdateConsumablesState(consumablesList);
		GameStateManager.Instance.UpdateInGamePupsState(PowerupsManager.inGamePupsStats);

		PeopleStatsRow[] inGamePeopleData = CollectionManager.GetInGamePeopleData();
		GameStateManager.Instance.SetupPeople(inGamePeopleData, CollectionManager.GetPeopleCollectFlags(inGamePeopleData));

		GameStateManager.Instance.ClearGameRecord();
        GameStateManager.Instance.SaveInGameMultiple();

		GameStateManager.Instance.CurrentStates.playBGM = GameSave.GetInstance().GetGameSettingState(GameGlobal.SettingOption.Music);
		GameStateManager.Instance.CurrentStates.playSFX = GameSave.GetInstance().GetGameSettingState(GameGlobal.SettingOption.SFX);
		GameStateManager.Instance.CurrentStates.switchControl = GameSave.GetInstance().GetGameSettingState(GameGlobal.SettingOption.ControlSwitch);

		GameStateManager.Instance.CurrentStates.currentMission = MissionManager.GetCurrentMission();

		// Show ingame tutorial if there have not completed 
		if (GameSave.GetInstance().InGameTutorialProcess != GameSave.InGameTutState.END) {
			InGameTutorialManager inGameTutorial = Instantiate(inGameTutorialPrefab);
			inGameTutorial.Initialize();
			Debug.Log("PrepareNewInGame InGameTutorialManager Initialized ");
		}
		
    }

	public void UseCurrencyWithLoading(GameCurrency currency, int amount, GameDelegate.BoolDelegate callback) {
        int loadingWindowID = popupController.PopLoading();
        GameSave.UseCurrency(currency, amount, (intVal, success) => {
            callback(success);
            popupController.CloseByID(loadingWindowID);
        });
	}

    public void UsingCoinWithLoading(int coin, GameDelegate.BoolDelegate callback) {
        UseCurrencyWithLoading(GameCurrency.COIN, coin, callback);
	}

    public void UsingCouponWithLoading(int coupon, GameDelegate.BoolDelegate callback) {
        UseCurrencyWithLoading(GameCurrency.COUPON, coupon, callback);
	}

    public void UsingGemWithLoading(int value, GameDelegate.BoolDelegate callback) {
        UseCurrencyWithLoading(GameCurrency.GEM, value, callback);
	}
}
