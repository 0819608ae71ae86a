/*
 * Chooses, persists and settles the player's current mission. Mission IDs combine a short code per
 * MissionType with the saved progress level for that type, such as JT_03, and are looked up in the
 * MissionStats table. The current ID and reward type are stored in GameSave so they survive
 * restarts, while the built Mission is cached in memory. GetCurrentMission rebuilds the cache
 * lazily, NextMission picks a type different from the last one, and both RenewMission and
 * CompleteCurrentMission end by advancing and saving. missionStats and rewardStats must be
 * assigned, or fetched by GetGameDataStats, before any lookup.
 */
using UnityEngine;
using System;
using Google2u;

public class MissionManager : MonoBehaviour
{	
	
	public MissionStats missionStats;
	public MissionRewardStats rewardStats;
	private Mission currentMission;	

	/// <summary>
	/// Indexed by the integer value of MissionType, so the order must follow the enum declaration,
	/// with one code per member.
	/// </summary>
	string[] missionTypeShortNames = {"RD","DO","JT","RK","DB","EP","CC","CS"};// Mission Row Id
	string missionRewardShortName = "MRID";
	
	public void GetGameDataStats ()
	{
		if (missionStats == null) {
			missionStats = GetComponent<MissionStats> ();
		}
		
		if (rewardStats == null) {
			rewardStats = GetComponent<MissionRewardStats> ();
		}
	}
	



	private MissionType GetRandomMissionType ()
	{
		Array enumValues = Enum.GetValues (typeof(MissionType));
		return (MissionType)enumValues.GetValue (UnityEngine.Random.Range (0, enumValues.Length));
	}

	private MissionRewardType GetRandomRewardType(){
		// The exclusive upper bound gives 0, 1 or 2, which are cast directly to MissionRewardType.
		return (MissionRewardType)UnityEngine.Random.Range(0,3);
	}
	
	/// <summary>
	/// Rerolls until the pick differs from except, so the result is uniform over the remaining
	/// types.
	/// </summary>
	private MissionType GetRandomMissionType (MissionType except)
	{
		Array enumValues = Enum.GetValues (typeof(MissionType));
		MissionType newMission = except;
		while (newMission == except) {
			newMission = (MissionType)enumValues.GetValue (UnityEngine.Random.Range (0, enumValues.Length));
		}
		return newMission;
	}

	private string GetMissionStatsID(MissionType targetType, int process)
	{
		// The "00" format pads the level to two digits: the type at index 2 with level 3 gives
		// JT_03, while 100 would give three digits.
		return missionTypeShortNames[(int)targetType] + "_" + process.ToString("00");
	}

	private string GetNextRandomMissionID ()
	{
		MissionType newMissionType = GetRandomMissionType ();
		int curProcess = GameSave.GetInstance().GetMissionProcess(newMissionType);
        return GetMissionStatsID(newMissionType, curProcess);
	}

	private string GetNextRandomMissionID (MissionType except)
	{
		MissionType newMissionType = GetRandomMissionType (except);
		int curProcess = GameSave.GetInstance().GetMissionProcess(newMissionType);
        return GetMissionStatsID(newMissionType, curProcess);
	}

	public string GetMissionRewardStatsID( int id)
	{
		return missionRewardShortName + "_" + id.ToString("00");
	}

    /// <summary>
    /// Reuses the saved reward type unless none is saved (a negative value) or reRandom is set;
    /// otherwise it draws by weight in the order coin, gem, coupon and casts the index straight to
    /// MissionRewardType, so COIN, GEM and COUPON must have values 0, 1 and 2 for rates and amounts
    /// to pair up.
    /// </summary>
    public MissionReward GetMissionReward(MissionStatsRow statsRow, bool reRandom)
    {
        MissionRewardType rType;
        int rValue = 0;

        string rewardID = GetMissionRewardStatsID(statsRow.RewardID);
        MissionRewardStatsRow rewardRow = rewardStats.GetRow(rewardID);

		int currentType = GameSave.GetInstance().CurrentRewardType;
		if( currentType < 0 || reRandom) {
			int[] rProbs = new int[3];
			rProbs[0] = rewardRow.Coins_Rate;
			rProbs[1] = rewardRow.Gems_Rate;
			rProbs[2] = rewardRow.Coupons_Rate;
			OnSceneDebug.Log("missionManager.GetMissionReward() [mission probs process] with probs="+rProbs[0]+" "+rProbs[1]+" "+rProbs[2]);
			rType = (MissionRewardType) GameTools.ChooseWithRates(rProbs);
			OnSceneDebug.Log("missionManager.GetMissionReward() with rType=" + rType);
			// Saving the drawn type lets a later GetCurrentMission, which passes reRandom false,
			// rebuild the same reward after a restart.
			GameSave.GetInstance().CurrentRewardType = (int)rType;
		} else {
			rType = (MissionRewardType) currentType;
		}
					
		switch (rType)
		{
			case MissionRewardType.COIN:
				rValue = rewardRow.Coins;
			break;
			case MissionRewardType.COUPON:
				rValue = rewardRow.Coupons;
			break;
			case MissionRewardType.GEM:
				rValue = rewardRow.Gems;
			break;
		}

        return new MissionReward(rewardID, rType, rValue);
    }

    /// <summary>
    /// Returns the cached mission if present; otherwise uses the saved ID, or rolls and saves a new
    /// one when none is stored, keeping any saved reward type.
    /// </summary>
    public Mission GetCurrentMission()
    {
        if (currentMission != null)
        {
           return currentMission;
        }

        string currentMissionId = GameSave.GetInstance().CurrentMissionId;
        // start random mission
        if (string.IsNullOrEmpty(currentMissionId))
        {
            currentMissionId = GetNextRandomMissionID();
            GameSave.GetInstance().CurrentMissionId = currentMissionId;
        }

        MissionStatsRow statsRow = missionStats.GetRow(currentMissionId);

        currentMission = new Mission( currentMissionId, statsRow ,GetMissionReward(statsRow,false));

        return currentMission;
    }
	
	public MissionStatsRow GetMissionRow(MissionType type,int process)
	{
		string missionID = GetMissionStatsID(type,process);
		return missionStats.GetRow(missionID);
	}
	
	
	/// <summary>
	/// Unlike GetCurrentMission, this always picks a new ID, excludes the previous mission's type
	/// and redraws the reward type.
	/// </summary>
	public void NextMission()
	{
		string currentMissionId = GameSave.GetInstance().CurrentMissionId;
		// start random mission
		if (string.IsNullOrEmpty(currentMissionId))
		{
			currentMissionId = GetNextRandomMissionID();
			GameSave.GetInstance().CurrentMissionId = currentMissionId;
		}
		else
		{
			// next mission except for the same mission type
			MissionStatsRow statsRow = missionStats.GetRow(currentMissionId);
			MissionType preType = (MissionType) Enum.Parse(typeof(MissionType),statsRow.Type);
			currentMissionId = GetNextRandomMissionID(preType);
			GameSave.GetInstance().CurrentMissionId = currentMissionId;
		}

		OnSceneDebug.Log("missionManager.NextMission() with currentMissionId=" + currentMissionId);

		MissionStatsRow currentRow = missionStats.GetRow(currentMissionId);
		currentMission = new Mission( currentMissionId, currentRow,GetMissionReward(currentRow,true));
	}

	/// <summary>
	/// Calls back false if the balance is too low or the payment fails; otherwise, after payment, it
	/// moves to the next mission and the save reports the result.
	/// </summary>
	public void RenewMission(GameDelegate.BoolDelegate callback){
		// Reads currentMission directly, so a mission must already have been built, which Start
		// does through GetCurrentMission.
		if(GameSave.GetInstance().GetCurrency(currentMission.refreshCurrency) < currentMission.refreshCost){
			GamePrepareManager.Instance.PopupController.PopNotEnoughCurrency(
				currentMission.refreshCurrency,
				currentMission.refreshCost
			);

            callback(false);
			return;
		}
		
		GamePrepareManager.Instance.UseCurrencyWithLoading(currentMission.refreshCurrency,currentMission.refreshCost,
			delegate( bool success) {
				if( success ) {
					FlurryManager.LogMissionSkipped(Enum.GetName(typeof(MissionType),currentMission.type),
						currentMission.level, Enum.GetName(typeof(MissionRewardType),currentMission.reward.type));
					// NextMission runs before SaveMissionData so the saved data already holds the
					// new mission ID and reward type.
					NextMission();
                    GameSave.GetInstance().SaveMissionData(callback);
				} else {
					callback(false);
				}
			}
		);
	}

	public void CompleteMission(Mission target)
	{
		// Progress rises only if the next level's row exists; at the last defined level it stays
		// put, so the same top mission can be drawn again.
		if(IsMissionDefined(target.type, target.level+1))
		{
			GameSave.GetInstance().SetMissionProcess(target.type, target.level+1);
		}
	}

	public bool IsMissionDefined(MissionType type, int level)
	{
		string missionID = GetMissionStatsID(type,level);
		// Checks the name against the table's generated rowIds enum instead of looking the row up.
		return Enum.IsDefined(typeof(MissionStats.rowIds),missionID);
	}

    public void CompleteCurrentMission(GameDelegate.BoolDelegate callback)
    {
        // Ensures currentMission exists before it is read.
        GetCurrentMission();
		FlurryManager.LogMissionCompletion(Enum.GetName(typeof(MissionType),currentMission.type),currentMission.level, Enum.GetName(typeof(MissionRewardType),currentMission.reward.type));
        if (currentMission.reward.type == MissionRewardType.COIN)
        {
            // Completing, advancing and saving all run inside the currency callback, so the next
            // mission is picked only after the reward has been added.
            GameSave.AddCurrency(GameCurrency.COIN, currentMission.reward.value, delegate(int intVal, bool success)
                {
                    CompleteMission(currentMission);
                    NextMission();
                    GameSave.GetInstance().SaveMissionData(callback);
                }
            );
        }
		else if (currentMission.reward.type == MissionRewardType.GEM)
		{
			GameSave.AddCurrency(GameCurrency.GEM, currentMission.reward.value, delegate(int intVal, bool success)
				{
					CompleteMission(currentMission);
					NextMission();
					GameSave.GetInstance().SaveMissionData(callback);
				}
				);
		}
        else if (currentMission.reward.type == MissionRewardType.COUPON)
        {
            GameSave.AddCurrency(GameCurrency.COUPON, currentMission.reward.value, delegate(int intVal, bool success)
                {
                    CompleteMission(currentMission);
                    NextMission();
                    GameSave.GetInstance().SaveMissionData(callback);
                }
            );
        }
    }

	
	// Use this for initialization
	void Start ()
	{
		// Building the mission at start lets RenewMission and the recorder read it later.
		GetCurrentMission ();
	}
}
