/*
 * Reads daily bonus rows from a stats table on the same object and grants the rewards for play
 * days not yet claimed, with progress held in GameSave as NumOfPlayDay and BonusGotCount. Rows are
 * keyed per week and day as DB_ww_dd. DBL_dd rows serve as the fallback when a week has no row of
 * its own. A row's Extra field names another row that is granted or listed along with it.
 * GetGameDataStats must have filled dailyBonusStats before any row lookup.
 */
using UnityEngine;
using System.Collections.Generic;
using Google2u;

public class DailyBonusManager : MonoBehaviour {

	public DailyBonusStats dailyBonusStats;

	public void GetGameDataStats(){
		if (dailyBonusStats == null) {
			this.dailyBonusStats = GetComponent<DailyBonusStats> ();
		}
	}

	#region Daily Bonus Stats

	public static int BonusWeekLength = 7;

	public static string GetDailyBonusID(int week, int id){
		return "DB_" + week.ToString ("00") +"_"+ id.ToString ("00");
	}

	public static string GetDailyBonusID(int id){
		return "DBL_" + id.ToString ("00");
	}

	public static bool IsDailyBonusDefined(int week, int id){
		string bID = GetDailyBonusID (week,id);
		return IsDailyBonusDefined (bID);
	}

	public static bool IsDailyBonusDefined(int id){
		string bID = GetDailyBonusID (id);
		return IsDailyBonusDefined (bID);
	}

	public static bool IsDailyBonusDefined(string id){
		return System.Enum.IsDefined (typeof(DailyBonusStats.rowIds), id);
	}

	public DailyBonusStatsRow GetDailyBonusStatsRow(int id){
		return GetDailyBonusStatsRow (GetDailyBonusID (id));
	}

	public DailyBonusStatsRow GetDailyBonusStatsRow(int week, int id){
		return GetDailyBonusStatsRow (GetDailyBonusID (week, id));
	}

	public DailyBonusStatsRow GetDailyBonusStatsRow(string pID){
		return dailyBonusStats.GetRow (pID);
	}

	public int GetCurrentBonusWeek(){
		// Integer division: play days 0 to 6 give week 1, and 7 to 13 give week 2.
		return GameSave.GetInstance().NumOfPlayDay / BonusWeekLength + 1;
	}

	public DailyBonusStatsRow[] GetDailyBonusStatsRows(){
		return GetDailyBonusStatsRows (GetCurrentBonusWeek ());
	}

	public DailyBonusStatsRow[] GetDailyBonusStatsRows(int week){
		List<DailyBonusStatsRow> rows = new List<DailyBonusStatsRow> ();

		int index = 1;
		string bID = GetDailyBonusID (week, index);

		// Collects days 01, 02 and on until one is undefined. A row with an Extra ends the list
		// after adding the row that Extra names, so that linked row always comes last.
		while (IsDailyBonusDefined(bID)) {
			rows.Add (GetDailyBonusStatsRow (bID));
			if(!string.IsNullOrEmpty(rows[rows.Count -1].Extra)){
				rows.Add (GetDailyBonusStatsRow (rows [rows.Count - 1].Extra));
				break;		
			}
			index++;
			bID = GetDailyBonusID (week, index);
		}

		if (rows.Count == 0) {
			index = 1;
			bID = GetDailyBonusID (index);

			while (IsDailyBonusDefined (bID)) {
				rows.Add (GetDailyBonusStatsRow (bID));
				if (!string.IsNullOrEmpty (rows [rows.Count - 1].Extra)) {
					rows.Add (GetDailyBonusStatsRow (rows [rows.Count - 1].Extra));
					break;
				}
				index++;
				bID = GetDailyBonusID (index);
			}		
		}
		return rows.ToArray();
	}

	public bool IsNeedToProcessBonus(){
		// True while fewer bonuses have been claimed than days have been played.
		return GameSave.GetInstance().NumOfPlayDay - GameSave.GetInstance().BonusGotCount > 0;
	}

	public void ProcessGetDailyBonus(){

		int bonusCount = GameSave.GetInstance().BonusGotCount;
		int playDay = GameSave.GetInstance().NumOfPlayDay;
		int week = 1;
		Debug.Log ("ProcessGetDailyBonus Bonus Count:" + bonusCount + " Play Day:" + playDay);
		// Runs one pass per unclaimed day. If bonusCount starts at or below playDay, it ends equal
		// to playDay and is stored as the new BonusGotCount.
		for (;(playDay - bonusCount) > 0 ; bonusCount++) {
			/// [type]_[week]_[day]
			// The day claimed is bonusCount + 1: count -1 maps to week 1 day 01, count 6 to week 2 day 01.
			week = (bonusCount + 1) / BonusWeekLength + 1;
			string id = GetDailyBonusID (week, ((bonusCount + 1) % BonusWeekLength) + 1);
			Debug.Log ("GetDailyBonus :" + id);

			if (IsDailyBonusDefined (id)) {
				ReceiveBonus (id);
			} else {
				// A day with neither a week row nor a DBL_ row grants nothing, but it is still
				// counted as claimed.
				id = GetDailyBonusID (((bonusCount + 1) % BonusWeekLength) + 1);
				Debug.Log ("GetDailyBonus :" + id);
				if (IsDailyBonusDefined (id)) {
					ReceiveBonus (id);
				}
			}
		}
		FlurryManager.LogDailybonusBtn ();
		GameSave.GetInstance ().BonusGotCount = bonusCount;
		GameSave.GetInstance ().SaveGameTimeData (delegate(bool success) {
			if (success) {
			}
		});


	}

	private void ReceiveBonus(string bonusID){

		DailyBonusStatsRow row = GetDailyBonusStatsRow (bonusID);
		IAPManager.ReceiveItem (row.Type,row.SubType,row.QTY);

		// Follows Extra links recursively, so one claimed day can grant several rows.
		if (!string.IsNullOrEmpty (row.Extra)) {
			ReceiveBonus (row.Extra);		
		}
	}

	#endregion
}
