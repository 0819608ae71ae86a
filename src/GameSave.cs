/*
 * Keeps all player progress in one dictionary saved as JSON in a file under
 * Application.persistentDataPath, encrypted with a key hashed in Awake. Every write serializes and
 * rewrites the whole dictionary. Initialize runs LoadGameSave, a fixed chain of section loaders.
 * Each loader takes its sub-dictionary from PlayerData, fills in defaults and saves when the entry
 * is missing, and reports progress as step/15 through the caller's callback, or a negative code on
 * failure. Some sections save on every change; others set a pending flag and wait for their Save
 * method. The static helpers go through _inst, so Awake must run before any of them.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using MiniJSON;
using UnityEngine;

public class GameSave : MonoBehaviour
{
    #region static values

    /// <summary>
    /// Sub-keys inside the hamster and sidekick records: DATA maps each character id to a
    /// dictionary holding LEVEL, and SELECTED holds the chosen id.
    /// </summary>
    public static string SUBKEY_DATA = "DATA";
    public static string SUBKEY_LEVEL = "LEVEL";
    public static string SUBKEY_SELECTED = "SELECTED";


    /// <summary>
    /// Currency balances are stored as decimal strings under these keys and parsed back by
    /// LoadCurrency.
    /// </summary>
    public static string DATAKEY_COINS = "COINS";
    public static string DATAKEY_COUPONS = "COUPONS";
    public static string DATAKEY_GEMS = "GEMS";

    /// <summary>
    /// Stamina is also stored as a decimal string.
    /// </summary>
    public static string DATAKEY_STAMINA = "STAMINA";
    /// <summary>
    /// Used only when LoadStamina finds no stored stamina. A first run gets startingStaminas from
    /// SetSaveAsDefault instead, so this value applies only if that key is later missing.
    /// </summary>
    public static int DEFAULT_STAMINA = 5;

    /// <summary>
    /// The stored value is a dictionary mapping a shop product id to the number of times it was
    /// bought.
    /// </summary>
    public static string DATAKEY_PURCHASED = "PURCHASED";

    //player rank datakey
    public static string DATAKEY_RANK_DATA = "RANK_DATA";
    /// <summary>
    /// Keys inside the RANK_DATA dictionary; LoadPlayerRankData creates them with rank 1 and exp 0.
    /// </summary>
    public static string PLAYER_RANK = "RANK";
    public static string PLAYER_EXP = "EXP";

    //player upgrades
    public static string DATAKEY_UPGRADES_LEVEL = "UPGRADES_LEVEL";

    //player consumables
    public static string DATAKEY_CONSUMABLES_QTY = "CONSUM_QTY";

    //player Character
    public static string DATAKEY_HAMSTER_DATA = "HAMSTER_DATA";

    /// <summary>
    /// Same layout as the hamster section: a DATA map of id to {LEVEL} plus a SELECTED id, where an
    /// empty string means no sidekick.
    /// </summary>
    public static string DATAKEY_SIDEKICK_DATA = "SIDEKICK_DATA";

    //team / mission data
    public static string DATAKEY_MISSION_DATA = "MISSION_DATA";
    /// <summary>
    /// Mission section keys: the current mission id (empty by default), the reward type (-1 by
    /// default), and a per-MissionType progress map whose entries start at 1.
    /// </summary>
    public static string SUBKEY_CURRENT_MISSION = "CURRENT_MISSION";
    public static string SUBKEY_REWARD_TYPE = "REWARD_TYPE";
    public static string SUBKEY_MISSION_PROCESS = "MISSION_PROCESS";

    //people / story collection data
    public static string DATAKEY_COLLECTION_DATA = "COLLECTION_DATA";
    /// <summary>
    /// Both collection sub-dictionaries are used as sets: an id present as a key means the flag is
    /// on, and its stored value is ignored.
    /// </summary>
    public static string SUBKEY_PEOPLE_COLLECT = "COLLECT";
    public static string SUBKEY_COLLECTION_REWARD = "REWARD";

    //game time
    public static string DATAKEY_GAME_TIME = "GAME_TIME";
    /// <summary>
    /// PLAY_COUNT and MOREGAMES are not created with the other game-time defaults; their properties
    /// return 0 and -1 until first set.
    /// </summary>
    public static string SUBKEY_NUM_OF_PLAY_DAY = "PLAY_DAY";
    public static string SUBKEY_PLAY_COUNT = "PLAY_COUNT";
    public static string SUBKEY_BONUS_GOT_COUNT = "BONUS_GOT";
    public static string SUBKEY_FIRST_PLAY_TIME = "FIRST_PLAY";
    public static string SUBKEY_LAST_PLAY_TIME = "LAST_PLAY";
    public static string SUBKEY_LASTADDSTAMINATIME = "LAST_AST";
    public static string SUBKEY_MOREGAMES = "MOREGAMES";

    /// <summary>
    /// Top-level key whose value is "1" or "0"; see MissionComplete.
    /// </summary>
    public static string MISSION_COMPLETE = "MISSION_COMPLETE";

    //game setting
    public static string DATAKEY_GAME_SETTING = "GAME_SETTING";
    /// <summary>
    /// Keys of the settings dictionary; OPTION_SETTINGS and RATING are themselves nested
    /// dictionaries.
    /// </summary>
    public static string SUBKEY_OPTION_SETTINGS = "OPTION_SETTINGS";
    public static string SUBKEY_RATING = "RATING";
    public static string SUBKEY_PLAYED_OPENING = "PLAYED_OPENING";
    public static string SUBKEY_MENU_TUT_PROCESS = "MENU_TUT_PROCESS";
    public static string SUBKEY_INGAME_TUT_PROCESS = "INGAME_TUT_PROCESS";

    /// <summary>
    /// Settings used when none are stored. Each option value is read as on when greater than 0.
    /// Languages starts at -1 and LoadGameSetting replaces it from the device locale before the
    /// first save.
    /// </summary>
    private static string DEFFAULT_GAME_SETTING =
        "{\"OPTION_SETTINGS\":{\"Music\":1,\"SFX\":1,\"ControlSwitch\":0,\"Notification\":0,\"Languages\":-1},\"RATING\":{\"LastAskRateDay\":0,\"IsRated\":false}}";

    //facebook
    public static string DATAKEY_FACEBOOK = "FACEBOOK";
    /// <summary>
    /// Keys of the FACEBOOK section; UPLOAD_CANCELLED is added only when its property is first set.
    /// </summary>
    public static string SUBKEY_LIKE_FB_PAGE = "LIKE_FB_PAGE";
    public static string SUBKEY_LIKE_FB_PAGE_REWARD_GIVEN = "LIKE_FB_PAGE_REWARD_GIVEN";
    public static string SUBKEY_FB_FRIEND_LIST = "FB_FRIEND_LIST";
    public static string SUBKEY_UPLOAD_CANCELLED = "UPLOAD_CANCELLED";


    //game data
    public static string DATAKEY_GAME_SAVE = "GAME_SAVE";
    /// <summary>
    /// SCORE_DATA holds long-lived scores such as ALL_TIME, while IN_GAME_DATA holds the last run's
    /// results and is replaced by RenewInGameData.
    /// </summary>
    public static string SUBKEY_SCORE_DATA = "SCORE_DATA";
    public static string SUBKEY_IN_GAME_DATA = "IN_GAME_DATA";

    /// <summary>
    /// Member names match the literal keys that the LastGame* properties use in the in-game
    /// dictionary.
    /// </summary>
    public enum IN_GAME_DATA_KEY
    {
        SCORE,
        COIN,
        RUN_DIS,
        STAGE,
        EVENT_OBJECT,
        SCORE_MULTIPLE,
        EXP_MULTIPLE,
        COIN_MULTIPLE,
        COLLECT_PEOPLE
    }

    //iap data
    public static string DATAKEY_IAP_DATA = "IAP_DATA";
    /// <summary>
    /// Keys of the IAP_DATA dictionary; REMOVE_AD is the one read and written by the RemoveAD
    /// property.
    /// </summary>
    public static string SUBKEY_REMOVE_AD = "REMOVE_AD";
    public static string SUBKEY_GEM = "GEM_PACK";
    public static string SUBKEY_COIN = "COIN_PACK";
    public static string SUBKEY_CHEST = "CHEST_PACK";

    /// <summary>
    /// Coin and gem handlers receive the stored balance minus the temporarily reserved amount,
    /// while coupon and stamina handlers receive the raw value.
    /// </summary>
    public event GameDelegate.IntDelegate OnCoinsValueChange;

    public event GameDelegate.IntDelegate OnCouponValueChange;

    public event GameDelegate.IntDelegate OnGemValueChange;

    public event GameDelegate.IntDelegate OnStaminaValueChange;

    public event GameDelegate.IntDelegate OnUpgradesLevelChange;

    /// <summary>
    /// Raised with the consumable type as an int and its new quantity.
    /// </summary>
    public event GameDelegate.DuoIntDelegate OnConsumableQtyChange;

    /// <summary>
    /// Raised each time HighestGameScoreAllTime is set, with the value written.
    /// </summary>
    public event GameDelegate.IntDelegate OnAllTimeHighesScoreChange;


    #endregion

    /// <summary>
    /// Set by the first Awake; GetInstance and every static helper read it, so they fail before
    /// that.
    /// </summary>
    private static GameSave _inst = null;
    /// <summary>
    /// Makes Initialize start the load chain at most once per instance.
    /// </summary>
    private bool m_IsInitialized = false;

    /// <summary>
    /// Not used directly for encryption: Awake hashes it into md5Key, and that hash is the key for
    /// both directions.
    /// </summary>
    private string encryptKey = "ENCRYPT_KEY_PLACEHOLDER";
    /// <summary>
    /// Ends with "/" once Awake has run, so a bare file name can be appended.
    /// </summary>
    private string savePath = string.Empty;
    private string md5Key = string.Empty;

	/// <summary>
	/// Every section lives in this one file; there is no per-section file.
	/// </summary>
	private string PLAYER_DATA_FILE_NAME = "playerData.dat";

    /// <summary>
    /// Each loader assigns these from LoadPlayerData, which returns the very dictionary object held
    /// in PlayerData. So edits made here reach the file with any later save of any key, not only
    /// through the section's own Save method.
    /// </summary>
    Dictionary<string, object> _playerRankData = new Dictionary<string, object>();
    Dictionary<string, object> _gameTimeValues = new Dictionary<string, object>();


    #region Save Local File

    /// <summary>
    /// The result is never null: unreadable or empty content comes back as an empty dictionary, so
    /// a missing file behaves like a new player.
    /// </summary>
    private Dictionary<string, object> LoadData(string fileName)
    {
        String jsonString = LoadDataJson(fileName);
        var dict = JSONUtil.Deserialize(jsonString);
        // Deserialize returns null when the text does not parse to a JSON object.
        if (dict == null)
        {
            return new Dictionary<string, object>();
        }
        else
        {
            return JSONUtil.Deserialize(jsonString);
        }

    }

    /// <summary>
    /// The whole dictionary is serialized and encrypted on every call, however small the change.
    /// </summary>
    private void SaveData(string fileName, Dictionary<string, object> targetData)
    {
        string jsonString = JSONUtil.Serialize(targetData);
        SaveDataJson(fileName, jsonString);
    }

    /// <summary>
    /// Turns the file into JSON text: "{}" for a missing or empty file or the literal "null". Text
    /// starting with '{' or '[' is returned unchanged as plain JSON; anything else is decrypted
    /// with md5Key.
    /// </summary>
    private string LoadDataJson(string fileName)
    {
        string str = FileIO.ReadFileToStrings(savePath + fileName);
        if (string.IsNullOrEmpty(str) || str == "null")
        {
            return "{}";
        }
        // Because saves always encrypt, a plain JSON file is read once as-is and stored encrypted
        // from its next save on.
        if (str[0] == '{' || str[0] == '[')
        {
            return str;
        }
        return EncryptTools.Decrypt(str, md5Key);
    }

    /// <summary>
    /// Uses the same md5Key as LoadDataJson, so a file can only be read back with the encryptKey it
    /// was written with.
    /// </summary>
    private void SaveDataJson(string fileName, string jsonString)
    {
        var data = EncryptTools.Encrypt(jsonString, md5Key);
        FileIO.WriteStringToFile(savePath + fileName, data, false);
    }

	/// <summary>
	/// Removes the save file from disk; cached section fields such as _coins or _upgLevelValues
	/// stay as they are until reloaded.
	/// </summary>
	public void DeletePlayerDataFile(){
		FileIO.DeleteFile (savePath + PLAYER_DATA_FILE_NAME);
		// The next access reads the file again, so a later save does not write the old data back.
		playerData = null;
	}

	/// <summary>
	/// Null until first read and again after DeletePlayerDataFile; the property reloads it on
	/// demand.
	/// </summary>
	private Dictionary<string, object> playerData;
	/// <summary>
	/// Lazy: the first read loads and decrypts the file. The setter replaces the in-memory
	/// dictionary without saving.
	/// </summary>
	public Dictionary<string, object> PlayerData
	{
		get
		{
			if (playerData == null)
				ReloadPlayerData();
			return playerData;
		}
		set
		{
			playerData = value;
		}
	}

	/// <summary>
	/// Goes through the PlayerData setter, which stores the freshly loaded dictionary in
	/// playerData.
	/// </summary>
	private void ReloadPlayerData(){
		PlayerData = LoadData(PLAYER_DATA_FILE_NAME);
	}

	/// <summary>
	/// Writes the current in-memory dictionary, including every section dictionary it holds, back
	/// to disk.
	/// </summary>
	private void SaveLocalData(){
		SaveData(PLAYER_DATA_FILE_NAME, PlayerData);
	}

    /// <summary>
    /// Stores data under tag in memory and then rewrites the whole file. A call that changes three
    /// keys therefore costs three full writes. Throws if no instance has run Awake.
    /// </summary>
    public static void SavePlayerData(string tag, object data)
    {
        _inst.PlayerData[tag] = data;
        GetInstance().SaveLocalData();
    }

    /// <summary>
    /// Returns null when the tag is missing. The stored value must be a string, since the generic
    /// cast below throws for any other type.
    /// </summary>
    public static string LoadPlayerData(string tag)
    {
        return LoadPlayerData<string>(tag, null);
    }

    /// <summary>
    /// A plain cast with no conversion. Numbers read back from JSON keep the parser's own type, so
    /// callers that need an int ask for object and run Convert.ToInt32 on the result, as
    /// TempUsedCoins does.
    /// </summary>
    public static T LoadPlayerData<T>(string tag, T defaultVal)
    {
        if (GetInstance().PlayerData.ContainsKey(tag))
        {
            return (T) GetInstance().PlayerData[tag];
        }

        return defaultVal;
    }

    #endregion

    #region initialize

    /// <summary>
    /// Returns null until some GameSave has run Awake.
    /// </summary>
    public static GameSave GetInstance()
    {
        return _inst;
    }

    /// <summary>
    /// Runs before any file access can work, because savePath and md5Key are empty until the lines
    /// below.
    /// </summary>
    void Awake()
    {
        // A second GameSave in a loaded scene destroys its own GameObject at once, so only the
        // first survives scene loads as _inst.
        if (_inst != null)
        {
            DestroyImmediate(gameObject);
        } else
        {
            DontDestroyOnLoad(gameObject);
            _inst = this;
        }
        
        // A relative name such as playerData.dat becomes persistentDataPath + "/playerData.dat".
        savePath = Application.persistentDataPath + "/";
        md5Key = EncryptTools.Md5Sum(encryptKey);
    }

    /// <summary>
    /// Written to the file by SetSaveAsDefault on a first run; the serialized fields can be edited
    /// in the Inspector.
    /// </summary>
    [SerializeField]
    private int startingCoins = 3000;
    [SerializeField]
    private int startingCoupons = 0;
    [SerializeField]
    private int startingGems = 0;
    [SerializeField]
    private int startingStaminas = 30;

    /// <summary>
    /// The callback receives progress from 0 to 1 as the chain runs, or a negative step code on
    /// failure. The flag is set once the chain has been started, so a second call never restarts
    /// it, even after a failure.
    /// </summary>
    public void Initialize(GameDelegate.FloatDelegate callback)
    {
        OnSceneDebug.Log("GameSave Initialize:" + m_IsInitialized);
        if (!m_IsInitialized)
        {
            LoadGameSave(LOAD_PROCESS.START, callback);
            m_IsInitialized = true;
        }
        else
        {
          
        }
    }

    /// <summary>
    /// Each value is both the progress numerator and the failure code: GEM is 2, GAMECOIN 3, and so
    /// on up to FACEBOOK 14 and SUCCESS 15. Value 1 is skipped, so reordering or inserting members
    /// changes both progress and codes.
    /// </summary>
    private enum LOAD_PROCESS
    {
        START,
        
        GEM = 2,
        GAMECOIN,
        GAMECOUPON,
        STAMINA,
        RANK_DATA,
        HAMSTER_DATA,
        SIDEKICK_DATA,
        UPGRADE_LEVEL,
        CONSUMABLES_QTY,
        MISSION_DATA,
        COLLECTION,
        GAMETIME,
        FACEBOOK,
        SUCCESS
    }

    /// <summary>
    /// Each case reports its own value divided by 15 and then calls the next case from inside its
    /// loader's success callback, so steps run strictly in order. For example, GAMECOIN reports
    /// 3/15 = 0.2. A failing step reports the negative of its value, for example -7 for
    /// HAMSTER_DATA, and stops the chain.
    /// </summary>
    void LoadGameSave(LOAD_PROCESS loadprocess, GameDelegate.FloatDelegate callback)
    {
        switch (loadprocess)
        {
            // START seeds default values for a new player before any step reads them, then reports
            // 0/15 = 0.
            case LOAD_PROCESS.START:

                ReportPlayedBefore();
                callback((int) loadprocess/15f);
                LoadGameSave(LOAD_PROCESS.GEM, callback);
                break;
            case LOAD_PROCESS.GEM:
                // The callback overload of LoadCurrency returns the stored value and true. SetGems
                // caches it and raises OnGemValueChange.
                LoadCurrency(GameCurrency.GEM, (intValue, success) =>
                {
                    if (success)
                    {
                        _inst.SetGems(intValue);
                        callback((int) loadprocess/15f);
                        LoadGameSave(LOAD_PROCESS.GAMECOIN, callback);
                    }
                    else
                    {
                        callback(-2);
                    }
                });

                break;
            case LOAD_PROCESS.GAMECOIN:
                LoadCurrency(GameCurrency.COIN, (intValue, success) =>
                {
                    if (success)
                    {
                        _inst.SetCoins(intValue);
                        callback((int) loadprocess/15f);
                        LoadGameSave(LOAD_PROCESS.GAMECOUPON, callback);
                    }
                    else
                    {
                        callback(-3);
                    }
                });

                break;
            case LOAD_PROCESS.GAMECOUPON:
                LoadCurrency(GameCurrency.COUPON, (intValue, success) =>
                {
                    if (success)
                    {
                        _inst.SetCoupons(intValue);
                        callback((int) loadprocess/15f);
                        LoadGameSave(LOAD_PROCESS.STAMINA, callback);
                    }
                    else
                    {
                        callback(-4);
                    }
                });

                break;
            // LoadStamina stores the value itself, so this case only advances the chain; its
            // callback comes from LoadExStaminaSlot.
            case LOAD_PROCESS.STAMINA:
                LoadStamina(
                    (intValue, success) => {
                        if (success) {
                            callback((int)loadprocess / 15f);
                            LoadGameSave(LOAD_PROCESS.RANK_DATA, callback);
                        }
                        else
                        {
                            callback(-5);
                        }
                    });

                break;
            case LOAD_PROCESS.RANK_DATA:
                LoadPlayerRankData((success) =>
                {
                    if (success)
                    {
                        callback((int)loadprocess / 15f);
                        LoadGameSave(LOAD_PROCESS.HAMSTER_DATA, callback);
                    }
                    else
                    {
                        callback(-6);
                    }
                });

                break;
            // Hamster data must be loaded before SelectedHamster or GetHamsterLevel are used,
            // since both index _hamsterDataValues directly.
            case LOAD_PROCESS.HAMSTER_DATA:
                LoadHamsterLevelData((success) =>
                {
                    if (success)
                    {
                        callback((int)loadprocess / 15f);
                        LoadGameSave(LOAD_PROCESS.SIDEKICK_DATA, callback);
                    }
                    else
                    {
                        callback(-7);
                    }
                });

                break;
            case LOAD_PROCESS.SIDEKICK_DATA:
                LoadSidekickLevelData((success) =>
                {
                    if (success)
                    {
                        callback((int)loadprocess / 15f);
                        LoadGameSave(LOAD_PROCESS.UPGRADE_LEVEL, callback);
                    }
                    else
                    {
                        callback(-8);
                    }
                });

                break;
            case LOAD_PROCESS.UPGRADE_LEVEL:

                LoadUpgradesLevelValues((success) =>
                {
                    if (success)
                    {
                        callback((int)loadprocess / 15f);
                        LoadGameSave(LOAD_PROCESS.CONSUMABLES_QTY, callback);
                    }
                    else
                    {
                        callback(-9);
                    }
                });

                break;
            case LOAD_PROCESS.CONSUMABLES_QTY:
                LoadConsumablesQtyValues((success) =>
                {
                    if (success)
                    {
                        callback((int)loadprocess / 15f);
                        LoadGameSave(LOAD_PROCESS.MISSION_DATA, callback);
                    }
                    else
                    {
                        callback(-10);
                    }
                });

                break;
            case LOAD_PROCESS.MISSION_DATA:
                LoadMissionData((success) =>
                {
                    if (success)
                    {
                        callback((int)loadprocess / 15f);
                        LoadGameSave(LOAD_PROCESS.COLLECTION, callback);
                    }
                    else
                    {
                        callback(-11);
                    }
                });

                break;
            case LOAD_PROCESS.COLLECTION:
                LoadCollectionData((success) =>
                {
                    if (success)
                    {
                        callback((int)loadprocess / 15f);
                        LoadGameSave(LOAD_PROCESS.GAMETIME, callback);
                    }
                    else
                    {
                        callback(-12);
                    }
                });

                break;
            // When game-time data already exists, the loader passes this callback on to
            // GameTimeManager.CountPlayDay, which decides when and with what result the chain
            // continues.
            case LOAD_PROCESS.GAMETIME:
                LoadGameTimeData((success) =>
                {
                    if (success)
                    {
                        callback((int)loadprocess / 15f);
                        LoadGameSave(LOAD_PROCESS.FACEBOOK, callback);
                    }
                    else
                    {
                        callback(-13);
                    }
                });

                break;
            case LOAD_PROCESS.FACEBOOK:
                LoadFacebookData((success) =>
                {
                    if (success)
                    {
                        callback((int)loadprocess / 15f);
                        LoadGameSave(LOAD_PROCESS.SUCCESS, callback);
                    }
                    else
                    {
                        callback(-14);
                    }
                });

                break;
            // Final step: it derives the tutorial flag, loads the game-save section, and reports
            // 15/15 = 1.
            case LOAD_PROCESS.SUCCESS:

			// Both tutorial states come from _gameSettingValues. If LoadGameSetting has not run
			// yet, both getters return NONE and the flag stays false.
			isTutorialPassed = MenuTutorialProcess == MenuTutorialState.END && InGameTutorialProcess == InGameTutState.END;
			LoadLocalGameSave ();
                callback((int) loadprocess/15f);
                loadprocess = LOAD_PROCESS.SUCCESS;
                break;
        }
    }


    /// <summary>
    /// The marker is the string "true". A missing or different value means a first run, so defaults
    /// are written before the marker to make every later step find them.
    /// </summary>
    void ReportPlayedBefore()
    {
        if (LoadPlayerData(DATAKEY_IS_PLAYED_BEFORE) != "true")
        {
            SetSaveAsDefault();
            SavePlayerData(DATAKEY_IS_PLAYED_BEFORE, "true");
        }
    }

	private string DATAKEY_IS_PLAYED_BEFORE = "ISPLAYEDBEFORE";
	private string DATAKEY_EXSTAMINASLOT = "EXSTAMINASLOT";
	private string DATAKEY_UNLIMITSTAMINA = "UNLIMITSTAMINA";
    /// <summary>
    /// Writes starting balances as strings, one full file write each. The two tutorial setters then
    /// save the settings dictionary with NONE in both tutorial entries.
    /// </summary>
    void SetSaveAsDefault()
    {
        OnSceneDebug.Log("Set Default Save Values");
        Debug.Log("Set Default Save Values");

        SavePlayerData(DATAKEY_COINS, GetInstance().startingCoins.ToString());
        SavePlayerData(DATAKEY_COUPONS, GetInstance().startingCoupons.ToString());
        SavePlayerData(DATAKEY_GEMS, GetInstance().startingGems.ToString());
        SavePlayerData(DATAKEY_STAMINA, GetInstance().startingStaminas.ToString());
        GetInstance().InGameTutorialProcess = InGameTutState.NONE;
        GetInstance().MenuTutorialProcess = MenuTutorialState.NONE;
    }

    #endregion

    #region Currency

    /// <summary>
    /// LoadCurrency
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static int LoadCurrency(GameCurrency type)
    {
        // COIN is the fallback key, so a type not listed below reads the coin balance.
        string key = DATAKEY_COINS;
        int currencyNum = 0;

        switch (type)
        {
            case GameCurrency.COIN:
                key = DATAKEY_COINS;
                break;
            case GameCurrency.COUPON:
                key = DATAKEY_COUPONS;
                break;
            case GameCurrency.GEM:
                key = DATAKEY_GEMS;
                break;
        }

        try
        {
            // Reads the stored string, not the cached field. Convert.ToInt32 turns a null string
            // into 0, and non-numeric text is caught below as 0. A value outside the int range
            // throws OverflowException, which this method does not catch.
            currencyNum = Convert.ToInt32(LoadPlayerData(key));
        }
        catch (FormatException fe)
        {
            currencyNum = 0;
        }

        return currencyNum;
    }

    /// <summary>
    /// LoadCurrency
    /// </summary>
    /// <param name="type"></param>
    /// <param name="callback"></param>
    public static void LoadCurrency(GameCurrency type, ServerIntDelegate callback)
    {
        // Synchronous: the callback runs before this method returns and always receives true.
        callback(LoadCurrency(type), true);
    }

    /// <summary>
    /// UseCurrency
    /// </summary>
    /// <param name="type"></param>
    /// <param name="num"></param>
    /// <returns></returns>
    public static bool UseCurrency(GameCurrency type, int num)
    {
        // Checks the stored balance without subtracting temporary reservations. With 3000 coins,
        // using 500 saves 2500 and returns true; using 4000 changes nothing and returns false. A
        // negative num passes the check and raises the balance.
        int total = LoadCurrency(type);
        if (total >= num)
        {
            total -= num;
            GetInstance().SetAndSaveCurrency(type, total);
            return true;
        } else
        {
            Debug.Log("[UseCurrency] TryParse unsuccess currency:" + total + " use num:" + num);
        }
        return false;
    }


    /// <summary>
    /// UseCurrency
    /// </summary>
    /// <param name="type"></param>
    /// <param name="num"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    public static void UseCurrency(GameCurrency type, int num, ServerIntDelegate callback)
    {
        // A zero cost returns GetCurrency, which for coins and gems is the balance minus the
        // temporary reservation, not the stored figure read on the other path. With 3000 stored
        // and 300 reserved, this returns 2300.
        if (num == 0)
        {
            callback(GetInstance().GetCurrency(type), true);
            return;
        }

        // The callback receives the remaining balance and true, or the unchanged balance and false
        // when funds are short.
        LoadCurrency(type, (value, loaded) =>
        {
            if (loaded)
            {
                int total = value;
                if (total >= num)
                {
                    total -= num;
                    GetInstance().SetAndSaveCurrency(type, total);
                    callback(total, true);

                }
                else
                {
                    Debug.Log("[UseCurrency] TryParse unsuccess currency:" + total + " use num:" + num);
                    callback(total, false);
                }
            }
            else
            {
                callback(0, loaded);
            }
        });
    }

    /// <summary>
    /// AddCurrency
    /// </summary>
    /// <param name="type"></param>
    /// <param name="num"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    public static void AddCurrency(GameCurrency type, int num, ServerIntDelegate callback)
    {
        // Starts from the cached Coins, Coupons or Gems rather than the file, so it depends on the
        // load chain having set those fields. With Coins at 2500, adding 100 saves 2600 and passes
        // 2600 to the callback.
        string key = DATAKEY_COINS;
        int net = 0;
        switch (type)
        {
            case GameCurrency.COIN:
                key = DATAKEY_COINS;
                net = GetInstance().Coins;
                break;
            case GameCurrency.COUPON:
                key = DATAKEY_COUPONS;
                net = GetInstance().Coupons;
                break;
            case GameCurrency.GEM:
                key = DATAKEY_GEMS;
                net = GetInstance().Gems;
                break;
        }

        net += num;
        GetInstance().SetAndSaveCurrency(type, net);
        callback(net, true);
    }

    /// <summary>
    /// AddCurrency
    /// </summary>
    /// <param name="type"></param>
    /// <param name="num"></param>
    /// <returns></returns>
    public static void AddCurrency(GameCurrency type, int num)
    {
        // Same arithmetic as the callback overload, without the callback.
        string key = DATAKEY_COINS;
        int net = 0;
        switch (type)
        {
            case GameCurrency.COIN:
                key = DATAKEY_COINS;
                net = GetInstance().Coins;
                break;
            case GameCurrency.COUPON:
                key = DATAKEY_COUPONS;
                net = GetInstance().Coupons;
                break;
            case GameCurrency.GEM:
                key = DATAKEY_GEMS;
                net = GetInstance().Gems;
                break;
        }

        net += num;
        GetInstance().SetAndSaveCurrency(type, net);
    }

    /// <summary>
    /// The string is saved before the cache is updated and the change event raised, so listeners
    /// see a value already on disk. A type outside the three cases does nothing.
    /// </summary>
    public void SetAndSaveCurrency(GameCurrency type, int value)
    {
        switch (type)
        {
            case GameCurrency.COIN:
                SavePlayerData(DATAKEY_COINS, value.ToString());
                SetCoins(value);
                break;
            case GameCurrency.COUPON:
                SavePlayerData(DATAKEY_COUPONS, value.ToString());
                SetCoupons(value);
                break;
            case GameCurrency.GEM:
                SavePlayerData(DATAKEY_GEMS, value.ToString());
                SetGems(value);
                break;
        }
    }


    #region Coins

    /// <summary>
    /// Spendable coins: the cached balance minus the amount reserved for pending purchases, for
    /// example 2600 - 300 = 2300. Reading TempUsedCoins may first load it from the file.
    /// </summary>
    public int TotalCoins
    {
        get
        {
            return _coins - TempUsedCoins;
        }
    }
     
    [SerializeField]
    private int _coins = 0;

    public int Coins
    {
        get
        {
            OnSceneDebug.Log("GameSave Coins:" + _coins);
            return _coins;
        }
    }

    /// <summary>
    /// Updates only the cache. The event gets the spendable amount, so a listener shows 2300 rather
    /// than 2600 when 300 are reserved.
    /// </summary>
    public void SetCoins(int val)
    {
        _coins = val;
        OnSceneDebug.Log("GameSave SetCoins:" + _coins);
        if (OnCoinsValueChange != null)
        {
            OnCoinsValueChange(_coins - TempUsedCoins);
        }
    }

    /// <summary>
    /// A shortcut that saves the string, updates the cache and raises the event.
    /// </summary>
    public void SetAndSaveCoins(int value)
    {
        SetAndSaveCurrency(GameCurrency.COIN, value);
    }
    #endregion

    #region Coupons

    [SerializeField]
    private int _coupon = 0;

    public int Coupons
    {
        get
        {
            OnSceneDebug.Log("GameSave Coupons:" + _coupon);
            return _coupon;
        }
    }

    /// <summary>
    /// Memory only; use SetAndSaveCoupons to persist as well.
    /// </summary>
    public void SetCoupons(int val)
    {
        _coupon = val;
        OnSceneDebug.Log("GameSave SetCoupons:" + _coupon);
        if (OnCouponValueChange != null)
        {
            OnCouponValueChange(_coupon);
        }
    }

    public void SetAndSaveCoupons(int value)
    {
        SetAndSaveCurrency(GameCurrency.COUPON, value);
    }

    /// <summary>
    /// Saves and caches without raising OnCouponValueChange, so listeners keep showing the old
    /// value.
    /// </summary>
    public void SetAndSaveCouponsQuietly(int value)
    {
        _coupon = value;
        SavePlayerData(DATAKEY_COUPONS, value.ToString());
    }
    #endregion

    #region Gems

    /// <summary>
    /// Spendable gems, computed the same way as TotalCoins.
    /// </summary>
    public int TotalGems
    {
        get
        {
            return _gems - TempUsedGems;
        }
    }
    [SerializeField]
    private int _gems = 0;

    public int Gems
    {
        get
        {
            OnSceneDebug.Log("GameSave Coupons:" + _gems);
            return _gems;
        }
    }

    /// <summary>
    /// Memory only; the event receives the gem balance minus the reservation.
    /// </summary>
    public void SetGems(int val)
    {
        _gems = val;
        OnSceneDebug.Log("GameSave SetCoupons:" + _gems);
        if (OnGemValueChange != null)
        {
            OnGemValueChange(_gems - TempUsedGems);
        }
    }

    public void SetAndSaveGems(int value)
    {
        SetAndSaveCurrency(GameCurrency.GEM, value);
    }

    /// <summary>
    /// Saves and caches without raising OnGemValueChange.
    /// </summary>
    public void SetAndSaveGemsQuietly(int value)
    {
        _gems = value;
        SavePlayerData(DATAKEY_GEMS, value.ToString());
    }


    #endregion

    /// <summary>
    /// Coins and gems are reported net of reservations, coupons as stored; any other value throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    internal int GetCurrency(GameCurrency currencyType)
    {
        switch (currencyType)
        {
            case GameCurrency.COIN:
                return TotalCoins;
            case GameCurrency.COUPON:
                return Coupons;
            case GameCurrency.GEM:
                return TotalGems;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    #endregion

    #region Energy / Stamina

    /// <summary>
    /// A missing value is replaced by DEFAULT_STAMINA (5) and saved. A numeric value is saved
    /// again, which raises OnStaminaValueChange. In both cases LoadExStaminaSlot makes the single
    /// callback. Non-numeric text reports 0 and false, and the slot flags are then not loaded.
    /// </summary>
    public static void LoadStamina(ServerIntDelegate callback)
    {
        string str = LoadPlayerData(DATAKEY_STAMINA);

        int intValue = 0;
        if (string.IsNullOrEmpty(str))
        {
            Debug.Log("LoadStamina IsNullOrEmpty = " + str);
            GetInstance().SetAndSaveStamina(DEFAULT_STAMINA);
            GameSave.GetInstance().LoadExStaminaSlot(callback);
        }

        else if (int.TryParse(str, out intValue))
        {
            GetInstance().SetAndSaveStamina(intValue);
            GameSave.GetInstance().LoadExStaminaSlot(callback);
        } else
        {
            callback(intValue, false);
        }

    }

    /// <summary>
    /// With unlimited stamina it reports 999 and true without touching the stored value. A null
    /// callback is allowed.
    /// </summary>
    public void UseStamina(int num, ServerIntDelegate callback)
    {
        if (IsUnlimitedStamina)
        {
            callback(999, true);
            return;
        }

        // At or above GameTimeManager.MaxHeart, the last-add time is reset to now and the
        // game-time section saved before spending, so the next refill is timed from this use.
        if (Stamina >= GameTimeManager.MaxHeart)
        {
            OnSceneDebug.Log("GameSave.UseStamina() [Reset Timer]");
            Debug.Log("GameSave.UseStamina() [Reset Timer]");

            LastAddStaminaTime = GameTimeManager.GetTime();
            GameSave.GetInstance().SaveGameTimeData();
        }

        int currentStamina = 0;
        // The stored string is the source, not _stamina; a missing value reads as 0, because
        // Convert.ToInt32 of a null string is 0.
        currentStamina = Convert.ToInt32(LoadPlayerData(DATAKEY_STAMINA));
        OnSceneDebug.Log("[GameSave.UseStamina]");
        Debug.Log("[GameSave.UseStamina]");


        // With 5 stored and num 1, 4 is saved and GameTimeManager.ProcessAddHeart runs before the
        // callback gets 4 and true. With 0 stored, nothing changes and the callback gets 0 and
        // false.
        if (currentStamina >= num)
        {
            currentStamina -= num;
            SetAndSaveStamina(currentStamina);
            GameTimeManager.ProcessAddHeart();
            if (callback != null) callback(currentStamina, true);
        } else
        {
            if (callback != null) callback(currentStamina, false);
        }
    }

    /// <summary>
    /// No upper limit is applied here: 4 stored plus 2 saves 6, even above MaxHeart. A missing
    /// value counts as 0.
    /// </summary>
    public static void AddStamina(int num, ServerIntDelegate callback = null)
    {
        int currentStamina = 0;
        currentStamina = Convert.ToInt32(LoadPlayerData(DATAKEY_STAMINA));
        OnSceneDebug.Log("[GameSave.UseStamina]");
        Debug.Log("[GameSave.UseStamina]");

        currentStamina = currentStamina + num;
        GetInstance().SetAndSaveStamina(currentStamina);
        if (callback != null) callback(currentStamina, true);
    }

    /// <summary>
    /// The cache filled by SetStamina and SetAndSaveStamina; UseStamina and AddStamina read the
    /// file instead.
    /// </summary>
    [SerializeField]
    private int _stamina;

    public int Stamina
    {
        get
        {
            return _stamina;
        }
    }

    /// <summary>
    /// Memory only; nothing is written to the file.
    /// </summary>
    public void SetStamina(int val)
    {
        _stamina = val;
        OnSceneDebug.Log("GameSave SetStamina:" + _stamina);

        if (OnStaminaValueChange != null)
        {
            OnStaminaValueChange(_stamina);
        }
    }

    /// <summary>
    /// Writes the string form of the value and raises OnStaminaValueChange.
    /// </summary>
    public void SetAndSaveStamina(int value)
    {
        _stamina = value;
        SavePlayerData(DATAKEY_STAMINA, value.ToString());
        OnSceneDebug.Log("GameSave SetStamina:" + _stamina);

        if (OnStaminaValueChange != null)
        {
            OnStaminaValueChange( _stamina);
        }
    }

	/// <summary>
	/// Loaded by LoadExStaminaSlot; stored as the text of a bool, "True" or "False".
	/// </summary>
	[SerializeField]
    private bool _exStaminaSlot;

    public bool ExStaminaSlot
    {
        get
        {
            return _exStaminaSlot;
        }
    }

    /// <summary>
    /// Persists the flag and raises OnStaminaValueChange with the unchanged stamina, so listeners
    /// can react to the slot change.
    /// </summary>
    public void UnlockExStaminaSlot()
    {
        _exStaminaSlot = true;
        SavePlayerData(DATAKEY_EXSTAMINASLOT, _exStaminaSlot.ToString());

        if (OnStaminaValueChange != null)
        {
            OnStaminaValueChange(_stamina);
        }
    }

    /// <summary>
    /// When true, UseStamina accepts every request without spending.
    /// </summary>
    [SerializeField]
    private bool _unlimitedStamina;
    public bool IsUnlimitedStamina
    {
        get
        {
            return _unlimitedStamina;
        }
    }

    /// <summary>
    /// Stores 999 as the stamina value too, so code reading Stamina sees a large number as well.
    /// </summary>
    internal void UnlimitStamina()
    {
        _unlimitedStamina = true;
        SetAndSaveStamina(999);
        SavePlayerData(DATAKEY_UNLIMITSTAMINA, _unlimitedStamina.ToString());
    }

    /// <summary>
    /// Loads the two stamina flags. A missing flag becomes false and is saved. bool.TryParse
    /// accepts "True"/"False" in any letter case. Other text marks failure but loading continues,
    /// so the callback runs exactly once with the current Stamina.
    /// </summary>
    void LoadExStaminaSlot(ServerIntDelegate callback)
    {
        bool success = true;
        string exStaminaSlotStr = LoadPlayerData(DATAKEY_EXSTAMINASLOT);

        bool exStaminaSlot = false;
        if (string.IsNullOrEmpty(exStaminaSlotStr))
        {
            _exStaminaSlot = false;
            GameSave.SavePlayerData(DATAKEY_EXSTAMINASLOT, _exStaminaSlot.ToString());
        }

        else if (bool.TryParse(exStaminaSlotStr, out exStaminaSlot))
        {
            _exStaminaSlot = exStaminaSlot;
        }
        else
        {
            success = false;
        }

        string unlimitDataStr = LoadPlayerData(DATAKEY_UNLIMITSTAMINA);

        bool unlimitData = false;
        if (string.IsNullOrEmpty(unlimitDataStr))
        {
            _unlimitedStamina = false;
            GameSave.SavePlayerData(DATAKEY_UNLIMITSTAMINA, _unlimitedStamina.ToString());
        }

        else if (bool.TryParse(unlimitDataStr, out unlimitData))
        {
            _unlimitedStamina = unlimitData;
        }
        else
        {
            success = false;
        }

        callback(Stamina, success);
    }
    #endregion

    #region Purchased

    /// <summary>
    /// Null until one of the purchase methods loads it. After that it is the same dictionary object
    /// that PlayerData holds.
    /// </summary>
    private Dictionary<string, object> _shopPurchasedData;

    /// <summary>
    /// Count is per id: an absent id is stored as 1, and a stored 2 becomes 3. Convert.ToInt32
    /// copes with whatever numeric type JSON produced. Each call saves the whole file.
    /// </summary>
    public void AddProductPurchasedCount(string id)
    {
        if (_shopPurchasedData == null)
        {
            _shopPurchasedData = LoadPlayerData(DATAKEY_PURCHASED, (Dictionary<string, object>)null);

        }

        if (_shopPurchasedData == null)
        {
            _shopPurchasedData = new Dictionary<string, object>();
            _shopPurchasedData[id] = 1;

            SavePlayerData(DATAKEY_PURCHASED, _shopPurchasedData);
        }
        else
        {
            int num = 0;
            if (_shopPurchasedData.ContainsKey(id))
            {
                num = Convert.ToInt32(_shopPurchasedData[id]);
            }

            num += 1;
            _shopPurchasedData[id] = num;

            SavePlayerData(DATAKEY_PURCHASED, _shopPurchasedData);
        }
    }

    /// <summary>
    /// Returns 0 both when the id was never bought and when no purchase data exists at all.
    /// </summary>
    public int GetProductPruchasedCount(string id)
    {
        if (_shopPurchasedData == null)
        {
            _shopPurchasedData = LoadPlayerData(DATAKEY_PURCHASED, (Dictionary<string, object>)null);

        }

        if (_shopPurchasedData != null)
        {
            if (_shopPurchasedData.ContainsKey(id))
            {
                return Convert.ToInt32(_shopPurchasedData[id]);
            }
            return 0;
        }

        return 0;
    }

    /// <summary>
    /// True for any id present as a key, whatever its count.
    /// </summary>
    public bool IsShopProductPurchased(string id)
    {
        if (_shopPurchasedData == null)
        {
            _shopPurchasedData = LoadPlayerData(DATAKEY_PURCHASED, (Dictionary<string, object>)null);

        }

        if (_shopPurchasedData != null)
        {
            if (_shopPurchasedData.ContainsKey(id))
            {
                return true;
            }
            return false;
        }

        return false;
    }


    #endregion

    #region Rank

    /// <summary>
    /// LoadPlayerRankData
    /// </summary>
    /// <param name="callback"></param>
    public void LoadPlayerRankData(GameDelegate.BoolDelegate callback)
    {
        // Missing data is created as rank 1 and exp 0 and saved. Existing data is used as stored
        // without checking its keys. The callback always gets true.
        _playerRankData = LoadPlayerData(DATAKEY_RANK_DATA, (Dictionary<string, object>)null);
        
        if (_playerRankData == null)
        {
            _playerRankData = new Dictionary<string, object>();
            _playerRankData.Add(PLAYER_RANK, 1);
            _playerRankData.Add(PLAYER_EXP, 0);

            SavePlayerData(DATAKEY_RANK_DATA, _playerRankData);
            callback(true);
        }
        else
        {
            callback(true);
        }
    }

    /// <summary>
    /// Returns -1 when rank data is absent or lacks the RANK key, so -1 means "not loaded" rather
    /// than a real rank.
    /// </summary>
    public int PlayerRank
    {
        get
        {
            if (_playerRankData == null || _playerRankData.Count == 0 || !_playerRankData.ContainsKey(PLAYER_RANK))
            {
                return -1;
            }
            else
            {
                return Convert.ToInt32(_playerRankData[PLAYER_RANK]);
            }
        }
    }

    /// <summary>
    /// Returns -1 under the same conditions as PlayerRank.
    /// </summary>
    public int PlayerExp
    {
        get
        {
            if (_playerRankData == null || _playerRankData.Count == 0 || !_playerRankData.ContainsKey(PLAYER_EXP))
            {
                return -1;
            }
            else
            {
                return Convert.ToInt32(_playerRankData[PLAYER_EXP]);
            }
        }
    }

    /// <summary>
    /// Reloads the section first, then overwrites both values and saves the file, so rank and exp
    /// always change together.
    /// </summary>
    public void SetPlayerRankData(int rank, int exp, GameDelegate.BoolDelegate callback)
    {
        LoadPlayerRankData((success) =>
        {
            if (success)
            {
                if(_playerRankData != null)
                {
                    _playerRankData[PLAYER_RANK] = rank;
                    _playerRankData[PLAYER_EXP] = exp;

                    SavePlayerData(DATAKEY_RANK_DATA, _playerRankData);
                }
                
                callback(true);
            }
            else
            {
                callback(false);
            }
        });
    }
    #endregion

    #region Upgrades

    /// <summary>
    /// LoadUpgradesLevelValues
    /// </summary>
    /// <param name="callback"></param>
    public void LoadUpgradesLevelValues(GameDelegate.BoolDelegate callback)
    {
        // A missing or empty section gets one entry per UpgradesType name, all at level 1, and is
        // saved. A non-empty section is kept as it is, so names added to the enum later have no
        // entry. The callback always gets true.
        _upgLevelValues = LoadPlayerData(DATAKEY_UPGRADES_LEVEL, (Dictionary<string, object>)null);
        
        if (_upgLevelValues == null)
        {
            _upgLevelValues = new Dictionary<string, object>();
        }

        if(_upgLevelValues.Count == 0)
        {
            if (_upgLevelValues.Count == 0)
            {
                string[] names = Enum.GetNames(typeof(UpgradesType));

                for (int i = 0; i < names.Length; i++)
                {
                    string typeName = names[i];
                    _upgLevelValues.Add(typeName, 1);
                }

                SavePlayerData(DATAKEY_UPGRADES_LEVEL, _upgLevelValues);
                callback(true);
            }
            else
            {
                callback(true);
            }
        }
        else
        {
            callback(true);
        }        
    }

    public int GetUpgradesLevel(UpgradesType type, bool countTempBuy = true)
    {       
        // Keys are enum names, not numeric values, so renaming an UpgradesType member breaks its
        // link to saved levels.
        string typeName = Enum.GetName(typeof(UpgradesType), type);

        // Returns -1 for an unknown name.
        if (_upgLevelValues.Count == 0 || !_upgLevelValues.ContainsKey(typeName))
        {
            return -1;
        }

        return Convert.ToInt32(_upgLevelValues[typeName]);
    }

    /// <summary>
    /// Reloads, raises the level by one (for example 3 to 4), saves, and raises
    /// OnUpgradesLevelChange with the type as an int before the callback. A name missing from the
    /// section throws InvalidOperationException.
    /// </summary>
    public void AddUpgradesLevel(UpgradesType type, GameDelegate.BoolDelegate callback)
    {
        LoadUpgradesLevelValues((loadSuccess)=>
        {
            if (loadSuccess)
            {
                string typeName = Enum.GetName(typeof(UpgradesType), type);

                if (_upgLevelValues.Count == 0 || !_upgLevelValues.ContainsKey(typeName))
                {
                    throw new InvalidOperationException();
                }

                int currentLevel = Convert.ToInt32(_upgLevelValues[typeName]) + 1;

                _upgLevelValues[Enum.GetName(typeof(UpgradesType), type)] = currentLevel;
                SavePlayerData(DATAKEY_UPGRADES_LEVEL, _upgLevelValues);

                if (OnUpgradesLevelChange != null)
                {
                    OnUpgradesLevelChange((int)type);
                }

                callback(true);
            }
            else
            {
                throw new InvalidOperationException();
            }            
        });
    }
    
    #endregion

    #region Consumables

    /// <summary>
    /// LoadConsumablesQtyValues
    /// </summary>
    /// <param name="callback"></param>
    public void LoadConsumablesQtyValues(GameDelegate.BoolDelegate callback)
    {
        // Missing or empty data gets one entry per ConsumablesType name with quantity 0, then is
        // saved. The callback always gets true.
        _consQtyValues = LoadPlayerData(DATAKEY_CONSUMABLES_QTY, (Dictionary<string, object>)null);
        
        if (_consQtyValues == null)
        {
            _consQtyValues = new Dictionary<string, object>();
        }

        if (_consQtyValues.Count == 0)
        {
            string[] names = Enum.GetNames(typeof(ConsumablesType));

            for (int i = 0; i < names.Length; i++)
            {
                string typeName = names[i];
                _consQtyValues.Add(typeName, 0);
            }

            SavePlayerData(DATAKEY_CONSUMABLES_QTY, _consQtyValues);
            callback(true);
        }
        else
        {
            callback(true);
        }
    }

    /// <summary>
    /// Returns 0 when the section is not loaded or the name is missing. With countTempBuy, a stored
    /// 0 whose temp-buy bit is set reports 1, so an item picked for purchase counts as owned before
    /// payment.
    /// </summary>
    public int GetConsumableQty(ConsumablesType type, bool countTempBuy = true)
    {
        string typeName = Enum.GetName(typeof(ConsumablesType), type);

        if (_consQtyValues == null || _consQtyValues.Count == 0 || !_consQtyValues.ContainsKey(typeName))
        {
            return 0;
        }

        int qty = Convert.ToInt32(_consQtyValues[typeName]);

        if(countTempBuy && qty == 0 && GetConsumableTempBuy(type))
        {            
            qty = 1;
        }

        return qty;
    }

    /// <summary>
    /// Unlike the upgrade path, a missing name ends with callback(false) rather than an exception.
    /// A negative qty subtracts, so 3 plus -1 saves 2.
    /// </summary>
    public void AddConsumableQty(ConsumablesType type, int qty, GameDelegate.BoolDelegate callback)
    {
        LoadConsumablesQtyValues((loadSuccess) =>
        {
            if (loadSuccess)
            {
                string typeName = Enum.GetName(typeof(ConsumablesType), type);

                if (_consQtyValues == null || _consQtyValues.Count == 0 || !_consQtyValues.ContainsKey(typeName))
                {
                    callback(false);
                    return;
                }

                int newQty = Convert.ToInt32(_consQtyValues[typeName]) + qty;

                _consQtyValues[Enum.GetName(typeof(ConsumablesType), type)] = newQty;
                SavePlayerData(DATAKEY_CONSUMABLES_QTY, _consQtyValues);

                if (OnConsumableQtyChange != null)
                {
                    OnConsumableQtyChange((int)type, newQty);
                }

                callback(true);
            }
            else
            {
                callback(false);
            }
        });
    }

    /// <summary>
    /// Each list entry takes one unit off its type, so a type listed twice loses two. No floor is
    /// applied, so 0 becomes -1. Events fire per entry and the file is written once after the loop.
    /// An unknown name throws after earlier entries have already changed in memory.
    /// </summary>
    public void UseConsumables(List<ConsumablesType> consList,GameDelegate.BoolDelegate callback)
    {
        LoadConsumablesQtyValues((loadSuccess) =>
        {
            if (loadSuccess)
            {
                if (_consQtyValues == null || _consQtyValues.Count == 0)
                {
                    throw new InvalidOperationException();
                }

                foreach (ConsumablesType type in consList)
                {
                    string typeName = Enum.GetName(typeof(ConsumablesType), type);

                    if (!_consQtyValues.ContainsKey(typeName))
                    {
                        throw new InvalidOperationException();
                    }

                    int newQty = Convert.ToInt32(_consQtyValues[typeName]);
                    
                    newQty--;

                    _consQtyValues[typeName] = newQty;

                    if (OnConsumableQtyChange != null)
                    {
                        OnConsumableQtyChange((int)type, newQty);
                    }
                }

                SavePlayerData(DATAKEY_CONSUMABLES_QTY, _consQtyValues);

                callback(true);
            }
            else
            {
                callback(false);
            }
        });
    }

    /// <summary>
    /// Pays for consumables picked on credit: the reserved coins, then the reserved gems, are
    /// charged, then every type with a temp-buy bit is set to quantity 1. The fields are read
    /// directly, so amounts still at -1 (not yet loaded by their properties) count as nothing
    /// reserved. With no reservation the callback gets true at once.
    /// </summary>
    public void PurchaseTempConsumables(GameDelegate.BoolDelegate callback)
    {
        if (_tempUsedCoins > 0 || _tempUsedGems > 0)
        {
            LoadConsumablesQtyValues((loadSuccess) =>
            {
                if (loadSuccess)
                {
                    int coinNum = _tempUsedCoins;
                    // The reservation is cleared before charging. If coinNum is 0, UseCurrency
                    // then reports the balance through GetCurrency without subtracting this amount
                    // again.
                    _tempUsedCoins = 0;
                    UseCurrency(GameCurrency.COIN, coinNum, (coinVal, coinSuccess) =>
                    {
                        if(coinSuccess)
                        {
                            int gemNum = _tempUsedGems;
                            // Cleared before charging for the same reason as the coin reservation.
                            _tempUsedGems = 0;
                            UseCurrency(GameCurrency.GEM, gemNum, (gemVal, gemSuccess) =>
                            {
                                if(gemSuccess)
                                {
                                    if (_consQtyValues == null || _consQtyValues.Count == 0)
                                    {
                                        throw new InvalidOperationException();
                                    }

                                    // Every ConsumablesType value is checked against its bit in
                                    // the temp-buy mask.
                                    Array tempBuyArray = Enum.GetValues(typeof(ConsumablesType));

                                    foreach (ConsumablesType type in tempBuyArray)
                                    {
                                        if (GetConsumableTempBuy(type))
                                        {
                                            string itemId = Enum.GetName(typeof(ConsumablesType), type);

                                            if (!_consQtyValues.ContainsKey(itemId))
                                            {
                                                throw new InvalidOperationException();
                                            }

                                            // The quantity is set to exactly 1, not raised by 1,
                                            // so an owned count is replaced.
                                            _consQtyValues[itemId] = 1;

                                            Debug.Log("Purchase - " + itemId);

                                        }
                                    }

                                    SavePlayerData(DATAKEY_CONSUMABLES_QTY, _consQtyValues);
                                    OnSceneDebug.Log("[PurchaseTempConsumables] SaveString success:" + DATAKEY_CONSUMABLES_QTY);

                                    // Clears both reservations and the temp-buy mask in memory and
                                    // in the file, so the same selection cannot be charged twice.
                                    ResetConsumablesTempBuy();
                                    callback(true);

                                }
                                else
                                {
                                    OnSceneDebug.Log("[PurchaseTempConsumables] UseCurrency unsuccess");
                                    // The coins charged above are refunded, and both reserved
                                    // amounts are put back.
                                    AddCurrency(GameCurrency.COIN, coinNum);
                                    // Restored in memory only; the file still holds the amounts
                                    // from before the charge, since they were cleared only in the
                                    // fields.
                                    _tempUsedCoins = coinNum;
                                    _tempUsedGems = gemNum;
                                    // When the gem balance is below the reserved gems, the
                                    // restored reservations and all temp-buy bits are cleared
                                    // again, dropping the whole selection. After reporting false,
                                    // the method throws InvalidOperationException, which comes out
                                    // of the nested callbacks.
                                    if (gemVal < gemNum)
                                    {
                                        ResetConsumablesTempBuy();
                                    }
                                   
                                    callback(false);
                                    throw new InvalidOperationException();
                                }
                            });
                        }
                        else
                        {
                            // The coin charge failed, so only the coin reservation is restored. A
                            // balance below it drops the whole selection. The exception then
                            // follows callback(false).
                            OnSceneDebug.Log("[PurchaseTempConsumables] UseCurrency unsuccess");
                            _tempUsedCoins = coinNum;
                            if (coinVal < coinNum)
                            {
                                ResetConsumablesTempBuy();
                            }
                            callback(false);
                            throw new InvalidOperationException();
                        }
                    });
                }
                else
                {
                    throw new InvalidOperationException();
                }
            });
        }
        else
        {
            // No temp consumables - no cost
            callback(true);
        }
    }
    #endregion

    #region hamster

    public void LoadHamsterLevelData(GameDelegate.BoolDelegate callback)
    {
        // Data that is missing, empty or lacking SELECTED is rebuilt from scratch with "hs01"
        // selected and saved. This replaces any stored DATA entry as well.
        _hamsterDataValues = LoadPlayerData(DATAKEY_HAMSTER_DATA, (Dictionary<string, object>)null);
        
        if (_hamsterDataValues == null || _hamsterDataValues.Count == 0 || !_hamsterDataValues.ContainsKey(SUBKEY_SELECTED))
        {
            _hamsterDataValues = new Dictionary<string, object>();
            _hamsterDataValues[SUBKEY_DATA] = GetDefaultHamsterData();
            _selectedHamster = "hs01";
            _hamsterDataValues[SUBKEY_SELECTED] = _selectedHamster;

            SavePlayerData(DATAKEY_HAMSTER_DATA, _hamsterDataValues);

            callback(true);
        }
        else
        {
            // An empty stored selection falls back to "hs01" in memory only; the file keeps the
            // empty value.
            _selectedHamster = (string)_hamsterDataValues[SUBKEY_SELECTED];

            //if still null or empty, set to default
            if(_selectedHamster.IsNullOrEmpty())
            {
                _selectedHamster = "hs01";
            }
                        
            callback(true);
        }
    }

    private Dictionary<string, object> GetDefaultHamsterData()
    {
        // Walks type numbers from 1 for as long as CharacterManager reports that type defined at
        // level 1, adding {LEVEL: 0} under its id. If types 1 to 3 are defined, the map gets three
        // entries and the loop stops at 4. A repeated id makes Add throw.
        Dictionary<string, object> dataDict = new Dictionary<string, object>();
        int typeNumber = 1;
        string hamId = string.Empty;
        while (CharacterManager.IsHamsterDefined(typeNumber, 1))
        {
            hamId = CharacterManager.GetHamsterID(typeNumber);
            Dictionary<string, object> dataHamster = new Dictionary<string, object>();
            dataHamster.Add(SUBKEY_LEVEL, 0);

            dataDict.Add(hamId, dataHamster);
            typeNumber += 1;
        }

        return dataDict;
    }

    public void SaveHamsterData()
    {
        // Writes only when the selection setter changed something.
        Debug.Log("SaveHamsterData:" + _needSaveHamsterData);

        if (_needSaveHamsterData && _hamsterDataValues != null)
        {
            _hamsterDataValues[SUBKEY_SELECTED] = _selectedHamster;
            SavePlayerData(DATAKEY_HAMSTER_DATA, _hamsterDataValues);
        }
    }

    public string SelectedHamster
    {
        get
        {
            // The getter fills an empty cache from the dictionary and falls back to "hs01".
            if(_selectedHamster.IsNullOrEmpty())
            {
                _selectedHamster = (string)_hamsterDataValues[SUBKEY_SELECTED];

                //if still null or empty, set to default
                if (_selectedHamster.IsNullOrEmpty())
                {
                    _selectedHamster = "hs01";
                }
            }
            
            return _selectedHamster;
        }

        set
        {
            // Setting the same id does nothing. A new id goes into the section dictionary and
            // waits for SaveHamsterData, or for any later file write, because that dictionary
            // lives inside PlayerData.
            if(value != _selectedHamster)
            {
                _selectedHamster = value;
                _hamsterDataValues[SUBKEY_SELECTED] = _selectedHamster;
                _needSaveHamsterData = true;
            }            
        }
    }

	/// <summary>
	/// The cached selection, kept beside the SELECTED entry of _hamsterDataValues.
	/// </summary>
	[SerializeField]
	private string _selectedHamster;
	private bool _needSaveHamsterData = false;
    /// <summary>
    /// ID from CharacterManager
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetHamsterLevel(string id)
    {
        // Throws KeyNotFoundException for an id missing from DATA, and a null reference error if
        // that id's entry is not a dictionary.
        Debug.Log("GetHamsterLevel:" + id);
        Dictionary<string, object> dataHam = _hamsterDataValues[SUBKEY_DATA] as Dictionary<string, object>;
        Dictionary<string, object> hamsterLevel = dataHam[id] as Dictionary<string, object>;

        return Convert.ToInt32(hamsterLevel[SUBKEY_LEVEL]);
    }

    public void UpgradeHamster(string id, GameDelegate.BoolDelegate callback)
    {
        Debug.Log("UpgradeHamster");
        // Reloading reads the same dictionary object held in PlayerData, so a selection made
        // through the setter survives it.
        LoadHamsterLevelData((loadSuccess) =>
        {
            if (loadSuccess)
            {
                Dictionary<string, object> dataHam = _hamsterDataValues[SUBKEY_DATA] as Dictionary<string, object>;
                Dictionary<string, object> hamsterLevel = dataHam[id] as Dictionary<string, object>;

                // Convert.ToInt32 accepts whatever numeric type JSON produced; level 2 is stored
                // back as the int 3.
                hamsterLevel[SUBKEY_LEVEL] = (Convert.ToInt32(hamsterLevel[SUBKEY_LEVEL]) + 1);

                _hamsterDataValues[SUBKEY_SELECTED] = _selectedHamster;
                SavePlayerData(DATAKEY_HAMSTER_DATA, _hamsterDataValues);
                callback(true);

                // SELECTED was just set to _selectedHamster and saved, so the two match here and
                // the pending flag is cleared.
                if ((string)_hamsterDataValues[SUBKEY_SELECTED] != _selectedHamster)
                {
                    _needSaveHamsterData = true;
                }
                else
                {
                    _needSaveHamsterData = false;
                }
            }
            else
            {
                throw new InvalidOperationException();
            }
        });
    }

    /// <summary>
    /// Returns the live DATA map; changes to it show up in the next file write.
    /// </summary>
    public Dictionary<string, object> GetHamsterData()
    {
        return _hamsterDataValues[SUBKEY_DATA] as Dictionary<string, object>;
    }

    public void SetHamsterData(Dictionary<string, object> data, GameDelegate.BoolDelegate callback)
    {
        // Replaces the whole id-to-level map with the caller's dictionary and saves it together
        // with the current selection.
        _hamsterDataValues[SUBKEY_DATA] = data;
        _hamsterDataValues[SUBKEY_SELECTED] = _selectedHamster;
        SavePlayerData(DATAKEY_HAMSTER_DATA, _hamsterDataValues);
        callback(true);
    }
    #endregion

    #region sidekicks

    public void LoadSidekickLevelData(GameDelegate.BoolDelegate callback)
    {        
        // A missing or empty section becomes a fresh dictionary, which the next check then fills
        // with defaults.
        _sidekickDataValues = LoadPlayerData(DATAKEY_SIDEKICK_DATA, (Dictionary<string, object>)null);

        if (_sidekickDataValues == null || _sidekickDataValues.Count == 0)
        {
            _sidekickDataValues = new Dictionary<string, object>();
        }

        // Missing SELECTED rebuilds DATA with level 0 for every defined sidekick and selects none
        // (empty string).
        if (_sidekickDataValues.Count == 0 || !_sidekickDataValues.ContainsKey(SUBKEY_SELECTED))
        {
            _sidekickDataValues = new Dictionary<string, object>();
            _sidekickDataValues[SUBKEY_DATA] = GetDefaultSidekickData();
            _sidekickDataValues[SUBKEY_SELECTED] = string.Empty;
            _selectedSidekick = string.Empty;
            SavePlayerData(DATAKEY_SIDEKICK_DATA, _sidekickDataValues);

            callback(true);
        }
        else
        {
            if (_sidekickDataValues.ContainsKey(SUBKEY_SELECTED))
            {
                _selectedSidekick = (string)_sidekickDataValues[SUBKEY_SELECTED];
            }            
            else
            {
                _selectedSidekick = string.Empty;
            }
            callback(true);
        }
    }

    private Dictionary<string, object> GetDefaultSidekickData()
    {
        // Same walk as GetDefaultHamsterData, using the sidekick lookups of CharacterManager.
        Dictionary<string, object> dataDict = new Dictionary<string, object>();
        int typeNumber = 1;
        string kickId = string.Empty;
        while (CharacterManager.IsSideKickDefined(typeNumber, 1))
        {
            kickId = CharacterManager.GetSideKickID(typeNumber);
            Dictionary<string, object> dataSideKick = new Dictionary<string, object>();
            dataSideKick.Add(SUBKEY_LEVEL, 0);

            dataDict.Add(kickId, dataSideKick);
            typeNumber += 1;
        }

        return dataDict;
    }

    public void SaveSidekickData()
    {
        Debug.Log("SaveSidekickData:" + _needSaveSidekickData);

        // Saves the section and clears the pending flag.
        if (_needSaveSidekickData)
        {
            SavePlayerData(DATAKEY_SIDEKICK_DATA, _sidekickDataValues);
            _needSaveSidekickData = false;
        }
    }

    public string SelectedSidekick
    {
        get
        {
            // Unlike the hamster getter, this one always re-reads SELECTED from the dictionary,
            // overwriting the cache on every read.
            if (_sidekickDataValues.ContainsKey(SUBKEY_SELECTED))
            {
                _selectedSidekick = (string)_sidekickDataValues[SUBKEY_SELECTED];
            }
            else
            {
                _selectedSidekick = string.Empty;
            }          

            return _selectedSidekick;
        }

        set
        {
            if (value != _selectedSidekick)
            {
                _selectedSidekick = value;
                _sidekickDataValues[SUBKEY_SELECTED] = _selectedSidekick;
                _needSaveSidekickData = true;
            }
        }
    }

    /// <summary>
    /// The cached selection; an empty string means no sidekick is chosen.
    /// </summary>
    [SerializeField]
    private string _selectedSidekick;
    private bool _needSaveSidekickData = false;

    public int GetSidekickLevel(string id)
    {
        // A null or empty id means no sidekick and gives level 0 before any lookup.
        if(id.IsNullOrEmpty())
        {
            return 0;
        }

        Dictionary<string, object> dataKick = _sidekickDataValues[SUBKEY_DATA] as Dictionary<string, object>;
        Dictionary<string, object> sidekickLevel = dataKick[id] as Dictionary<string, object>;

        return Convert.ToInt32(sidekickLevel[SUBKEY_LEVEL]);
    }

    public void UpgradeSidekick(string id, GameDelegate.BoolDelegate callback)
    {
        Debug.Log("UpgradeSidekick");
        // Same steps as UpgradeHamster. An unknown id throws KeyNotFoundException from the DATA
        // lookup.
        LoadSidekickLevelData((loadSuccess) =>
        {
            if (loadSuccess)
            {
                Dictionary<string, object> dataKick = _sidekickDataValues[SUBKEY_DATA] as Dictionary<string, object>;
                Dictionary<string, object> sidekickLevel = dataKick[id] as Dictionary<string, object>;

                sidekickLevel[SUBKEY_LEVEL] = (Convert.ToInt32(sidekickLevel[SUBKEY_LEVEL]) + 1);

                _sidekickDataValues[SUBKEY_SELECTED] = _selectedSidekick;
                SavePlayerData(DATAKEY_SIDEKICK_DATA, _sidekickDataValues);
                callback(true);

                // SELECTED was just set from _selectedSidekick, so this comparison finds them
                // equal and clears the pending flag.
                if (_selectedSidekick != (string)_sidekickDataValues[SUBKEY_SELECTED])
                {
                    _needSaveSidekickData = true;
                }
                else
                {
                    _needSaveSidekickData = false;
                }
            }
            else
            {
                throw new InvalidOperationException();
            }
        });
    }

    public Dictionary<string, object> GetSidekickData()
    {
        return _sidekickDataValues[SUBKEY_DATA] as Dictionary<string, object>;
    }

    /// <summary>
    /// Replaces the whole sidekick id-to-level map and saves it together with the current
    /// selection.
    /// </summary>
    public void SetSidekickData(Dictionary<string, object> data, GameDelegate.BoolDelegate callback)
    {
        _sidekickDataValues[SUBKEY_DATA] = data;
        _sidekickDataValues[SUBKEY_SELECTED] = _selectedSidekick;
        SavePlayerData(DATAKEY_SIDEKICK_DATA, _sidekickDataValues);
        callback(true);
    }
    #endregion

    #region Mission Team Data

    /// <summary>
    /// LoadMissionData
    /// </summary>
    /// <param name="callback"></param>
    public void LoadMissionData(GameDelegate.BoolDelegate callback)
    {
        // Defaults are added only when the section is empty; a partly filled section is kept as it
        // is.
        _missionDataValues = LoadPlayerData(DATAKEY_MISSION_DATA, (Dictionary<string, object>)null);

        if (_missionDataValues == null)
        {
            _missionDataValues = new Dictionary<string, object>();
        }

        if (_missionDataValues.Count == 0)
        {
            _missionDataValues.Add(SUBKEY_CURRENT_MISSION, string.Empty);
            _missionDataValues.Add(SUBKEY_REWARD_TYPE, -1);
            _missionDataValues.Add(SUBKEY_MISSION_PROCESS, GetDefaultMissionProcessData());

            SavePlayerData(DATAKEY_MISSION_DATA, _missionDataValues);
            callback(true);
        }
        else
        {
            callback(true);
        }
    }

    private Dictionary<string, object> GetDefaultMissionProcessData()
    {
        // Every MissionType name starts at progress 1.
        Dictionary<string, object> dataDict = new Dictionary<string, object>();
        string[] names = Enum.GetNames(typeof(MissionType));

        for (int i = 0; i < names.Length; i++)
        {
            string typeId = names[i];
            dataDict.Add(typeId, 1);
        }

        Debug.Log("GetDefaultmissionProcessData:" + JSONUtil.Serialize(dataDict));
        return dataDict;
    }

    /// <summary>
    /// Stored as text. The setter ignores an unchanged value and otherwise only marks the section
    /// for SaveMissionData.
    /// </summary>
    public string CurrentMissionId
    {
        get
        {
            return _missionDataValues[SUBKEY_CURRENT_MISSION].ToString();
        }

        set
        {
            string current = _missionDataValues[SUBKEY_CURRENT_MISSION].ToString();

            if (current == value)
            {
                return;
            }

            _missionDataValues[SUBKEY_CURRENT_MISSION] = value;
            _needSaveMissionData = true;
        }
    }


    /// <summary>
    /// -1 is the default written by LoadMissionData. Setting the same value does not mark the
    /// section.
    /// </summary>
    public int CurrentRewardType
    {
        get
        {
            return Convert.ToInt32(_missionDataValues[SUBKEY_REWARD_TYPE]);
        }

        set
        {
            int current = Convert.ToInt32(_missionDataValues[SUBKEY_REWARD_TYPE]);

            if (current == value)
            {
                return;
            }

            _missionDataValues[SUBKEY_REWARD_TYPE] = value;
            _needSaveMissionData = true;
        }
    }

    /// <summary>
    /// Looks up by enum name; a MissionType added after the section was created throws
    /// KeyNotFoundException.
    /// </summary>
    public int GetMissionProcess(MissionType type)
    {
        Dictionary<string, object> dataProcess = _missionDataValues[SUBKEY_MISSION_PROCESS] as Dictionary<string, object>;
        return Convert.ToInt32(dataProcess[Enum.GetName(typeof(MissionType), type)]);
    }

    /// <summary>
    /// Marks the section as pending even when the value is unchanged. A new name is added rather
    /// than rejected.
    /// </summary>
    public void SetMissionProcess(MissionType type, int process)
    {
        Dictionary<string, object> dataProcess = _missionDataValues[SUBKEY_MISSION_PROCESS] as Dictionary<string, object>;

        dataProcess[Enum.GetName(typeof(MissionType), type)] = process;

        _needSaveMissionData = true;
    }

    /// <summary>
    /// Writes only when something is pending; the callback gets true either way.
    /// </summary>
    public void SaveMissionData(GameDelegate.BoolDelegate callback)
    {
        if(_needSaveMissionData)
        {
            SavePlayerData(DATAKEY_MISSION_DATA, _missionDataValues);
            _needSaveMissionData = false;
            callback(true);
        }
        else
        {
            callback(true);
        }
    }

    /// <summary>
    /// Each field is filled by its loader in the load chain and is null before then. Methods that
    /// index them directly must run after Initialize.
    /// </summary>
    private Dictionary<string, object> _upgLevelValues;
    private Dictionary<string, object> _consQtyValues;
    private Dictionary<string, object> _hamsterDataValues;
    private Dictionary<string, object> _sidekickDataValues;
    private Dictionary<string, object> _missionDataValues;
    private Dictionary<string, object> _collectionDataValues;

    /// <summary>
    /// Pending-save flags, set by property setters and cleared by the matching Save method.
    /// </summary>
    private bool _needSaveMissionData = false;
    private bool _needSaveCollectionData = false;
    private bool _needSaveGameTimeData = false;
    #endregion

    #region People / Story Collection Data

    public void LoadCollectionData(GameDelegate.BoolDelegate callback)
    {
        // Empty data gets two empty set dictionaries and is saved.
        _collectionDataValues = LoadPlayerData(DATAKEY_COLLECTION_DATA, (Dictionary<string, object>)null);

        if (_collectionDataValues == null)
        {
            _collectionDataValues = new Dictionary<string, object>();
        }

        if (_collectionDataValues.Count == 0)
        {
            _collectionDataValues.Add(SUBKEY_PEOPLE_COLLECT, new Dictionary<string, object>());
            _collectionDataValues.Add(SUBKEY_COLLECTION_REWARD, new Dictionary<string, object>());
            SavePlayerData(DATAKEY_COLLECTION_DATA, _collectionDataValues);
            callback(true);
        }
        else
        {
            callback(true);
        }
    }

    public bool GetPeopleCollectFlag(string id)
    {
        Dictionary<string, object> dataPeopleCollect = _collectionDataValues[SUBKEY_PEOPLE_COLLECT] as Dictionary<string, object>;

        return dataPeopleCollect.ContainsKey(id);
    }

    public void SetPeopleCollectedFlag(string id)
    {
        Dictionary<string, object> dataPeopleCollect = _collectionDataValues[SUBKEY_PEOPLE_COLLECT] as Dictionary<string, object>;

        // The value 1 only marks presence; setting an id again keeps a single entry.
        dataPeopleCollect[id] = 1;

        _needSaveCollectionData = true;
    }

    /// <summary>
    /// The section is marked as pending only when an id was actually removed.
    /// </summary>
    public void RemovePeopleCollectedFlag(string id)
    {
        Dictionary<string, object> dataPeopleCollect = _collectionDataValues[SUBKEY_PEOPLE_COLLECT] as Dictionary<string, object>;

        if (dataPeopleCollect.ContainsKey(id))
        {
            dataPeopleCollect.Remove(id);
            _needSaveCollectionData = true;
        }
    }

    public bool GetCollectionRewardFlag(string id)
    {
        Dictionary<string, object> dataCollectionReward = _collectionDataValues[SUBKEY_COLLECTION_REWARD] as Dictionary<string, object>;

        return dataCollectionReward.ContainsKey(id);
    }

    /// <summary>
    /// Always marks the section as pending, even if the flag was already set.
    /// </summary>
    public void SetCollectionRewardFlag(string id)
    {
        Dictionary<string, object> dataCollectionReward = _collectionDataValues[SUBKEY_COLLECTION_REWARD] as Dictionary<string, object>;

        if (dataCollectionReward.ContainsKey(id))
        {
            dataCollectionReward[id] = 1;
        }
        else
        {
            dataCollectionReward.Add(id, 1);
        }

        _needSaveCollectionData = true;
    }

    /// <summary>
    /// Writes only when a flag changed; the callback gets true either way.
    /// </summary>
    public void SaveCollectionData(GameDelegate.BoolDelegate callback)
    {
        if (_needSaveCollectionData)
        {
            SavePlayerData(DATAKEY_COLLECTION_DATA, _collectionDataValues);
            _needSaveCollectionData = false;
            callback(true);
        }
        else
        {
            callback(true);
        }
    }

    #endregion

    #region Moregames / GameTime

    public void LoadGameTimeData(GameDelegate.BoolDelegate callback)
    {
        // A first run stores play day 0, bonus count -1, and the current GameTimeManager time for
        // first play, last play and last stamina add.
        _gameTimeValues = LoadPlayerData(DATAKEY_GAME_TIME, (Dictionary<string, object>)null);

        if (_gameTimeValues == null)
        {
            _gameTimeValues = new Dictionary<string, object>();
        }

        if (_gameTimeValues.Count == 0)
        {
            int time = GameTimeManager.GetTime();

            _gameTimeValues.Add(SUBKEY_NUM_OF_PLAY_DAY, 0);

            _gameTimeValues.Add(SUBKEY_BONUS_GOT_COUNT, -1);
            _gameTimeValues.Add(SUBKEY_FIRST_PLAY_TIME, time);
            _gameTimeValues.Add(SUBKEY_LAST_PLAY_TIME, time);
            _gameTimeValues.Add(SUBKEY_LASTADDSTAMINATIME, time);

            SavePlayerData(DATAKEY_GAME_TIME, _gameTimeValues);
            callback(true);
        }
        else
        {
            // Existing data is handed to GameTimeManager, which updates the day count and calls
            // the load chain's callback.
            GameTimeManager.CountPlayDay(callback);
        }
    }

    /// <summary>
    /// The setter marks the section as pending only when the value changes.
    /// </summary>
    public int BonusGotCount
    {
        get
        {
            return Convert.ToInt32(_gameTimeValues[SUBKEY_BONUS_GOT_COUNT]);
        }

        set
        {
            if (Convert.ToInt32(_gameTimeValues[SUBKEY_BONUS_GOT_COUNT]) == value)
            {
                return;
            }

            _gameTimeValues[SUBKEY_BONUS_GOT_COUNT] = value;
            _needSaveGameTimeData = true;
        }
    }

    /// <summary>
    /// Returns 0 until first set. The setter always marks the section, and does nothing if the
    /// section was never loaded.
    /// </summary>
    public int PlayCount
    {
        get
        {
            if (_gameTimeValues != null && _gameTimeValues.ContainsKey(SUBKEY_PLAY_COUNT))
            {
                return Convert.ToInt32(_gameTimeValues[SUBKEY_PLAY_COUNT]);
            }

            return 0;
        }

        set
        {
            if (_gameTimeValues != null)
            {
                _gameTimeValues[SUBKEY_PLAY_COUNT] = value;
                _needSaveGameTimeData = true;
            }
        }
    }

    /// <summary>
    /// The setter marks the section as pending only when the value changes.
    /// </summary>
    public int NumOfPlayDay
    {
        get
        {
            return Convert.ToInt32(_gameTimeValues[SUBKEY_NUM_OF_PLAY_DAY]);
        }

        set
        {
            if (Convert.ToInt32(_gameTimeValues[SUBKEY_NUM_OF_PLAY_DAY]) == value)
            {
                return;
            }

            _gameTimeValues[SUBKEY_NUM_OF_PLAY_DAY] = value;
            _needSaveGameTimeData = true;
        }
    }

    /// <summary>
    /// -1 means the value was never recorded.
    /// </summary>
    public int LastShowMoreGames
    {
        get
        {
            if (_gameTimeValues != null && _gameTimeValues.ContainsKey(SUBKEY_MOREGAMES))
            {
                return Convert.ToInt32(_gameTimeValues[SUBKEY_MOREGAMES]);
            }

            return -1;
        }

        set
        {
            if (_gameTimeValues != null)
            {
                _gameTimeValues[SUBKEY_MOREGAMES] = value;
                _needSaveGameTimeData = true;
            }
        }
    }

    /// <summary>
    /// Set once when the section is created; there is no setter.
    /// </summary>
    public int FirstPlayTime
    {
        get
        {
            return Convert.ToInt32(_gameTimeValues[SUBKEY_FIRST_PLAY_TIME]);
        }
    }

    public int LastPlayTime
    {
        get
        {
            return Convert.ToInt32(_gameTimeValues[SUBKEY_LAST_PLAY_TIME]);
        }

        set
        {
            if (Convert.ToInt32(_gameTimeValues[SUBKEY_LAST_PLAY_TIME]) == value)
            {
                return;
            }

            _gameTimeValues[SUBKEY_LAST_PLAY_TIME] = value;
            _needSaveGameTimeData = true;
        }
    }

    /// <summary>
    /// UseStamina resets this to now when stamina is full.
    /// </summary>
    public int LastAddStaminaTime
    {
        get
        {
            return Convert.ToInt32(_gameTimeValues[SUBKEY_LASTADDSTAMINATIME]);
        }

        set
        {
            if (Convert.ToInt32(_gameTimeValues[SUBKEY_LASTADDSTAMINATIME]) == value)
            {
                return;
            }

            _gameTimeValues[SUBKEY_LASTADDSTAMINATIME] = value;
            _needSaveGameTimeData = true;
        }
    }

    /// <summary>
    /// The callback is optional and always gets true, whether or not anything was written.
    /// </summary>
    public void SaveGameTimeData(GameDelegate.BoolDelegate callback = null)
    {
        if (_needSaveGameTimeData)
        {
            SavePlayerData(DATAKEY_GAME_TIME, _gameTimeValues);
            _needSaveGameTimeData = false;

            if (callback != null)
            {
                callback(true);
            }
        }
        else
        {
            if (callback != null)
            {
                callback(true);
            }
        }
    }
    #endregion

    #region FreeChestTimer
    /// <summary>
    /// Chest times are stored as DateTime ticks under the chest id inside the game-time section.
    /// The first query stores UtcNow and returns it. A value read back keeps its ticks but not the
    /// UTC kind.
    /// </summary>
    public DateTime NextFreeChestTime(string chestId, int interval)
    {
        if (_gameTimeValues.ContainsKey(chestId))
        {
            return new DateTime(Convert.ToInt64(_gameTimeValues[chestId]));
        }
        else //activate timer
        {
            DateTime currentTime = DateTime.UtcNow;
            SetNextFreeChestTime(chestId, currentTime);
            return currentTime;
        }        
    }

    /// <summary>
    /// Saves the whole game-time section at once, including any other pending changes in it.
    /// </summary>
    public void SetNextFreeChestTime(string chestId, DateTime value)
    {
        _gameTimeValues[chestId] = value.Ticks;
        _needSaveGameTimeData = true;
        SaveGameTimeData();
    }
    #endregion

    #region TempUsedCurrency

    /// <summary>
    /// File key under which the reserved coin amount is stored as a number.
    /// </summary>
    private string TEMPUSEDCOINS = "TEMPUSEDCOINS";

    /// <summary>
    /// -1 means not yet read from the file; the getter loads it on first use.
    /// </summary>
    [SerializeField]
    private int _tempUsedCoins = -1;

    /// <summary>
    /// The getter asks for object and runs Convert, because the value is stored as a number. The
    /// setter saves the amount at once and raises the coin event with the spendable balance.
    /// </summary>
    public int TempUsedCoins
    {
        get
        {

            if (_tempUsedCoins < 0)
            {
                _tempUsedCoins = Convert.ToInt32(LoadPlayerData(TEMPUSEDCOINS, (object)0));
            }
            OnSceneDebug.Log("GameSave TempUsedCoins:" + _tempUsedCoins);
            return _tempUsedCoins;
        }

        set
        {
            _tempUsedCoins = value;

            SavePlayerData(TEMPUSEDCOINS, _tempUsedCoins);
            OnSceneDebug.Log("GameSave TempUsedCoins:" + _tempUsedCoins);

            if (OnCoinsValueChange != null)
            {
                OnCoinsValueChange(_coins - TempUsedCoins);
            }
        }
    }


    /// <summary>
    /// File key under which the reserved gem amount is stored as a number.
    /// </summary>
    private string TEMPUSEDGEMS = "TEMPUSEDGEMS";

    /// <summary>
    /// -1 means not yet read from the file, as with the coin reservation.
    /// </summary>
    [SerializeField]
    private int _tempUsedGems = -1;

    /// <summary>
    /// Same load and save rules as TempUsedCoins, for gems.
    /// </summary>
    public int TempUsedGems
    {
        get
        {

            if (_tempUsedGems < 0)
            {
                _tempUsedGems = Convert.ToInt32(LoadPlayerData(TEMPUSEDGEMS, (object)0));
            }
            OnSceneDebug.Log("GameSave TempUsedGems:" + _tempUsedGems);
            return _tempUsedGems;
        }

        set
        {
            _tempUsedGems = value;

            SavePlayerData(TEMPUSEDGEMS, _tempUsedGems);
            OnSceneDebug.Log("GameSave TempUsedGems:" + _tempUsedGems);

            if (OnGemValueChange != null)
            {
                OnGemValueChange(_gems - _tempUsedGems);
            }
        }
    }

    /// <summary>
    /// File key of a bitmask: bit n set means the ConsumablesType with value n is picked for
    /// purchase on credit. Types 0 and 2 picked give 5.
    /// </summary>
    private string CONSUM_TEMPBUY = "CONSUM_TEMPBUY";

    /// <summary>
    /// -1 means not yet read from the file.
    /// </summary>
    [SerializeField]
    private int _consTempBuyValue = -1;
    /// <summary>
    /// Loads the mask once; a missing value counts as 0.
    /// </summary>
    public int GetConsumablesTempBuy()
    {
        //-1 is not yet set
        if (_consTempBuyValue < 0)
        {
            _consTempBuyValue = Convert.ToInt32(LoadPlayerData(CONSUM_TEMPBUY, (object)0));
            Debug.Log("- GetConsumablesTempBuy from LocalData:" + _consTempBuyValue);
        }

        return _consTempBuyValue;
    }

    /// <summary>
    /// With mask 5, type 2 gives 5 &gt;&gt; 2 = 1, whose low bit is 1, so true; type 1 gives 2,
    /// whose low bit is 0, so false.
    /// </summary>
    public bool GetConsumableTempBuy(ConsumablesType type)
    {
        int value = GetConsumablesTempBuy();

        //BIT trick to check whether the bit is 1 or 0
        return (((value >> (int)type) & 1) == 1);
    }

    /// <summary>
    /// OR sets the bit and AND-NOT clears it: mask 5 with type 0 cleared becomes 4. The mask is
    /// saved on every call. C# masks int shift counts to 0-31, so type 32 would share bit 0.
    /// </summary>
    public void SetConsumableTempBuy(ConsumablesType type, bool state)
    {
        _consTempBuyValue = GetConsumablesTempBuy();

        if (state)
        {
            _consTempBuyValue = _consTempBuyValue | (1 << (int)type);
        }
        else
        {
            _consTempBuyValue = _consTempBuyValue & ~(1 << (int)type);
        }

        SavePlayerData(CONSUM_TEMPBUY, _consTempBuyValue);
    }
    #endregion

    #region Consumables

    /// <summary>
    /// File key of a per-type bitmask stored as a decimal string, unlike the temp-buy mask, which
    /// is stored as a number.
    /// </summary>
    private string CONSUMABLES_STATE = "ITEM_CONS_STATE";

    /// <summary>
    /// -1 means not yet read from the file.
    /// </summary>
    [SerializeField]
    private int _consStateValue = -1;
    public int GetConsumablesStates()
    {
        string stateStr;

        //-1 is not yet set
        if (_consStateValue < 0)
        {
            stateStr = LoadPlayerData(CONSUMABLES_STATE);
            // On a failed parse TryParse also writes 0 into the field. The next line states that 0
            // explicitly; it is not saved to the file.
            if (!Int32.TryParse(stateStr, out _consStateValue))
            {
                //consumables not yet set - set to 0
                _consStateValue = 0;
            }
        }

        return _consStateValue;
    }

    public bool GetConsumablesState(ConsumablesType type)
    {
        _consStateValue = GetConsumablesStates();

        //BIT trick to check whether the bit is 1 or 0
        return (((_consStateValue >> (int)type) & 1) == 1);
    }

    /// <summary>
    /// With save false, several bits can be changed and then written once through
    /// SaveConsumablesState.
    /// </summary>
    public void SetConsumablesState(ConsumablesType type, bool state, bool save = true)
    {
        _consStateValue = GetConsumablesStates();

        if (state)
        {
            _consStateValue = _consStateValue | (1 << (int)type);
        }
        else
        {
            _consStateValue = _consStateValue & ~(1 << (int)type);
        }

        if (save)
        {
            SavePlayerData(CONSUMABLES_STATE, _consStateValue.ToString());
        }
    }

    /// <summary>
    /// Clears every state bit and saves the empty mask.
    /// </summary>
    public void ReSetConsumableState()
    {
        // Set to Nothing
        _consStateValue = 0;
        SavePlayerData(CONSUMABLES_STATE, _consStateValue.ToString());
    }

    /// <summary>
    /// Writes the cached mask as it stands, even if it is still -1 because it was never loaded.
    /// </summary>
    public void SaveConsumablesState()
    {
        SavePlayerData(CONSUMABLES_STATE, _consStateValue.ToString());
    }

    /// <summary>
    /// Writes the fields directly, so no coin or gem event fires and listeners keep their old
    /// spendable totals. This means three separate file writes.
    /// </summary>
    public void ResetConsumablesTempBuy()
    {
        _tempUsedCoins = 0;
        SavePlayerData(TEMPUSEDCOINS, 0);

        _tempUsedGems = 0;
        SavePlayerData(TEMPUSEDGEMS, 0);

        _consTempBuyValue = 0;
        SavePlayerData(CONSUM_TEMPBUY, 0);
    }


    /// <summary>
    /// File key of a bitmask of consumable types used in the current game, stored as a decimal
    /// string.
    /// </summary>
    private string CONSUMABLES_USED = "CONS_USED";

    /// <summary>
    /// -1 means not yet read from the file.
    /// </summary>
    [SerializeField]
    private int _consUsedStateValue = -1;
    public int GetConsumableUsedData()
    {
        string stateStr;

        //-1 is not yet set
        if (_consUsedStateValue < 0)
        {
            stateStr = LoadPlayerData(CONSUMABLES_USED);
            // A missing, unparseable or negative value is reset to 0 and saved.
            if (!Int32.TryParse(stateStr, out _consUsedStateValue) || _consUsedStateValue < 0)
            {
                //consumables not yet set - set to 0
                _consUsedStateValue = 0;
                SavePlayerData(CONSUMABLES_USED, _consUsedStateValue.ToString());
            }
        }

        return _consUsedStateValue;
    }

    /// <summary>
    /// Loads the mask first so the OR adds to the stored bits rather than to -1.
    /// </summary>
    public void UsedConsumableInGame(ConsumablesType type)
    {
        GetConsumableUsedData();

        _consUsedStateValue = _consUsedStateValue | (1 << (int)type);

        SavePlayerData(CONSUMABLES_USED, _consUsedStateValue.ToString());
    }

    /// <summary>
    /// Clears every used bit and saves the empty mask.
    /// </summary>
    public void ReSetUsedConsumable()
    {
        // Set to Nothing
        _consUsedStateValue = 0;
        SavePlayerData(CONSUMABLES_USED, _consUsedStateValue.ToString());
    }
    #endregion

    #region missionCompelete

    /// <summary>
    /// -1 means not yet read from the file; afterwards 1 means complete and 0 means not complete.
    /// </summary>
    private int _isMissionComplete = -1;
    public bool MissionComplete
    {
        get
        {
            string completeStr;

            //-1 is not yet set
            if (_isMissionComplete == -1)
            {
                completeStr = LoadPlayerData(MISSION_COMPLETE);
                if (!Int32.TryParse(completeStr, out _isMissionComplete))
                {
                    //not yet set - not complete
                    _isMissionComplete = 0;
                }
            }

            return _isMissionComplete > 0;
        }

        set
        {
            _isMissionComplete = value ? 1 : 0;
            SavePlayerData(MISSION_COMPLETE, _isMissionComplete.ToString());
        }

    }
    #endregion

    #region Game Setting
    /// <summary>
    /// Writes the settings dictionary into the file.
    /// </summary>
    internal void SaveGameSetting()
    {
        SavePlayerData(DATAKEY_GAME_SETTING, _gameSettingValues);
    }



    /// <summary>
    /// Empty until LoadGameSetting runs, so the settings getters return their fallbacks before
    /// that.
    /// </summary>
    private Dictionary<string, object> _gameSettingValues = new Dictionary<string, object>();

    public void LoadGameSetting()
    {
        OnSceneDebug.Log("LoadGameSetting");

        // Stored settings are used as they are; defaults apply only when the key is missing
        // entirely.
        _gameSettingValues = LoadPlayerData(DATAKEY_GAME_SETTING, (Dictionary<string, object>) null);

        if (_gameSettingValues == null)
        {
            _gameSettingValues = JSONUtil.Deserialize(DEFFAULT_GAME_SETTING);
            // The default Languages value of -1 is replaced here, before the first save.
            LanguagesIndex = GetStartLanguage();
            SavePlayerData(DATAKEY_GAME_SETTING, _gameSettingValues);
        }
    }
    
    /// <summary>
    /// Finds the device locale in upper case in Localization.knownLanguages. If there is no exact
    /// match and it contains '-', it retries with localKey.CutRight('-'). Failing both, it uses
    /// index 0. Localization.language is switched as a side effect.
    /// </summary>
    private int GetStartLanguage()
    {
        var localeService = Aether.SDK.getService("locale") as Aether.LocaleService;

        string localKey = localeService.getCurrentLocale().ToUpper();
        Debug.Log("getCurrentLocale:" + localKey);

        var knownLanguages = new List<string>(Localization.knownLanguages);
        int index = knownLanguages.IndexOf(localKey);

        if(index == -1 && localKey.Contains("-"))
        {
            string key = localKey.CutRight('-');
            Debug.Log("getCurrentLocale localKey:" + key);

            index = knownLanguages.IndexOf(key);
        }

        if(index == -1)
        {
            index = 0;
        }

        Localization.language = Localization.knownLanguages[index];
        return index;
    }

    /// <summary>
    /// An index at or past the end of knownLanguages falls back to the first language.
    /// </summary>
    public string SelectedLanguage
    {
        get
        {
            int index = LanguagesIndex;
            if (Localization.knownLanguages.Length > index)
            {
                return Localization.knownLanguages[index];
            }
            else
            {
                return Localization.knownLanguages[0];
            }
        }
    }

    /// <summary>
    /// Returns 0 when settings are not loaded. The setter changes memory only and does nothing
    /// without OPTION_SETTINGS; call SaveGameSetting to keep the value.
    /// </summary>
    public int LanguagesIndex
    {
        get
        {
            if (_gameSettingValues != null && _gameSettingValues.ContainsKey(SUBKEY_OPTION_SETTINGS))
            {
                var settings = (Dictionary<string, object>)_gameSettingValues[SUBKEY_OPTION_SETTINGS];
                return Convert.ToInt32(settings["Languages"]);
            }
            else
            {
                return 0;
            }
        }

        set
        {
            if (_gameSettingValues != null && _gameSettingValues.ContainsKey(SUBKEY_OPTION_SETTINGS))
            {
                var settings = _gameSettingValues[SUBKEY_OPTION_SETTINGS] as Dictionary<string, object>;
                settings["Languages"] = value;
            }
        }
    }

    /// <summary>
    /// Reads the option by its enum name; a value above 0 is on. A name missing from
    /// OPTION_SETTINGS throws KeyNotFoundException.
    /// </summary>
    public bool GetGameSettingState(GameGlobal.SettingOption option)
    {
        if (_gameSettingValues != null && _gameSettingValues.ContainsKey(SUBKEY_OPTION_SETTINGS))
        {
            var settings = _gameSettingValues[SUBKEY_OPTION_SETTINGS] as Dictionary<string, object>;
            return Convert.ToInt32(settings[Enum.GetName(typeof(GameGlobal.SettingOption), option)]) > 0;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Toggles between 1 and 0, saves, and returns the new state: Music at 1 becomes 0 and returns
    /// false. Languages is not a toggle and is rejected with false.
    /// </summary>
    public bool SwitchGameSettingState(GameGlobal.SettingOption option)
    {
        if (option == GameGlobal.SettingOption.Languages)
        {
            return false;
        }

        if (_gameSettingValues != null && _gameSettingValues.ContainsKey(SUBKEY_OPTION_SETTINGS))
        {
            var settings = _gameSettingValues[SUBKEY_OPTION_SETTINGS] as Dictionary<string, object>;
            var key = Enum.GetName(typeof(GameGlobal.SettingOption), option);
            var value = Convert.ToInt32(settings[key]);
            settings[key] = (value > 0) ? 0 : 1;
            SaveGameSetting();
            return value <= 0;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The setter saves at once, but does nothing if the RATING dictionary is missing.
    /// </summary>
    public bool IsPlayerRated
    {
        get
        {
            if (_gameSettingValues != null && _gameSettingValues.ContainsKey(SUBKEY_RATING))
            {
                var rating = _gameSettingValues[SUBKEY_RATING] as Dictionary<string, object>;
                return Convert.ToBoolean(rating["IsRated"]);
            }
            else
            {
                return false;
            }

        }
        set
        {
            if (_gameSettingValues != null && _gameSettingValues.ContainsKey(SUBKEY_RATING))
            {
                var rating = _gameSettingValues[SUBKEY_RATING] as Dictionary<string, object>;
                rating["IsRated"] = value;
                SavePlayerData(DATAKEY_GAME_SETTING, _gameSettingValues);
            }
        }
    }

    /// <summary>
    /// Returns 0 when no rating data is loaded. The setter saves at once and does nothing without
    /// RATING.
    /// </summary>
    public int LastAskRateDay
    {
        get
        {
            if (_gameSettingValues != null && _gameSettingValues.ContainsKey(SUBKEY_RATING))
            {
                var rating = _gameSettingValues[SUBKEY_RATING] as Dictionary<string, object>;
                return Convert.ToInt32(rating["LastAskRateDay"]);
            }
            else
            {
                return 0;
            }

        }
        set
        {
            if (_gameSettingValues != null && _gameSettingValues.ContainsKey(SUBKEY_RATING))
            {
                var rating = _gameSettingValues[SUBKEY_RATING] as Dictionary<string, object>;
                rating["LastAskRateDay"] = value;
                SavePlayerData(DATAKEY_GAME_SETTING, _gameSettingValues);
            }
        }
    }

    /// <summary>
    /// The setter adds the key if needed and saves even when nothing changed.
    /// </summary>
    public bool PlayedOpening
    {
        get
        {
            if (_gameSettingValues != null && _gameSettingValues.ContainsKey(SUBKEY_PLAYED_OPENING))
            {

                return Convert.ToBoolean(_gameSettingValues[SUBKEY_PLAYED_OPENING]);
            }
            else
            {
                return false;
            }

        }
        set
        {
            if (_gameSettingValues != null)
            {
                _gameSettingValues[SUBKEY_PLAYED_OPENING] = value;
            }
            SavePlayerData(DATAKEY_GAME_SETTING, _gameSettingValues);
        }
    }

    /// <summary>
    /// Stored as ints, so the member order matters: END is 3.
    /// </summary>
    public enum MenuTutorialState
    {
        NONE,
        PLAY_BTN,
        MENU,
        END
    }

    /// <summary>
    /// Returns NONE when unset. The setter stores the int value and saves the settings dictionary
    /// at once.
    /// </summary>
    public MenuTutorialState MenuTutorialProcess
    {
        get
        {
            if (_gameSettingValues != null && _gameSettingValues.ContainsKey(SUBKEY_MENU_TUT_PROCESS))
            {
                return (MenuTutorialState)Convert.ToInt32(_gameSettingValues[SUBKEY_MENU_TUT_PROCESS]);
            }
            else
            {
                return MenuTutorialState.NONE;
            }
        }
        set
        {
            if (_gameSettingValues != null)
            {
                _gameSettingValues[SUBKEY_MENU_TUT_PROCESS] = (int)value;
            }
            SavePlayerData(DATAKEY_GAME_SETTING, _gameSettingValues);
        }
    }

    /// <summary>
    /// Stored as ints in this order, so new states must go before END or they change its stored
    /// value.
    /// </summary>
    public enum InGameTutState
    {
        NONE,
        STARTED,
        HP_BAR,
        JUMP,
        DJUMP,
        SLIDE,
        KATA_BAR,
        KATA_MODE,
        KATA_BUILDING,
        KATA_ACTING,
        END
    }


    /// <summary>
    /// Setting END also marks the tutorial as passed. Other values leave that flag as it is.
    /// </summary>
    public InGameTutState InGameTutorialProcess
    {
        get
        {
            if (_gameSettingValues != null && _gameSettingValues.ContainsKey(SUBKEY_INGAME_TUT_PROCESS))
            {
                return (InGameTutState)Convert.ToInt32(_gameSettingValues[SUBKEY_INGAME_TUT_PROCESS]);
            }
            else
            {
                return InGameTutState.NONE;
            }
        }
        set
        {
            if (_gameSettingValues != null)
            {
                _gameSettingValues[SUBKEY_INGAME_TUT_PROCESS] = (int)value;
            }
            if (value == InGameTutState.END)
            {
                isTutorialPassed = true;
            }
            SavePlayerData(DATAKEY_GAME_SETTING, _gameSettingValues);
        }
    }

    /// <summary>
    /// Computed at the end of the load chain and set by the in-game tutorial setter; not stored in
    /// the file itself.
    /// </summary>
    private bool isTutorialPassed;
    public bool IsTutorialPassed
    {
        get
        {
            return isTutorialPassed;
        }
    }
    #endregion

    #region FacebookData

    /// <summary>
    /// Empty until LoadFacebookData runs, so the getters below return false or null before then.
    /// </summary>
    private Dictionary<string, object> _facebookValues = new Dictionary<string, object>();

    public void LoadFacebookData(GameDelegate.BoolDelegate callback)
    {
        OnSceneDebug.Log("gameSave.LoadFacebookData()");
        // An empty section gets both like flags as false and a null friend list, then is saved.
        _facebookValues = LoadPlayerData(DATAKEY_FACEBOOK, (Dictionary<string, object>)null);

        if (_facebookValues == null)
        {
            _facebookValues = new Dictionary<string, object>();
        }

        if (_facebookValues.Count == 0)
        {
            _facebookValues.Add(SUBKEY_LIKE_FB_PAGE, false);
            _facebookValues.Add(SUBKEY_LIKE_FB_PAGE_REWARD_GIVEN, false);

            _facebookValues.Add(SUBKEY_FB_FRIEND_LIST, null);

            SavePlayerData(DATAKEY_FACEBOOK, _facebookValues);
            callback(true);
        }
        else
        {
            callback(true);
        }
    }

    /// <summary>
    /// Skips the write while the section is empty, so an unloaded section is never written over
    /// stored data.
    /// </summary>
    public void SaveFacebookData()
    {
        if (_facebookValues.Count == 0)
        {
            return;
        }

        SavePlayerData(DATAKEY_FACEBOOK, _facebookValues);
    }

    /// <summary>
    /// Setters here add the key when it is missing and save through SaveFacebookData.
    /// </summary>
    public bool UploadScoreCancelled
    {
        get
        {
            if (_facebookValues.ContainsKey(SUBKEY_UPLOAD_CANCELLED))
            {
                return Convert.ToBoolean(_facebookValues[SUBKEY_UPLOAD_CANCELLED]);
            }
            else
            {
                return false;
            }
        }

        set
        {
            if (_facebookValues.ContainsKey(SUBKEY_UPLOAD_CANCELLED))
            {
                _facebookValues[SUBKEY_UPLOAD_CANCELLED] = value;
            }
            else
            {
                _facebookValues.Add(SUBKEY_UPLOAD_CANCELLED, value);
            }

            SaveFacebookData();
        }
    }

    /// <summary>
    /// Returns false when the key is missing; the setter adds the key if needed and saves.
    /// </summary>
    public bool LikedFansPage
    {
        get
        {
            if (_facebookValues.ContainsKey(SUBKEY_LIKE_FB_PAGE))
            {
                return Convert.ToBoolean(_facebookValues[SUBKEY_LIKE_FB_PAGE]);
            }
            else
            {
                return false;
            }
        }

        set
        {
            if (_facebookValues.ContainsKey(SUBKEY_LIKE_FB_PAGE))
            {
                _facebookValues[SUBKEY_LIKE_FB_PAGE] = value;
            }
            else
            {
                _facebookValues.Add(SUBKEY_LIKE_FB_PAGE, value);
            }
            SaveFacebookData();
        }
    }

    /// <summary>
    /// Returns false when the key is missing; the setter adds the key if needed and saves.
    /// </summary>
    public bool LikedFansPageRewardGiven
    {
        get
        {
            if (_facebookValues.ContainsKey(SUBKEY_LIKE_FB_PAGE_REWARD_GIVEN))
            {
                return Convert.ToBoolean(_facebookValues[SUBKEY_LIKE_FB_PAGE_REWARD_GIVEN]);
            }
            else
            {
                return false;
            }
        }

        set
        {
            if (_facebookValues.ContainsKey(SUBKEY_LIKE_FB_PAGE_REWARD_GIVEN))
            {
                _facebookValues[SUBKEY_LIKE_FB_PAGE_REWARD_GIVEN] = value;
            }
            else
            {
                _facebookValues.Add(SUBKEY_LIKE_FB_PAGE_REWARD_GIVEN, value);
            }
            SaveFacebookData();
        }
    }

    /// <summary>
    /// Returns null when the key is missing or holds null. The setter only changes memory; the list
    /// is written by SaveFacebookData or any later file write.
    /// </summary>
    public string[] InvitedFriendList
    {
        get
        {
            if (_facebookValues.ContainsKey(SUBKEY_FB_FRIEND_LIST))
            {
                // A list read back from the file is a list of objects, not a string array.
                List<object> savedList = _facebookValues[SUBKEY_FB_FRIEND_LIST] as List<object>;
                return savedList != null ? savedList.ConvertAll(Convert.ToString).ToArray() : _facebookValues[SUBKEY_FB_FRIEND_LIST] as string[];
            }
            else
            {
                return null;
            }

        }

        set
        {
            _facebookValues[SUBKEY_FB_FRIEND_LIST] = value;
        }
    }

    /// <summary>
    /// Appends without removing duplicates: ["a","b"] plus ["b","c"] gives ["a","b","b","c"]. A
    /// null newFriends throws ArgumentNullException. Nothing is saved here.
    /// </summary>
    public void AddInvitedFriends(string[] newFriends)
    {
        string[] friendList = InvitedFriendList;

        List<string> newFriendList = new List<string>();
        if (friendList != null)
        {
            newFriendList.AddRange(friendList);
        }

        newFriendList.AddRange(newFriends);

        InvitedFriendList = newFriendList.ToArray();
    }
    #endregion

    #region game data
    /// <summary>
    /// _inGameDataValues is the same object as the IN_GAME_DATA entry, so edits to it are saved
    /// with the game-save dictionary.
    /// </summary>
    private Dictionary<string, object> _gameSaveValues;
    private Dictionary<string, object> _inGameDataValues;

    public void LoadLocalGameSave()
    {
        // Missing data gets an empty score map and an empty in-game map and is saved. Otherwise
        // the stored IN_GAME_DATA dictionary is reused.
        _gameSaveValues = LoadPlayerData(DATAKEY_GAME_SAVE, (Dictionary<string, object>)null);
        if (_gameSaveValues == null)
        {
            _gameSaveValues = new Dictionary<string, object>();
            _gameSaveValues.Add(SUBKEY_SCORE_DATA, new Dictionary<string, object>());

            _inGameDataValues = new Dictionary<string, object>();

            _gameSaveValues.Add(SUBKEY_IN_GAME_DATA, _inGameDataValues);

            SavePlayerData(DATAKEY_GAME_SAVE, _gameSaveValues);
        }
        else
        {
            _inGameDataValues = (Dictionary<string, object>)_gameSaveValues[SUBKEY_IN_GAME_DATA];
        }
    }

    /// <summary>
    /// Starts a new run record: the in-game map is replaced by an empty one and saved, while
    /// SCORE_DATA is kept.
    /// </summary>
    public void RenewInGameData()
    {
        _gameSaveValues = LoadPlayerData(DATAKEY_GAME_SAVE, (Dictionary<string, object>)null);
        if (_gameSaveValues == null)
        {
            _gameSaveValues = new Dictionary<string, object>();
        }

        _inGameDataValues = new Dictionary<string, object>();

        _gameSaveValues[SUBKEY_IN_GAME_DATA] = _inGameDataValues;

        SavePlayerData(DATAKEY_GAME_SAVE, _gameSaveValues);
    }

    /// <summary>
    /// Read and written under the literal key "ALL_TIME". The setter does not compare with the old
    /// value, so the caller decides whether a score is a new high. It saves and then raises
    /// OnAllTimeHighesScoreChange.
    /// </summary>
    public int HighestGameScoreAllTime
    {
        get
        {
            if (_gameSaveValues != null)
            {
                var scoreDict = _gameSaveValues[SUBKEY_SCORE_DATA] as Dictionary<string, object>;
                if (scoreDict.ContainsKey("ALL_TIME"))
                {
                    return Convert.ToInt32(scoreDict["ALL_TIME"]);
                }
            }

            return 0;
        }

        set
        {
            if (_gameSaveValues != null)
            {
                var scoreDict = _gameSaveValues[SUBKEY_SCORE_DATA] as Dictionary<string, object>;
                if (scoreDict.ContainsKey("ALL_TIME"))
                {
                    scoreDict["ALL_TIME"] = value;
                }
                else
                {
                    scoreDict.Add("ALL_TIME", value);
                }

                SavePlayerData(DATAKEY_GAME_SAVE, _gameSaveValues);

                if (OnAllTimeHighesScoreChange != null)
                {
                    OnAllTimeHighesScoreChange(value);
                }
            }
        }
    }



    /// <summary>
    /// None of the LastGame* setters save. Their values reach the file with the next write of
    /// PlayerData, because _inGameDataValues is part of it.
    /// </summary>
    public int LastGameScore
    {
        get
        {
            if (_inGameDataValues.ContainsKey("SCORE"))
            {
                return Convert.ToInt32(_inGameDataValues["SCORE"]);
            }

            return 0;
        }

        set
        {
            if (_inGameDataValues.ContainsKey("SCORE"))
            {
                _inGameDataValues["SCORE"] = value;
            }
            else
            {
                _inGameDataValues.Add("SCORE", value);
            }
        }
    }

    public int LastGameCoin
    {
        get
        {
            if (_inGameDataValues.ContainsKey("COIN"))
            {
                return Convert.ToInt32(_inGameDataValues["COIN"]);
            }

            return 0;
        }

        set
        {
            if (_inGameDataValues.ContainsKey("COIN"))
            {
                _inGameDataValues["COIN"] = value;
            }
            else
            {
                _inGameDataValues.Add("COIN", value);
            }
        }
    }

    /// <summary>
    /// The getter passes the stored value through Convert.ToInt32, which rounds to the nearest
    /// whole number with halves going to even: 12.5 gives 12 and 13.5 gives 14.
    /// </summary>
    public float LastGameRunDistance
    {
        get
        {
            if (_inGameDataValues.ContainsKey("RUN_DIS"))
            {
                return Convert.ToInt32(_inGameDataValues["RUN_DIS"]);
            }

            return 0;
        }

        set
        {
            if (_inGameDataValues.ContainsKey("RUN_DIS"))
            {
                _inGameDataValues["RUN_DIS"] = value;
            }
            else
            {
                _inGameDataValues.Add("RUN_DIS", value);
            }
        }
    }

    public int LastGameStateReach
    {
        get
        {
            if (_inGameDataValues.ContainsKey("STAGE"))
            {
                return Convert.ToInt32(_inGameDataValues["STAGE"]);
            }

            return 0;
        }

        set
        {
            if (_inGameDataValues.ContainsKey("STAGE"))
            {
                _inGameDataValues["STAGE"] = value;
            }
            else
            {
                _inGameDataValues.Add("STAGE", value);
            }
        }
    }

    public int LastGameEventObj
    {
        get
        {
            if (_inGameDataValues.ContainsKey("EVENT_OBJECT"))
            {
                return Convert.ToInt32(_inGameDataValues["EVENT_OBJECT"]);
            }
            return 0;
        }

        set
        {
            if (_inGameDataValues.ContainsKey("EVENT_OBJECT"))
            {
                _inGameDataValues["EVENT_OBJECT"] = value;
            }
            else
            {
                _inGameDataValues.Add("EVENT_OBJECT", value);
            }
        }
    }

    /// <summary>
    /// When the key is missing, a new empty dictionary is returned but not stored, so changes to it
    /// are lost.
    /// </summary>
    public Dictionary<string, object> LastGameCollectPeople
    {
        get
        {
            if (_inGameDataValues.ContainsKey("COLLECT_PEOPLE"))
            {
                return _inGameDataValues["COLLECT_PEOPLE"] as Dictionary<string, object>;
            }

            return new Dictionary<string, object>();
        }

        set
        {
            if (_inGameDataValues.ContainsKey("COLLECT_PEOPLE"))
            {
                _inGameDataValues["COLLECT_PEOPLE"] = value;
            }
            else
            {
                _inGameDataValues.Add("COLLECT_PEOPLE", value);
            }
        }
    }

    /// <summary>
    /// When the key is missing, a new empty dictionary is returned but not stored, as with
    /// LastGameCollectPeople.
    /// </summary>
    public Dictionary<string, object> LastGameExpMultipleDict
    {
        get
        {
            if (_inGameDataValues.ContainsKey("EXP_MULTIPLE"))
            {
                return _inGameDataValues["EXP_MULTIPLE"] as Dictionary<string, object>;
            }
            return new Dictionary<string, object>();
        }

        set
        {
            if (_inGameDataValues.ContainsKey("EXP_MULTIPLE"))
            {
                _inGameDataValues["EXP_MULTIPLE"] = value;
            }
            else
            {
                _inGameDataValues.Add("EXP_MULTIPLE", value);
            }
        }
    }

    public Dictionary<string, object> LastGameCoinMultipleDict
    {
        get
        {
            if (_inGameDataValues.ContainsKey("COIN_MULTIPLE"))
            {
                return _inGameDataValues["COIN_MULTIPLE"] as Dictionary<string, object>;
            }
            return new Dictionary<string, object>();
        }

        set
        {
            if (_inGameDataValues.ContainsKey("COIN_MULTIPLE"))
            {
                _inGameDataValues["COIN_MULTIPLE"] = value;
            }
            else
            {
                _inGameDataValues.Add("COIN_MULTIPLE", value);
            }
        }
    }

    public Dictionary<string, object> LastGameScoreMultipleDict
    {
        get
        {
            if (_inGameDataValues.ContainsKey("SCORE_MULTIPLE"))
            {
                return _inGameDataValues["SCORE_MULTIPLE"] as Dictionary<string, object>;
            }
            return new Dictionary<string, object>();
        }

        set
        {
            if (_inGameDataValues.ContainsKey("SCORE_MULTIPLE"))
            {
                _inGameDataValues["SCORE_MULTIPLE"] = value;
            }
            else
            {
                _inGameDataValues.Add("SCORE_MULTIPLE", value);
            }
        }
    }
    #endregion
    #region RemoveAd

    /// <summary>
    /// Starts empty and is filled only through the RemoveAD setter.
    /// </summary>
    private Dictionary<string, object> _iapDataValues = new Dictionary<string, object>();

    /// <summary>
    /// The getter reads only this in-memory dictionary. The setter saves the whole dictionary under
    /// IAP_DATA at once.
    /// </summary>
    public bool RemoveAD
    {
        get
        {
            if (_iapDataValues.ContainsKey(SUBKEY_REMOVE_AD))
            {
                return Convert.ToBoolean(_iapDataValues[SUBKEY_REMOVE_AD]);
            }
            return false;
        }
        set
        {
            _iapDataValues[SUBKEY_REMOVE_AD] = value;
            SavePlayerData(DATAKEY_IAP_DATA, _iapDataValues);
        }
    }
    #endregion
}
