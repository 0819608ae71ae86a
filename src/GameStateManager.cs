/*
 * Holds the setup values and the results of a run on one manager object, and turns those results
 * into saved records and rewards. The setup calls fill GameStates from stat rows. Upgrades,
 * consumables and in-game power-up tables are then layered on top of those values, and because
 * SetupHamster overwrites what UpdateUpgradesState adds to, SetupHamster has to run first.
 * ResultStates holds score, coin, distance and the multiplier dictionaries. SaveGameRecord and
 * SaveInGameMultiple copy them into GameSave, and SaveCoinAndExpResult pays out coin and
 * experience, from that record or from the live results, through a chain of asynchronous
 * callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using Google2u;
using static GameDelegate;

[System.Serializable]
public class HamsterData
{
    public float runSpeed;
    public int maxJump;
    public float dashSpeed;
    public float dashTime;
    public float magnetSize;
    public string skin = string.Empty;
    public HamsterSkillData skillData;

    /// <summary>
    /// Zeroes every stat and creates an empty skill, so skillData is never null on a freshly built
    /// instance.
    /// </summary>
    public HamsterData()
    {
        runSpeed = 0;
        maxJump = 0;
        dashSpeed = 0;
        dashTime = 0;
        magnetSize = 0;
        skin = string.Empty;
        skillData = new HamsterSkillData();
    }
}

[System.Serializable]
public class HamsterSkillData
{
    public HamsterSkillType type = HamsterSkillType.NONE;
    public float skillCD;
    public float skillVal;
    public string visual = string.Empty;

    /// <summary>
    /// The default skill has type NONE, and SetupHamster uses it when no skill row is given.
    /// </summary>
    public HamsterSkillData()
	{
        type = HamsterSkillType.NONE;
        skillCD = 0;
        skillVal = 0;
        visual = string.Empty;
	}

    /// <summary>
    /// Enum.Parse is case-sensitive here and throws an ArgumentException when TYPE does not name a
    /// HamsterSkillType member, so the row text must match a member name exactly.
    /// </summary>
    public HamsterSkillData(SkillStatsRow rowData)
    {
        type = (HamsterSkillType)System.Enum.Parse(typeof(HamsterSkillType), rowData.TYPE);
        skillCD = rowData.CD;
        skillVal = rowData.VAL;
        visual = rowData.VISUAL;
    }
}

[System.Serializable]
public class SideKickData
{
    public SKSkillType skillType;
    public string skin = string.Empty;
    public string skillVal = string.Empty;
    public float skillCD;
    public TileData pupData;
}

[System.Serializable]
public class GameStates 
{
    public Mission currentMission;
    public PeopleStatsRow[] peopleStatsRows;
    public bool[] peopleCollectFlags;

	public HamsterData hamsterData;
    public SideKickData sideKickData;

    public float maxTimeLife;
    public float lifeConsumeSpeed;
    public float additionalTimeLife;
    /// <summary>
    /// These bar defaults hold only until SetupHamster copies the row's bar sizes over them. KATA
    /// upgrades then add to kataBarSize.
    /// </summary>
    public float timeBarSize = 1;
    public string lifeIcon = "life01";
    public float lifePupsMultiple;

    public int maxKataEN;
    public float additionalKataEN;
    public float kataBarSize = 1;
    public float kataENConsumeSpeed;
    public string seedIcon = "Seed01_01";

    public float lifePupsValue;
    public float smallLifePupsValue;

    public float magnetTime;
    public float magnetSize;
    public string magnetIcon = "Mag01";
    public bool magnetAllTime;

    /// <summary>
    /// Power-up tables keyed by power-up ID. UpdateUpgradesState writes key 101 directly, and
    /// UpdateInGamePupsState adds only IDs that are not yet present, so a SEED upgrade value for
    /// 101 is never replaced by a table row, whichever of the two runs first.
    /// </summary>
    public Dictionary<int, float> inGamePowupsKataEnList = new Dictionary<int, float>();
    public Dictionary<int, float> inGamePowupsScoreList = new Dictionary<int, float>();
    public Dictionary<int, int> inGamePowupsCoinList = new Dictionary<int, int>();
    public Dictionary<int, float> inGamePowupsValueList = new Dictionary<int, float>();

    public bool needDashStart;
    /// <summary>
    /// Default duration until a DASHSTART consumable overwrites it in UpdateConsumablesState. That
    /// consumable also sets canDashStart.
    /// </summary>
    public float dashStartTime = 10;
    public bool needResurrect;
    public float resurrectTime;

    public float damageMultiple = 1;

    public bool canDashStart;
    public bool canResurrect;

    public bool playBGM = true;
    public bool playSFX = true;
    public bool powerupExtend;

    /// <summary>
    /// Snapshot of GameSave's consumable states, taken once per UpdateConsumablesState call.
    /// </summary>
    public int consStates;
    public float obsDamage;
    public float obsDestroyRate;

    public bool switchControl;
}

[System.Serializable]
public class ResultStates 
{
    /// <summary>
    /// SaveCoinAndExpResult sets this to false after it has paid out a live result, as opposed to a
    /// saved record.
    /// </summary>
    public bool resultSaved;

    public int score;
    public int coin;
    public int eventObj;
    public float runDistance;
    public int stateReach;

    /// <summary>
    /// String-keyed multipliers. "RANK" is written by SetPlayRankScoreMultiple.
    /// </summary>
    public Dictionary<string, object> scoreMultipleDict = new Dictionary<string, object>();

    /// <summary>
    /// Experience per unit of run distance, set from the in-game setting row. Experience is
    /// runDistance times this value times doubleReward.
    /// </summary>
    public float disExpMultiple = 1;
    /// <summary>
    /// The "EXTRAEXP" entry comes from the EXTRAEXP consumable and is applied as a fraction on top
    /// of experience.
    /// </summary>
    public Dictionary<string,object> expMultipleDict = new Dictionary<string, object>();

    public Dictionary<string,object> coinMultipleDict = new Dictionary<string, object>();

    public Dictionary<string, object> collectPeopleDict = new Dictionary<string, object>();

    /// <summary>
    /// Multiplies both coin and experience in SaveCoinAndExpResult, including payouts taken from a
    /// saved record. A value of 1 leaves them unchanged.
    /// </summary>
    public float doubleReward = 1;
}

public class GameStateManager : MonoBehaviour 
{
    /// <summary>
    /// Resources path of the prefab that InitManager instantiates when no scene object is found.
    /// </summary>
    public static string GameStateManagerPath = "Prefabs/GameStateManager";

    private static GameStateManager _inst;

    [SerializeField]
    private GameStates currentStates;
    public GameStates CurrentStates
    {
        get { return currentStates; }
        set { currentStates = value; }
    }

    [SerializeField]
    private ResultStates resultStates;
    public ResultStates ResultStates
    {
        get { return resultStates; }
        set { resultStates = value;}
    }

    /// <summary>
    /// Lazy lookup. It reuses a scene object named GameStateManager if one exists, otherwise it
    /// builds one from the prefab. Only the built one is reset and marked to survive scene loads.
    /// </summary>
    public static GameStateManager Instance
    {
        get
        {
            if (_inst == null)
            {
                FindGameStateManager ();
                if (_inst == null)
                {
                    InitManager ();
                }
            }
            return _inst;
        }
    }

    private static void FindGameStateManager()
    {
        GameObject go = GameObject.Find("GameStateManager");
        if (go != null)
        {
            _inst = GameObject.Find("GameStateManager").GetComponent<GameStateManager>();
        }
    }

    private static void InitManager()
    {
        _inst = Instantiate(Resources.Load(GameStateManagerPath, typeof(GameStateManager))) as GameStateManager;
        // The name must match the one FindGameStateManager searches for, so that later lookups
        // find this object.
        _inst.name = "GameStateManager";
        // Replaces whatever states the prefab serialized, so a newly built manager starts from
        // fresh objects.
        _inst.ResetState();

        DontDestroyOnLoad(_inst);
    }

    private void Awake()
    {

    }

    /// <summary>
    /// Replaces both state objects rather than clearing their fields. Code still holding the old
    /// GameStates or ResultStates keeps seeing the old values.
    /// </summary>
    public void ResetState()
    {
        currentStates = new GameStates();
		currentStates.hamsterData = new HamsterData();
        currentStates.sideKickData = new SideKickData();
        resultStates = new ResultStates();
    }

    public void SaveInGameMultiple()
    {
        // Score multipliers are always written, but the experience and coin dictionaries are
        // written only when non-empty. An empty one therefore leaves the previously saved
        // dictionary in place.
        GameSave.GetInstance().LastGameScoreMultipleDict = resultStates.scoreMultipleDict;
        if(resultStates.expMultipleDict.Count > 0) 
        {
            GameSave.GetInstance().LastGameExpMultipleDict = resultStates.expMultipleDict;
        }
        if(resultStates.coinMultipleDict.Count > 0) 
        {
            GameSave.GetInstance().LastGameCoinMultipleDict = resultStates.coinMultipleDict;
        }
    }

    public void LoadInGameMultiple()
    {
        // Reverses SaveInGameMultiple by reading all three dictionaries back from GameSave,
        // including any left over from an earlier save.
        resultStates.scoreMultipleDict = GameSave.GetInstance().LastGameScoreMultipleDict;
        resultStates.expMultipleDict = GameSave.GetInstance().LastGameExpMultipleDict;
        resultStates.coinMultipleDict = GameSave.GetInstance().LastGameCoinMultipleDict;
    }

    public void SaveGameRecord()
    {
        // These become the last-game record that SaveCoinAndExpResult reads when fromRecord is
        // true and that ClearGameRecord renews.
        GameSave.GetInstance().LastGameScore = resultStates.score;
        GameSave.GetInstance().LastGameCoin = resultStates.coin;
        GameSave.GetInstance().LastGameEventObj = resultStates.eventObj;
        GameSave.GetInstance().LastGameRunDistance = resultStates.runDistance;
        GameSave.GetInstance().LastGameStateReach = resultStates.stateReach;
        GameSave.GetInstance().LastGameCollectPeople = resultStates.collectPeopleDict;
        GameSave.SavePlayerData(GameSave.DATAKEY_GAME_SAVE, GameSave.LoadPlayerData<Dictionary<string, object>>(GameSave.DATAKEY_GAME_SAVE, null));
    }

    public void ClearGameRecord()
    {
        GameSave.GetInstance().RenewInGameData();
    }

    public void SetPlayRankScoreMultiple(float m)
    {
        // Inserts or overwrites, so repeated calls keep a single RANK entry holding the latest
        // value.
        if(resultStates.scoreMultipleDict.ContainsKey("RANK"))
        {
            resultStates.scoreMultipleDict["RANK"] = m;
        }
        else
        {
            resultStates.scoreMultipleDict.Add("RANK", m);
        }
    }

    public void SetupInGameSetting(InGameSettingStatsRow inGameSettingStatsRow)
    {
        // Takes the distance-to-experience rate and the obstacle damage from one settings row.
        resultStates.disExpMultiple = inGameSettingStatsRow.DistExp;
        currentStates.obsDamage = inGameSettingStatsRow.ObsDamage;
    }

    public void SetupHamster(HamsterStatsRow hamsterData, SkillStatsRow skillData)
    {
        currentStates.maxTimeLife = hamsterData.TimeLife;
        currentStates.lifeConsumeSpeed = hamsterData.TimeConsumSp;
        currentStates.timeBarSize = hamsterData.TimeBarSize;

        // The int cast truncates KataEN toward zero, so 99.9 becomes 99.
        currentStates.maxKataEN = (int)hamsterData.KataEN;
        currentStates.kataENConsumeSpeed = hamsterData.KataConsumSp;
        currentStates.kataBarSize = hamsterData.KataBarSize;

        currentStates.hamsterData.runSpeed = hamsterData.Speed;
        currentStates.hamsterData.maxJump = hamsterData.Jump;

        currentStates.hamsterData.dashSpeed = hamsterData.DashSpeed;
        currentStates.hamsterData.dashTime = hamsterData.DashTime;

        currentStates.hamsterData.magnetSize = hamsterData.MagnetSize;

        // A null skill row gives a NONE skill instead of leaving the previous hamster's skill in
        // place.
        if (skillData == null) 
		{
            currentStates.hamsterData.skillData = new HamsterSkillData ();
		}
		else 
		{
            currentStates.hamsterData.skillData = new HamsterSkillData(skillData);
		}

		currentStates.hamsterData.skin = hamsterData.Skin;
    }

    public void SetupSideKick(SideKickData data)
    {
        // Stores the caller's object itself, so later changes the caller makes to it also show up
        // in the states.
        currentStates.sideKickData = data;
    }

    public void SetupPeople(PeopleStatsRow[] data, bool[] collectFlags)
    {
        currentStates.peopleStatsRows = data;
        currentStates.peopleCollectFlags = collectFlags;
    }

    /// <summary>
    /// Effects stack per call. DASH, KATA and LIFE add to the current values, so calling this twice
    /// applies them twice, while MAGNET and SEED overwrite. Types not listed in the switch are
    /// ignored.
    /// </summary>
    public void UpdateUpgradesState(Upgrades[] upgrades)
    {
        for(int i = 0; i < upgrades.Length; ++i) 
        { 
            switch(upgrades[i].type) 
            {
                case UpgradesType.DASH:
                {
                    currentStates.hamsterData.dashSpeed += upgrades[i].value1;
                    currentStates.hamsterData.dashTime += upgrades[i].value2;

                    break;
                }
                case UpgradesType.KATA:
                {
                    currentStates.kataBarSize += upgrades[i].value1;
                    // Upgrade value2 lowers the consumption speed; for example, 5 minus 1.5 leaves
                    // 3.5.
                    currentStates.kataENConsumeSpeed -= upgrades[i].value2;

                    break;
                }
                case UpgradesType.LIFE:
                {
                    currentStates.lifeIcon = upgrades[i].icon;
                    currentStates.maxTimeLife += upgrades[i].value1;

                    break;
                }
                case UpgradesType.MAGNET:
                {
                    currentStates.magnetIcon = upgrades[i].icon;
                    // Magnet values are set, not added, so the last MAGNET entry in the array
                    // wins.
                    currentStates.magnetTime = upgrades[i].value1;
                    currentStates.magnetSize = upgrades[i].value2;

                    break;
                }
                case UpgradesType.SEED:
                {
                    currentStates.seedIcon = upgrades[i].icon;
                    // Key 101 receives the SEED upgrade's values. Insert-or-overwrite keeps a
                    // single value per table.
                    if(currentStates.inGamePowupsKataEnList.ContainsKey(101)) 
                    {
                        currentStates.inGamePowupsKataEnList[101] = upgrades[i].value1;
                    }
                    else
                    {
                        currentStates.inGamePowupsKataEnList.Add(101, upgrades[i].value1);
                    }
                    if(currentStates.inGamePowupsScoreList.ContainsKey(101)) 
                    {
                        currentStates.inGamePowupsScoreList[101] = upgrades[i].value2;
                    }
                    else
                    {
                        currentStates.inGamePowupsScoreList.Add(101, upgrades[i].value2);
                    }

                    break;
                }
            }
        }

        return;
    }

    /// <summary>
    /// Pays out one run in three steps: experience, then coin, then collected people. Each step
    /// starts inside the previous step's callback, and callback receives the level-up value from
    /// AddExp only at the end. With fromRecord the amounts come from the last-game record in
    /// GameSave, otherwise from the live ResultStates.
    /// </summary>
    internal void SaveCoinAndExpResult(bool fromRecord, IntDelegate callback)
    {
        Dictionary<string, object> scoreMdict;
        Dictionary<string, object> coinMdict;
        Dictionary<string, object> expMdict;

        int score = 0;
        int coin = 0;
        int exp = 0;
        if(fromRecord) 
        {
            scoreMdict = GameSave.GetInstance().LastGameScoreMultipleDict;
            coinMdict = GameSave.GetInstance().LastGameCoinMultipleDict;
            expMdict = GameSave.GetInstance().LastGameExpMultipleDict;

            score = GameSave.GetInstance().LastGameScore;
            // Example: LastGameCoin 150 with doubleReward 2 gives 300. The multiplier always comes
            // from the live ResultStates, even when paying a saved record.
            coin = (int)(GameSave.GetInstance().LastGameCoin * Instance.ResultStates.doubleReward);
            // Example: distance 1234.5, disExpMultiple 0.1 and doubleReward 1 give 123.45,
            // truncated to 123.
            exp = (int)(GameSave.GetInstance().LastGameRunDistance * Instance.ResultStates.disExpMultiple  * Instance.ResultStates.doubleReward);
        }
        else
        {
            scoreMdict = Instance.ResultStates.scoreMultipleDict;
            coinMdict = Instance.ResultStates.coinMultipleDict;
            expMdict = Instance.ResultStates.expMultipleDict;
            score = Instance.ResultStates.score;
            coin = (int)(Instance.ResultStates.coin * Instance.ResultStates.doubleReward);
            exp = (int)(Instance.ResultStates.runDistance * Instance.ResultStates.disExpMultiple * Instance.ResultStates.doubleReward);
        }
        object extraExp;
        // EXTRAEXP adds a fraction on top, so 123 with 0.5 becomes 184.5, truncated to 184. The
        // entry is read from the chosen dictionary, so a saved record uses its saved multiplier.
        if(expMdict.TryGetValue("EXTRAEXP", out extraExp)) exp = (int)(exp * (1 + System.Convert.ToSingle(extraExp)));

        Dictionary<string, object> pplDict;
        if(fromRecord) 
        {
            pplDict = GameSave.GetInstance().LastGameCollectPeople;
        }
        else
        {
            pplDict = Instance.ResultStates.collectPeopleDict;
        }

        // callback runs inside these nested callbacks, not before this method returns.
        GamePrepareManager.Instance.PlayerDataManager.AddExp(exp, (int levelUp)=>
        {
            OnSceneDebug.Log("GamePrepareManager.LoadResultPopup() [AddCurrency]");
            GameSave.AddCurrency(GameCurrency.COIN, coin, (int intVal, bool addsuccess) =>
            {
                OnSceneDebug.Log("GamePrepareManager.LoadResultPopup() [AddCurrency] -> Success");

                // don't want to save if people didn't collect any
                if(pplDict.Count > 0) 
                {
                    GamePrepareManager.Instance.CollectionManager.SetPeopleCollected(pplDict);

                    // The saved record is cleared, or resultSaved reset, only after the collection
                    // save returns.
                    GameSave.GetInstance().SaveCollectionData(success =>
                        {
                            if(fromRecord) 
                            {
                                GameStateManager.Instance.ClearGameRecord();
                            }
                            else
                            {
                                Instance.ResultStates.resultSaved = false;
                            }

                            callback(levelUp);        
                            return;
                        });
                }
                else
                {
                    // No people collected, so the result is marked paid and callback runs right away.
                    if(fromRecord) GameStateManager.Instance.ClearGameRecord(); else Instance.ResultStates.resultSaved = false;
                    callback(levelUp); 
                }
             
                return;
            });
          
        });
      

        return;
    }

    /// <summary>
    /// Checks each consumable's stock and its saved on/off state. One with no stock is switched off
    /// and saved, and one that is in stock and switched on applies its value to the run states.
    /// </summary>
    public void UpdateConsumablesState(Consumables[] consumables)
    {
        // Read once before the loop, so states switched off inside the loop are not reflected in
        // this int.
        currentStates.consStates = GameSave.GetInstance().GetConsumablesStates(); 

        for(int i = 0; i < consumables.Length; ++i) 
        {
            //check if cons are active
            int qty = GameSave.GetInstance().GetConsumableQty(consumables[i].type, true);
            // A zero or negative quantity turns the consumable off even if the player had enabled
            // it.
            if(qty <= 0)
            {
                // save state
                GameSave.GetInstance().SetConsumablesState(consumables[i].type, false, true);
            }
            else
            {
                if(GameSave.GetInstance().GetConsumablesState(consumables[i].type)) 
                {
                    switch(consumables[i].type)
                    {
                        case ConsumablesType.ADDLIFE:
                        {
                            currentStates.additionalTimeLife = consumables[i].value;
                            FlurryManager.LogConsumableUsed("ADDLIFE");
                            break;
                        }
                        case ConsumablesType.DASHSTART:
                        {
                            currentStates.canDashStart = true;
                            currentStates.dashStartTime = consumables[i].value;
                            break;
                        }
                        case ConsumablesType.EXTRAEXP:
                        {
                            // Stored as the EXTRAEXP multiplier, which SaveCoinAndExpResult
                            // applies as exp times one plus this value.
                            if(resultStates.expMultipleDict.ContainsKey("EXTRAEXP"))
                            {
                                resultStates.expMultipleDict["EXTRAEXP"] = consumables[i].value;
                            }
                            else 
                            {
                                resultStates.expMultipleDict.Add("EXTRAEXP", consumables[i].value);
                            }
                            FlurryManager.LogConsumableUsed("EXTRAEXP");
                            break;
                        }
                        case ConsumablesType.PUPSEX:
                        {
                            currentStates.powerupExtend = true;
                            FlurryManager.LogConsumableUsed("PUPSEX");
                            break;
                        }
                        case ConsumablesType.RESURRECT:
                        {
                            currentStates.canResurrect = true;
                            currentStates.resurrectTime = consumables[i].value;

                            break;
                        }
                    }
                }
            }
        }
        return;
    }

    /// <summary>
    /// Adds each row's non-zero KataEn, Score, Coin and Value under its ID, but only when that ID
    /// is absent. Entries already set, such as key 101 from a SEED upgrade, therefore win, and so
    /// does the first of any duplicate IDs. ID 901 never enters the coin table.
    /// </summary>
    public void UpdateInGamePupsState(InGamePupsStats inGamePupsStats)
    {
        for(int i = 0; i < inGamePupsStats.Rows.Count; ++i) 
        {
            if(inGamePupsStats.Rows[i].KataEn != 0 && !currentStates.inGamePowupsKataEnList.ContainsKey(inGamePupsStats.Rows[i].ID)) 
            {
                currentStates.inGamePowupsKataEnList.Add(inGamePupsStats.Rows[i].ID, inGamePupsStats.Rows[i].KataEn);
            }
            if(inGamePupsStats.Rows[i].Score != 0 && !currentStates.inGamePowupsScoreList.ContainsKey(inGamePupsStats.Rows[i].ID)) 
            {
                currentStates.inGamePowupsScoreList.Add(inGamePupsStats.Rows[i].ID, inGamePupsStats.Rows[i].Score);
            }
            if(inGamePupsStats.Rows[i].Coin != 0 && !currentStates.inGamePowupsCoinList.ContainsKey(inGamePupsStats.Rows[i].ID) && inGamePupsStats.Rows[i].ID != 901) 
            {
                currentStates.inGamePowupsCoinList.Add(inGamePupsStats.Rows[i].ID, inGamePupsStats.Rows[i].Coin);
            }
            if(inGamePupsStats.Rows[i].Value != 0 && !currentStates.inGamePowupsValueList.ContainsKey(inGamePupsStats.Rows[i].ID)) 
            {
                currentStates.inGamePowupsValueList.Add(inGamePupsStats.Rows[i].ID, inGamePupsStats.Rows[i].Value);
            }
        }
    }
}
