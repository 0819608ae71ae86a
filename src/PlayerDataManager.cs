/*
 * Looks up rank stats rows by IDs made of RANK_ and the four-digit rank, such as RANK_0007 for
 * rank 7, and applies experience gains to the saved rank and experience. Overflow is carried
 * through as many defined ranks as it covers, and the result is saved before the menu is updated
 * and the callback told how many ranks were gained.
 */
using UnityEngine;
using System;
using Google2u;

public class PlayerDataManager : MonoBehaviour
{	
	
	public PlayerRankStats playerRankStats;
	
	public void GetGameDataStats ()
	{
		if (playerRankStats == null) {
			playerRankStats = GetComponent<PlayerRankStats> ();
		}
	}

	private string GetPlayerRankID(int rank)
	{
		return "RANK_" + rank.ToString("0000");
	}
	
	public bool IsPlayerRankDefined(int rank)
	{
		string rankStatsID = GetPlayerRankID(rank);

		// Checks the name against the table's generated rowIds enum instead of looking the row up.
		return Enum.IsDefined(typeof(PlayerRankStats.rowIds),rankStatsID);
	}
	
	public PlayerRankStatsRow GetRankStatsRow()
	{
		int currentRank = GameSave.GetInstance().PlayerRank;
		if( IsPlayerRankDefined(currentRank) )
		{
			return playerRankStats.GetRow(GetPlayerRankID(currentRank));
		}
		else									
			return null;
	}
	
	public PlayerRankStatsRow GetRankStatsRow(int rank)
	{
		if( IsPlayerRankDefined (rank))
			return playerRankStats.GetRow(GetPlayerRankID(rank));
		else									
			return null;
	}

    public void AddExp(int expVal, GameDelegate.IntDelegate callback)
    {
        int currentExp = GameSave.GetInstance().PlayerExp;
        int currentRank = GameSave.GetInstance().PlayerRank;
		// The current rank must have a defined row, or GetRankStatsRow returns null.
		int maxExp = GetRankStatsRow(currentRank).Exp;
        int levelUp = 0;
        
		// The test is strictly greater, so reaching exactly the maximum keeps the rank with
		// experience equal to it.
		if( currentExp + expVal > maxExp)
        {
			int leftExp = currentExp + expVal - maxExp;
			
			// Example: rank 1 with max 100, experience 90 and a gain of 150 leaves 140; rank 2
			// with max 120 leaves 20; rank 3 with max 200 stops, ending at rank 3 with 20 and
			// levelUp 2.
			while(IsPlayerRankDefined(currentRank+1))
			{
				levelUp++;
				currentRank++;
				maxExp = GetRankStatsRow(currentRank).Exp;
				
				if(leftExp < maxExp)
					break;
				
				leftExp -= maxExp;
			}
			
            currentExp = leftExp;

			FlurryManager.LogPlayerLevel(currentRank);
        }
        else
        {
            currentExp += expVal;
        }
        
        // The callback gets the ranks gained on success, or -1 if saving fails, in which case the
        // menu is not updated.
        GameSave.GetInstance().SetPlayerRankData(currentRank, currentExp, delegate(bool success) {
            if( success )
            {
                GamePrepareManager.Instance.MenuUIController.UpdateExp(currentRank,currentExp,maxExp);
				callback(levelUp);
            }
			else
			{
				callback(-1);
			}
        });
    }
	
}
