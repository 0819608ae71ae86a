/*
 * Looks up people and collection rows from two stats tables on the same game object, and keeps
 * per-person collected flags and per-collection reward flags in the GameSave singleton.
 * GetGameDataStats fills either table field left null, and the instance lookups read those fields.
 * Integer IDs become string keys such as PPL_03 or COL_12. A key counts as defined only when it
 * names a member of the table's rowIds enum, so an unknown ID gives a null row instead of a table
 * lookup.
 */
using UnityEngine;
using System.Collections.Generic;
using Google2u;

public class CollectionManager : MonoBehaviour {

	public PeopleStats peopleStats;
	public CollectionStats collectionStats;

	public void GetGameDataStats(){
		if (peopleStats == null) {
			this.peopleStats = GetComponent<PeopleStats> ();
		}
		if (collectionStats == null) {
			collectionStats = GetComponent<CollectionStats> ();
		}
	}

	#region People stats

	public static string GetPeopleID(int id){
		// The "00" format pads to at least two digits, so 3 gives PPL_03 and 120 gives PPL_120.
		return "PPL_" + id.ToString ("00");
	}

	public static bool IsPeopleDefined(int id){
		string pID = GetPeopleID (id);
		return IsPeopleDefined (pID);
	}

	public static bool IsPeopleDefined(string id){
		return System.Enum.IsDefined (typeof(PeopleStats.rowIds), id);
	}

	public PeopleStatsRow GetPeopleStatsRow(int id){
		return GetPeopleStatsRow (GetPeopleID (id));
	}

	public PeopleStatsRow GetPeopleStatsRow(string pID){
		if (IsPeopleDefined (pID)) {
			return peopleStats.GetRow (pID);		
		}else{
			return null;
		}
	}

	/// <summary>
	/// Keeps, in table order, every row whose LevelReq is at or below the saved player rank; at
	/// rank 5, rows needing 0 to 5 are kept.
	/// </summary>
	public PeopleStatsRow[] GetInGamePeopleData(){
		List<PeopleStatsRow> rows = new List<PeopleStatsRow> ();
		int playerRank = GameSave.GetInstance().PlayerRank;

		foreach(PeopleStatsRow row in peopleStats.Rows){
			if(row.LevelReq <= playerRank)
			{
				rows.Add (row);
			}
		}
		return rows.ToArray ();
	}

	public PeopleStatsRow[] GetPeopleStatsRows(params string[] pIDs){

		// The result keeps the input order and length; an undefined ID leaves null at its index
		// instead of being dropped.
		PeopleStatsRow[] rows = new PeopleStatsRow[pIDs.Length];
		for (int i = 0; i < pIDs.Length; i++) {
			rows [i] = GetPeopleStatsRow (pIDs [i]);
		}

		return rows;
	}

	/// <summary>
	/// only for judging new people add to collection
	/// </summary>
	/// <param name="pplDict">People dict.</param>
	public void SetPeopleCollected(Dictionary<string,object> pplDict){
		List<string> pplIDList = new List<string>(pplDict.Keys);
		for (int i = 0; i < pplIDList.Count; i++) {
			GameSave.GetInstance ().SetPeopleCollectedFlag (pplIDList [i]);
		}
	}

	public bool[] GetPeopleCollectFlags(params string[] pIDs){
		bool[] flags = new bool[pIDs.Length];
		for (int i = 0; i < pIDs.Length; i++) {
			flags[i] = GameSave.GetInstance().GetPeopleCollectFlag (pIDs[i]);
		}
		return flags;
	}

	public bool[] GetPeopleCollectFlags(params PeopleStatsRow[] rows){
		bool[] flags = new bool[rows.Length];
		for (int i = 0; i < rows.Length; i++) {
			flags[i] = GameSave.GetInstance().GetPeopleCollectFlag (rows[i].ID);
		}
		return flags;
	}
	#endregion

	#region Collection Stats

	public static string GetCollectionID(int id){
		return "COL_" + id.ToString ("00");
	}

	public static bool IsCollectionDefined(int id){
		string cID = GetCollectionID (id);
		return IsCollectionDefined (cID);
	}

	public static bool IsCollectionDefined(string id){
		return System.Enum.IsDefined (typeof(CollectionStats.rowIds), id);
	}

	public CollectionStatsRow GetCollectionStatsRow(int id){
		return GetCollectionStatsRow (GetCollectionID (id));
	}

	public CollectionStatsRow GetCollectionStatsRow(string cID){
		if (IsCollectionDefined (cID)) {
			return collectionStats.GetRow (cID);		
		}else{
			return null;
		}
	}

	public CollectionStatsRow[] GetAllCollectionStatsRow(){
		List<CollectionStatsRow> rows = new List<CollectionStatsRow> ();
		// Walks COL_01, COL_02 and on, and stops at the first undefined ID, so a gap such as a
		// missing COL_04 hides every later row.
		for (int i = 1; IsCollectionDefined(i); i++) {
			rows.Add (GetCollectionStatsRow(i));
		}
		return rows.ToArray ();
	}

	public void GetCollectionReward(CollectionStatsRow row, GameDelegate.BoolDelegate callback){
		OnSceneDebug.DoubleLog ("collectionManager.GetCollectionReward() with row=" + row.REWARD_TYPE);
		if (!GameSave.GetInstance ().GetCollectionRewardFlag (row.ID)) {
			// A collection whose reward was already taken gets false and nothing else. A
			// REWARD_TYPE other than COIN, COUPON or GEM adds no currency but still clears the
			// targets and saves.
			if (row.REWARD_TYPE == "COIN") {
				GameSave.AddCurrency(GameCurrency.COIN,row.REWARD_VAL); 
			}else if(row.REWARD_TYPE == "COUPON"){
				GameSave.AddCurrency(GameCurrency.COUPON,row.REWARD_VAL); 
			}else if(row.REWARD_TYPE == "GEM"){
				GameSave.AddCurrency(GameCurrency.GEM,row.REWARD_VAL);
			}
			// TARGETS is a comma-separated list of people IDs. The parts are not trimmed, so
			// "PPL_01, PPL_02" passes " PPL_02" with its leading space.
			string[] targetPersonID = row.TARGETS.Split (',');
			for (int i = 0; i < targetPersonID.Length; i++) {
				GameSave.GetInstance().RemovePeopleCollectedFlag(targetPersonID[i]);
			}

			// On this path the callback is handed to the save, so its result comes from
			// SaveCollectionData.
			GameSave.GetInstance().SaveCollectionData(callback);

		} else {
			callback.Invoke (false);
		}
	}

	#endregion	
}
