/*
 * Serializable records for a mission and its reward, filled from a mission stats spreadsheet row
 * and a reward built by the mission manager.
 */
using UnityEngine;

[System.Serializable()]
public class Mission
{
	// completion data
	public string missionid; 
	public MissionType type;
	public int level;
	public int value;  // object of "kill X zombies", "jump X times", depends on type
	public MissionReward reward;
	public string desc;
	public int refreshCost;
	public GameCurrency refreshCurrency;
	public string achievementID;

	/// <summary>
	/// The row's Type string must name a MissionType member or Enum.Parse throws; the mission id is
	/// stored as passed in, not read from the row.
	/// </summary>
	public Mission(string _id,Google2u.MissionStatsRow _row,MissionReward _reward)
	{
		missionid = _id;
		type = (MissionType) System.Enum.Parse(typeof(MissionType),_row.Type);
		level = _row.Level;
		value = _row.Value;
		refreshCost = _row.RefreshCost;
		refreshCurrency = _row.CostType.ParseTo<GameCurrency>();
		desc = _row.Description;
		achievementID = _row.playAchievementID;
		reward = _reward;
	}

}

[System.Serializable()]
public class MissionReward
{
	// completion reward
	public string missionid;
	public MissionRewardType type;
	public int value;   

	/// <summary>
	/// MissionManager passes the reward stats id here, in the form MRID_ plus two digits.
	/// </summary>
	public MissionReward(string _id ,MissionRewardType _type, int _value)
	{
		missionid = _id;
		type = _type;
		value = _value;
	}
}
