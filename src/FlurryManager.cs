/*
 * Forwards named game events, with optional string-keyed parameters, to an analytics service
 * fetched from the SDK class. Start binds the service at once if AdManager reports it is
 * initialized. Otherwise it waits for the SDK's OnSDKInitialized event. Until Init runs, the
 * initialized flag stays false and the logging methods send nothing, so early events are dropped,
 * not queued. The many static Log* helpers each build a small dictionary with fixed keys and hand
 * it to the component reached through Instance, so callers never hold a reference to it.
 */
using Aether;
using System.Collections.Generic;
using UnityEngine;

public class FlurryManager : Singleton<FlurryManager>
{
    /// <summary>
    /// Set once in Init by looking up the "analytics" service; every event sent by this class goes
    /// through it.
    /// </summary>
    AnalyticsService analytics;
    /// <summary>
    /// False until Init runs; LogEvent and both LogEventWithParams overloads check it first and
    /// drop the event while it is false.
    /// </summary>
    bool initialized = false;
    // Use this for initialization
    void Start()
    {
        // If AdManager reports ready, the service is bound now; otherwise Init is deferred to the
        // SDK callback below.
        if(AdManager.Instance.IsInitialized)
        {
            Init();
        }
        else
        {
            // Subscribing defers Init to the SDK callback, and the handler removes itself after
            // its first call.
            SDK.OnSDKInitialized += SDK_OnSDKInitialized;
        }
        
    }

    void SDK_OnSDKInitialized()
    {        
        Init();
        // Removing the handler after the first call keeps a later raise of the event from running
        // Init again.
        SDK.OnSDKInitialized -= SDK_OnSDKInitialized;
    }

    /// <summary>
    /// Binds the service, opens the logging guard and reports the game version; reached either
    /// directly from Start or from the SDK callback.
    /// </summary>
    void Init()
    {
        analytics = SDK.getService("analytics") as AnalyticsService;
        // The flag is set before LogGameVersionCode, so the version event passes the guard in
        // LogEventWithParams instead of being dropped.
        initialized = true;
        LogGameVersionCode();
    }

    public void LogEvent(string eventName)
    {
        // Events are dropped, not queued, before Init has run or when IsNullOrEmpty flags the
        // name.
        if (!initialized || eventName.IsNullOrEmpty())
        {
            return;
        }
        analytics.LogEvent(eventName);
    }

    public void LogEventWithParams(string eventName, Dictionary<string, object> eventParams)
    {
        if(!initialized || eventName.IsNullOrEmpty())
        {
            return;
        }
        analytics.LogEvent(eventName, eventParams);
    }

    /// <summary>
    /// Takes parameters as alternating key and value strings and turns them into a dictionary for
    /// the other overload. Example: ("Name", "Bob", "Level", "", "Name", "Al") gives {Name: Al}.
    /// The Level pair is skipped because its value is empty, and the second Name pair overwrites
    /// the first.
    /// </summary>
    public void LogEventWithParams(string eventName, params string[] args)
    {
        if(!initialized || eventName.IsNullOrEmpty())
        {
            return;
        }
        // An odd count means a key without a value, so the whole event is dropped, not just the
        // last key.
        if((args.Length % 2) == 1)
        {
            return;
        }
        Dictionary<string, object> eventParams = new Dictionary<string, object>();
        for (int i = 0; i < args.Length; i = i + 2)
        {
            // A pair is skipped when IsNullOrEmpty flags either side; the other pairs are still
            // sent, even if none remain and the dictionary is empty.
            if (!args[i].IsNullOrEmpty() && !args[i+1].IsNullOrEmpty())
            {
                // Indexer assignment, not Add, so a repeated key keeps its last value instead of
                // throwing.
                eventParams[args[i]] = args[i + 1];
            }
        }
        // The Dictionary argument selects the dictionary overload, which repeats the
        // initialization and name checks before sending.
        LogEventWithParams(eventName, eventParams);
    }

    /// <summary>
    /// Also writes to the Unity console, and that line runs even when the event itself is dropped
    /// before Init.
    /// </summary>
    public static void LogPlayerLevel(int level)
    {
        Debug.Log("Flurry - Player levels:" + level);
        var eventParams = new Dictionary<string, object>();
        // Levels, counts, days and distances in these helpers are sent as strings via ToString,
        // except where noted below.
        eventParams.Add("Level", level.ToString());
        Instance.LogEventWithParams("Player levels", eventParams);
    }

    public static void LogEnterCharacterPage()
    {
        // Static helpers reach the component through Instance rather than a stored reference.
        // Helpers without parameters call LogEvent directly.
        Instance.LogEvent("character_page_btn");
    }

    public static void LogCharacterPurchaseTapped(string name, string currency)
    {
        var eventParams = new Dictionary<string, object>();
        // Add throws on a repeated key, but each helper uses fixed, distinct keys, so that cannot
        // happen here.
        eventParams.Add("Name", name);
        eventParams.Add("Currency", currency);
        Instance.LogEventWithParams("character_purchased_btn", eventParams);
    }

    public static void LogCharacterPurchased(string name, string currency)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Name", name);
        eventParams.Add("Currency", currency);
        Instance.LogEventWithParams("character_purchased", eventParams);
    }

    public static void LogCharacterUpgradeTapped(string name, int level, string currency)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Name", name);
        eventParams.Add("Level", level.ToString());
        eventParams.Add("Currency", currency);
        Instance.LogEventWithParams("character_upgrade_btn", eventParams);
    }

    public static void LogCharacterUpgraded(string name, int level, string currency)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Name", name);
        eventParams.Add("Level", level.ToString());
        eventParams.Add("Currency", currency);
        Instance.LogEventWithParams("character_upgrade", eventParams);
    }

    public static void LogEnterSidekickPage()
    {
        Instance.LogEvent("sidekick_page_btn");
    }

    public static void LogSidekickPurchaseTapped(string name, string currency)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Name", name);
        eventParams.Add("Currency", currency);
        Instance.LogEventWithParams("sidekick_purchased_btn", eventParams);
    }

    public static void LogSidekickPurchased(string name ,string currency)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Name", name);
        eventParams.Add("Currency", currency);
        Instance.LogEventWithParams("sidekick_purchased", eventParams);
    }

    public static void LogSidekickUpgradeTapped(string name , int level, string currency)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Name", name);
        eventParams.Add("Level", level.ToString());
        eventParams.Add("Currency", currency);
        Instance.LogEventWithParams("sidekick_upgrade_btn", eventParams);
    }

    public static void LogSidekickUpgraded(string name, int level, string currency)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Name", name);
        eventParams.Add("Level", level.ToString());
        eventParams.Add("Currency", currency);
        Instance.LogEventWithParams("sidekick_upgrade", eventParams);
    }

    public static void LogLoginFBTapped()
    {
        Instance.LogEvent("fb_btn");
    }

    public static void LogLoginFB(string state)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("State", state);
        Instance.LogEventWithParams("fb", eventParams);
    }

    public static void LogFacebookLoginError(string error)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Error", error);
        // The event name is sent exactly as written, spaces and capitals included, so queries on
        // the analytics side must use the same text.
        Instance.LogEventWithParams("Facebook Login Error", eventParams);
    }

    public static void LogLogoutFB()
    {
        Instance.LogEvent("Logout Facebook");
    }

    public static void LogCollectionTapped()
    {
        Instance.LogEvent("collection_btn");
    }

    public static void LogCollectionClaimed(string name)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Name", name);
        Instance.LogEventWithParams("collection_claimed", eventParams);
    }

    public static void LogPowerupTapped(string name, int level)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Name", name);
        eventParams.Add("Level", level.ToString());
        Instance.LogEventWithParams("powerup_btn", eventParams);
    }

    public static void LogPowerupUpgraded(string name, int level)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Name", name);
        eventParams.Add("Level", level.ToString());
        Instance.LogEventWithParams("powerup_upgrade", eventParams);
    }

    public static void LogConsumableTapped(string name)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Name", name);
        Instance.LogEventWithParams("item_tapped", eventParams);
    }

    public static void LogConsumableActive(string name, string action)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Name", name);
        eventParams.Add("Action", action);
        Instance.LogEventWithParams("powerup_active", eventParams);
    }

    public static void LogConsumableUsed(string name)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Name", name);
        Instance.LogEventWithParams("powerup_used_ingame", eventParams);
    }

    public static void LogConsumableChestClaimed(string name )
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Name", name);
        Instance.LogEventWithParams("powerup_chest_claimed", eventParams);
    }

    public static void LogMissionCompletion(string type, int level, string reward)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Type", type);
        eventParams.Add("Level", level.ToString());
        eventParams.Add("Reward", reward);
        Instance.LogEventWithParams("mission_completed", eventParams);
    }

    public static void LogMissionTapped()
    {
        // Sends the same event name as LogMissionSkipped but with no parameters, so the two calls
        // can be told apart only by whether parameters are present.
        Instance.LogEvent("mission_skip");
    }

    public static void LogMissionSkipped(string type, int level, string reward)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Type", type);
        eventParams.Add("Level", level.ToString());
        eventParams.Add("Reward", reward);
        Instance.LogEventWithParams("mission_skip", eventParams);
    }

    public static void LogFreeChestTapped()
    {
        Instance.LogEvent("free_chest_btn");
    }

    public static void LogFreeChestClaimed()
    {
        Instance.LogEvent("free_chest_claimed");
    }

    public static void LogHamsterPackTapped(string name)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Name", name);
        Instance.LogEventWithParams("hamster_pack_btn", eventParams);
    }

    public static void LogHamsterPackPurchased(string name , bool click)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Name", name);
        // The bool is stored boxed as an object, not converted to a string like the numeric
        // values.
        eventParams.Add("Click", click);
        Instance.LogEventWithParams("hamster_pack_purchased", eventParams);
    }

    public static void LogSidekickPackTapped(string name)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Name", name);
        Instance.LogEventWithParams("sidekick_pack_btn", eventParams);
    }

    public static void LogSidekickPackPurchased(string name, bool click)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Name", name);
        eventParams.Add("Click", click);
        Instance.LogEventWithParams("sidekick_pack_purchased", eventParams);
    }

    public static void LogConsumablePackTapped(string name)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Name", name);
        Instance.LogEventWithParams("powerup_pack_btn", eventParams);
    }

    public static void LogConsumablePackPurchased(string name, bool click)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Name", name);
        eventParams.Add("Click", click);
        Instance.LogEventWithParams("powerup_pack_purchased", eventParams);
    }

    public static void LogEnterCoinPage()
    {
        Instance.LogEvent("coin_page_btn");
    }

    public static void LogCoinPackTapped(string name)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Name", name);
        Instance.LogEventWithParams("coin_pack_btn", eventParams);
    }

    public static void LogCoinPackPurchased(string name)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Name", name);
        Instance.LogEventWithParams("coin_pack_purchased", eventParams);
    }

    public static void LogFreeCoinTapped()
    {
        Instance.LogEvent("free_coin_btn");
    }

    public static void LogFreeCoinCliamed()
    {
        Instance.LogEvent("free_coin_claimed");
    }

    public static void LogEnterGemPage()
    {
        Instance.LogEvent("gems_page_btn");
    }

    public static void LogGemPackTapped(string name)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Name", name);
        Instance.LogEventWithParams("gems_pack_btn", eventParams);
    }

    public static void LogGemPackPurchased(string name)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Name", name);
        Instance.LogEventWithParams("gems_pack_purchased", eventParams);
    }

    public static void LogFreeGemTapped()
    {
        Instance.LogEvent("free_gems_btn");
    }

    public static void LogFreeGemCliamed()
    {
        Instance.LogEvent("free_gems_claimed");
    }

    public static void LogEnterStaminaPage()
    {
        Instance.LogEvent("stamina_page_btn");
    }

    public static void LogStaminaRefilledAdTapped()
    {
        Instance.LogEvent("stamina_refilled_ad_btn");
    }

    public static void LogStaminaRefilledWithAd()
    {
        Instance.LogEvent("stamina_refilled_ad");
    }

    public static void LogStaminaRefilledGemTapped()
    {
        Instance.LogEvent("stamina_refilled_gem_btn");
    }

    public static void LogStaminaRefilledWithGem()
    {
        Instance.LogEvent("stamina_refilled_gem");
    }

    public static void LogStaminaUnlockTapped()
    {
        Instance.LogEvent("stamina_unlock_btn");
    }

    public static void LogStaminaUnlocked()
    {
        Instance.LogEvent("stamina_unlock");
    }

    public static void LogStaminaUnlimitedTapped()
    {
        Instance.LogEvent("stamina_unlimited_btn");
    }

    public static void LogStaminaUnlimited()
    {
        Instance.LogEvent("stamina_unlimited");
    }

    public static void LogNoStamina()
    {
        Instance.LogEvent("no_stamina");
    }

    public static void LogDoubleReward(string action)
    {
        var eventParams = new Dictionary<string, object>();
        // The key is lowercase "action", here and in LogAdRewarded. Under the default
        // case-sensitive comparison it differs from the "Action" key used by LogConsumableActive
        // and LogInGameResurrect.
        eventParams.Add("action", action);
        Instance.LogEventWithParams("double_rewards", eventParams);
    }

    public static void LogAdRewarded(string id, string action)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("action", action);
        // The event name depends on the caller: an id of "rewarded" yields "ad_rewarded". Because
        // of the prefix the name is never empty, so the name check always passes, and a null id
        // yields just "ad_".
        Instance.LogEventWithParams("ad_" + id, eventParams);
    }

    public static void LogFailToPreload(string id , string msg)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("ID", id);
        eventParams.Add("msg", msg);
        Instance.LogEventWithParams("fail_to_preload", eventParams);
    }

    public static void LogFailToInit(string msg)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("msg", msg);
        Instance.LogEventWithParams("fail_to_init", eventParams);
    }

    public static void LogFailToStart(string id, string msg)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("ID", id);
        eventParams.Add("msg", msg);
        Instance.LogEventWithParams("fail_to_start", eventParams);
    }

    public static void LogFailReward(string id, string msg)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("ID", id);
        eventParams.Add("msg", msg);
        Instance.LogEventWithParams("fail_to_reward", eventParams);
    }

    public static void LogInGameCoinsEarned(string name, int coins)
    {
        var eventParams = new Dictionary<string, object>();
        // The character name is keyed "Hamster" here and in LogInGameStageReached, not "Name" as
        // in the other helpers.
        eventParams.Add("Hamster", name);
        eventParams.Add("Coins", coins.ToString());
        Instance.LogEventWithParams("coins_earned", eventParams);
    }

    public static void LogInGameStageReached(string name, int level)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Hamster", name);
        // Unlike the other helpers, the stage number goes in as a boxed int rather than a string.
        eventParams.Add("Stage", level);
        Instance.LogEventWithParams("level_reached", eventParams);
    }

    public static void LogInGameResurrect(string action)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Action", action);
        Instance.LogEventWithParams("resurrect", eventParams);
    }

    public static void LogKataModeActivatedPerPlay(int activated)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Activated", activated.ToString());
        Instance.LogEventWithParams("kata_per_play", eventParams);
    }

    public static void LogCharacterCompletion(string name, int maxEnergy, int dis)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Name", name);
        eventParams.Add("MaxEnergy", maxEnergy.ToString());
        eventParams.Add("Distance", dis.ToString());
        Instance.LogEventWithParams("character_completion", eventParams);
    }

    public static void LogSettingBtn()
    {
        Instance.LogEvent("setting_btn");
    }

    public static void LogLanguageBtn()
    {
        Instance.LogEvent("language_btn");
    }

    public static void LogLanguageChange(string name)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("language", name);
        Instance.LogEventWithParams("language_changed", eventParams);
    }

    public static void LogDailybonusBtn()
    {
        Instance.LogEvent("dailybonus_btn");
    }

    public static void LogRatingConfirm(int day)
    {
        var eventParams = new Dictionary<string, object>();
        eventParams.Add("Day", day.ToString());
        Instance.LogEventWithParams("Rating Confirm", eventParams);
    }

    public static void LogRatingExit()
    {
        Instance.LogEvent("Rating Exit");
    }

    public static void LogGameVersionCode()
    {
        var eventParams = new Dictionary<string, object>();
        // Sends GameGlobal.VersionCode. Init calls this method once the service is bound, so the
        // version is reported each time the component starts logging.
        eventParams.Add("Version", GameGlobal.VersionCode);
        Instance.LogEventWithParams("Game Version", eventParams);
    }

    public static void LogGotoLikeFansPage()
    {
        Instance.LogEvent("Go To Like Fans Page");
    }
}
