/*
 * Drives three tile spawners, one each for the normal, bonus and kata game modes. It gives the
 * player start and camera positions for each mode from that spawner's tile root plus a per-mode
 * offset. Init sets up the spawners, subscribes to their all-tiles-spawned events and loads the
 * first level into each. As the player moves, only the current mode's spawner loads more tiles.
 * When the normal spawner runs out, it gets the next level, with the last level repeating, and the
 * background fades when it changes.
 */
using GamePopup;
using UnityEngine;

public class StageManager : MonoBehaviour
{
    public TileSpawnController normalTileSpawner;
    public TileSpawnController bonusTileSpawner;
    public TileSpawnController kataTileSpawner;

    public Vector3 offsetNormal  = Vector3.zero;
    public Vector3 offsetBonus  = Vector3.zero;
    public Vector3 offsetKata = Vector3.zero;

    public Vector3 normalPlayerOffset = Vector3.zero;
    public Vector3 bonusPlayerOffset = Vector3.zero;
    public Vector3 kataPlayerOffset = Vector3.zero;

    public GameBackGroundData currentBgData;
    public int currentLevel;

    public Vector3 GetPlayerStartPos(GameGlobal.GameMode mode)
    {
        switch (mode)
        {
            case GameGlobal.GameMode.Normal:
                // Only Normal mode adds one unit upward; the default case uses the normal spawner
                // without it.
                return normalTileSpawner.tileRoot.localPosition + normalPlayerOffset + Vector3.up;
            case GameGlobal.GameMode.Bonus:
                return bonusTileSpawner.tileRoot.localPosition + bonusPlayerOffset;
            case GameGlobal.GameMode.Kata:
                return kataTileSpawner.tileRoot.localPosition + kataPlayerOffset;
            default:
                return normalTileSpawner.tileRoot.localPosition + normalPlayerOffset;
        }
    }

    public Vector3 GetCamOffset(GameGlobal.GameMode mode)
    {
        switch (mode)
        {
            case GameGlobal.GameMode.Normal:
                return normalTileSpawner.tileRoot.localPosition + offsetNormal;
            case GameGlobal.GameMode.Bonus:
                return bonusTileSpawner.tileRoot.localPosition + offsetBonus;
            case GameGlobal.GameMode.Kata:
                return kataTileSpawner.tileRoot.localPosition + offsetKata;
            default:
                return normalTileSpawner.tileRoot.localPosition + offsetNormal;
        }
    }
    #region init stage manager
    public void Init()
    {
        normalTileSpawner.Init();
        normalTileSpawner.OnAllTileSpawned += HandleOnAllNormalTileSpawned;
        bonusTileSpawner.Init();
        bonusTileSpawner.OnAllTileSpawned += HandleOnAllBonusTileSpawned;
        kataTileSpawner.Init();
        kataTileSpawner.OnAllTileSpawned += HandleOnAllKataTileSpawned;
        InitLevel();
    }

    private void InitLevel()
    {
        currentLevel = 0; //first level always 0

        LevelData levelData = LevelManager.Instance.GetLevelData(currentLevel);
        // The background is reloaded only when this level's background data differs from the
        // current one.
        if(currentBgData != levelData.bgData) // init bg
        {
            currentBgData = levelData.bgData;
            InGameManager.Instance.uiController.LoadBG(currentBgData);
        }
        normalTileSpawner.InitLevel(levelData);
        normalTileSpawner.LoadStartTile();
        InGameManager.Instance.uiController.ShowStageLable(levelData.bgData.bgNameKey);

        // The bonus and kata spawners each use a single level data rather than one looked up by
        // level index.
        bonusTileSpawner.InitLevel(LevelManager.Instance.GetBonusLevelData());
        bonusTileSpawner.LoadStartTile();

        kataTileSpawner.InitLevel(LevelManager.Instance.GetKataLevelData());
        kataTileSpawner.LoadStartTile();
    }

    public LevelData LoadNextLevel()
    {
        // Returns the data at currentLevel without advancing it.
        return LevelManager.Instance.GetLevelData(currentLevel);
    }

    public void ResetKataLevel()
    {
        // Resetting comes before loading the start tile, so the kata stage restarts from its first
        // tile.
        kataTileSpawner.ResetLevel();
        kataTileSpawner.LoadStartTile();
    }

    #endregion init stage manager
    #region interface

    public void AddTileWhenPlayerMove(float floatValue)
    {
        // Ignored during a mode transition, so no spawner grows while the modes switch.
        if (InGameManager.Instance.inModeTransition) return;

        switch (InGameManager.Instance.gameMode)
        {
            case GameGlobal.GameMode.Normal:
                // The distance is truncated to whole units, for example 12.9 becomes 12. A mode
                // not listed here loads nothing.
                normalTileSpawner.LoadTileToDis((int)floatValue);
                return;
            case GameGlobal.GameMode.Bonus:
                bonusTileSpawner.LoadTileToDis((int)floatValue);
                return;
            case GameGlobal.GameMode.Kata:
                kataTileSpawner.LoadTileToDis((int)floatValue);
                return;
        }
    }

    #endregion interface

    private void HandleOnAllNormalTileSpawned(TileSpawnController spawner)
    {
        // Advances only while a later level exists, so once at the end the spawner keeps getting
        // the last level's data. For example, with 3 levels the sequence is 0, 1, 2, then 2 again.
        if (currentLevel < LevelManager.Instance.GetNumOfLevel() - 1)
        {
            ++ currentLevel;
        }
        LevelData levelData = LevelManager.Instance.GetLevelData(currentLevel);
        spawner.SetNextLevelData(levelData);

        if (currentBgData != levelData.bgData)
        {
            currentBgData = levelData.bgData;
            // The stage label appears only after the fade completes, and uses the background data
            // stored here.
            InGameManager.Instance.uiController.LoadBGWithFade(currentBgData ,() =>
            {
                InGameManager.Instance.uiController.ShowStageLable(currentBgData.bgNameKey);
            });
        }
    }

    private void HandleOnAllBonusTileSpawned(TileSpawnController spawner)
    {
        // The bonus spawner gets the same bonus level data each time it runs out.
        spawner.SetNextLevelData(LevelManager.Instance.GetBonusLevelData());
    }

    /// <summary>
    /// The kata spawner is given no next level here; ResetKataLevel restarts it from its start
    /// tile.
    /// </summary>
    private void HandleOnAllKataTileSpawned(TileSpawnController spawner)
    {
    }
}
