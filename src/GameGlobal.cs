/*
 * Holds shared enums, constants and static settings for the game, with no methods. VersionCode is
 * the value FlurryManager reports when its analytics service is bound.
 */
using UnityEngine;

public static class GameGlobal
{
    public enum GameLayer
    {
        NONE,
        /// <summary>
        /// Values start at 8, the first index Unity leaves for user-defined layers, and run to 21;
        /// NONE takes 0.
        /// </summary>
        Player = 8,
        Ground = 9,
        Blocks = 10,
        Obstacles = 11,
        Powerups = 12,
        Region = 13,
        PlayerChecker = 14,
        Magnetic = 15,
        Hook = 16,
        People = 17,
        Foot = 18,
        PlayerBody = 19,
        UI = 20,
        Shake = 21,
    }

    public enum SettingOption
    {
        Music = 0,
        SFX = 1,
        ControlSwitch = 2,
        Notification = 3,
        Languages = 4,
        FBLogout = 5,
        FBLogin = 6,
    }

    public enum Language
    {
        EN = 0,
        ZH_CN = 1,
        ZH_TW = 2,
    }

    public enum PlayerState
    {
        /// <summary>
        /// Values are powers of two, so states can be combined and tested with bitwise operators,
        /// though the enum has no Flags attribute.
        /// </summary>
        RUN = 1,
        JUMP = 2,
        SLIDE = 4,
        FALLING = 8,
        LANDING = 16,
        HIT = 32,
        EXPIRE = 64,
        REVIVE = 128,
        TUNNELING = 256,
        KATA = 512,
    }

    public enum KataPlayerState
    {
        MOVE = 1,
        HOOK = 2,
        BLOCKED = 4,
        TRANS = 8,
    }

    public enum GameMode
    {
        Normal = 0,
        Bonus = 1,
        Kata = 2
    }

    public enum InGameButtonID
    {
        LEFT = 0,
        RIGHT = 1,
        SCREEN = 2,
        DASH = 3,
    }

    public enum ControlState
    {
        NONE,
        JUMP,
        SLIDE
    }

    public static int PLAYER_Z_ORDER;


    /// <summary>
    /// These fields are static but neither readonly nor const, so any code can reassign them at
    /// runtime.
    /// </summary>
    public static string LEVEL_LIST_ASSET_NAME = "levelList";
    public static string LEVEL_ASSET_NAME_FORMAL = "0000";
    public static string LEVEL_ASSET_FILE_FORMAL = ".asset";
    public static string LEVEL_EDIT_FOLDER_PATH = "Assets/GameData/Level/";
    public static string LEVEL_FOLDER_PATH = "LevelData/";

    public static int MAX_GAME_TIME_LIFE = 300;
    public static int START_COINS = 3000;

    public static string Version = "1.1.1";
    public static string VersionCode = "19";
}
