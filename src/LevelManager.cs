/*
 * Lazily created singleton that loads the level list asset from Resources on first access and
 * serves level data from it. If the asset fails to load, _initialized stays false and every getter
 * returns 0 or null without touching the list.
 */
using UnityEngine;

public class LevelManager
{
	private static LevelManager _inst;
	private LevelListData _levelList;
	private  bool _initialized = false;
	public static LevelManager Instance {
		get {
			if (_inst == null) {
				_inst = new LevelManager ();
				// Loading runs only once: after a failed load _inst is already set, so later
				// accesses do not retry.
				_inst.InitLevelManager ();
			}
			return _inst;
		}
	}

	private void InitLevelManager ()
	{
        _levelList = Resources.Load(GameGlobal.LEVEL_FOLDER_PATH + GameGlobal.LEVEL_LIST_ASSET_NAME ,typeof(LevelListData)) as LevelListData;
        if (_levelList != null)
        {
            _initialized = true;
        }
	}
	
	public int GetNumOfLevel ()
	{
		if (_initialized) {
			return _levelList.levelReferenceList.Length;
		} else {
			return 0;
		}
	}

	public LevelData GetLevelData (int idx)
	{
		if (_initialized) {

			// An idx at or past the level count yields null rather than throwing.
			if (idx < _levelList.levelReferenceList.Length) {
				return _levelList.levelReferenceList [idx];
			} else {
				return null;
			}
		
		} else {
			return null;
		}
	}

	public LevelData GetBonusLevelData ()
	{
		if (_initialized) {
			return _levelList.bonusReference;
		} else {
			return null;
		}
	}

    public LevelData GetKataLevelData()
    {
        if (_initialized)
        {
            return _levelList.kataReference;
        }
        else
        {
            return null;
        }
    }
}
