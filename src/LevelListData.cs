/*
 * Asset holding the ordered level list plus separate bonus and kata level references; AddLevel
 * edits the list by rebuilding the array through a List.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelListData : ScriptableObject {

    public LevelData[] levelReferenceList;
	public LevelData bonusReference;
    public LevelData kataReference;
    
    /// <summary>
    /// Replaces the entry at levelIdx, or appends when the index is at or past the end, so index 9
    /// on a three-level list lands at index 3; a null or empty list starts fresh.
    /// </summary>
    public void AddLevel(LevelData levelData, int levelIdx)
    {
        List<LevelData> levels = new List<LevelData>();
        if (levelReferenceList != null && levelReferenceList.Length > 0)
        {
            levels.AddRange(levelReferenceList);
        }

        if (levelIdx >= levels.Count)
        {
            levels.Add(levelData);
        }
        else
        {
            levels[levelIdx] = levelData;
        }

        levelReferenceList = levels.ToArray();
    }
}
