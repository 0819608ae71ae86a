/*
 * Holds four spreadsheet-style tables in memory, each as a serializable row class paired with a
 * container class. Each row constructor takes one string per sheet column, skips the leading ID,
 * parses numeric cells with the invariant culture, trims text cells, and logs any cell that fails
 * to parse while leaving that field at its default. Containers fill a Rows list through
 * AddRowGeneric and look rows up by turning a rowIds enum value, or a name parsed into one, into a
 * list index. Rows must therefore be added in enum order. Failed lookups log an error and return
 * null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Globalization;
using UnityEngine;
namespace Google2u
{
	/// <summary>
	/// One parsed settings row; Serializable lets Unity store its public fields when the Rows list
	/// on the container is serialized.
	/// </summary>
	[System.Serializable]
	public class InGameSettingStatsRow : IGoogle2uRow
	{
		public float  EventExp;
		public float  EventCoin;
		public int  ObsDamage;
		public int  MaxKataEN;
		public int  DistExp;
		
		/// <summary>
		/// _SETTING_ID is accepted but never stored. Each column is parsed on its own, so one bad
		/// cell logs an error and leaves only that field at 0 while the others still fill, e.g.
		/// EventExp "abc" gives 0 but a valid EventCoin is kept.
		/// </summary>
		public InGameSettingStatsRow(string  _SETTING_ID,string  _EventExp,string  _EventCoin,string  _ObsDamage,string  _MaxKataEN,string  _DistExp){
			float tempEventExp;
			// NumberStyles.Any with InvariantCulture accepts surrounding whitespace, a sign, ','
			// thousands separators, '.' decimals and exponents, so " 1.5 " gives 1.5, "1,000"
			// gives 1000 and "2e3" gives 2000, whatever the device locale is.
			if (float.TryParse(_EventExp, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out tempEventExp))
			{
				EventExp = tempEventExp;
			}
			else
			{
				// On failure the field keeps its default of 0 and construction carries on; nothing
				// is thrown to the caller.
				Debug.LogError("Failed To Convert EventExp string: " + _EventExp + " to float");
			}
			float tempEventCoin;
			if (float.TryParse(_EventCoin, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out tempEventCoin))
			{
				EventCoin = tempEventCoin;
			}
			else
			{
				Debug.LogError("Failed To Convert EventCoin string: " + _EventCoin + " to float");
			}
			int tempObsDamage;
			// For an int, Any also allows a decimal point, but only a zero fraction parses: "12.0"
			// gives 12, while "12.5" fails and falls into the error branch.
			if (int.TryParse(_ObsDamage, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out tempObsDamage))
			{
				ObsDamage = tempObsDamage;
			}
			else
			{
				Debug.LogError("Failed To Convert ObsDamage string: " + _ObsDamage + " to int");
			}
			int tempMaxKataEN;
			if (int.TryParse(_MaxKataEN, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out tempMaxKataEN))
			{
				MaxKataEN = tempMaxKataEN;
			}
			else
			{
				Debug.LogError("Failed To Convert MaxKataEN string: " + _MaxKataEN + " to int");
			}
			int tempDistExp;
			if (int.TryParse(_DistExp, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out tempDistExp))
			{
				DistExp = tempDistExp;
			}
			else
			{
				Debug.LogError("Failed To Convert DistExp string: " + _DistExp + " to int");
			}
		}
		
		/// <summary>
		/// Gets # of indexs
		/// </summary>
		public int Length{ get{ return 5; }}
		
		/// <summary>
		/// Gets value at index 
		/// </summary>
		/// <param name="i">index.</param>
		public string this[ int i ] {
			// Delegates to GetStringDataByIndex, so it shares that method's empty-string result
			// for unknown positions.
			get { return GetStringDataByIndex( i ); }
		}
		
		/// <summary>
		/// Positions 0 to 4 follow the sheet column order after the ID, matching Length of 5. Any
		/// other index, including negatives, returns an empty string rather than throwing. Numbers
		/// are formatted with the current culture, so a float such as 1.5 can come back as "1,5" on
		/// some locales even though it was parsed invariantly.
		/// </summary>
		public string GetStringDataByIndex( int index )
		{
			string strCol = string.Empty ;
			switch( index )
			{
				case 0:
					strCol = EventExp.ToString() ;
					break ;
				case 1:
					strCol = EventCoin.ToString() ;
					break ;
				case 2:
					strCol = ObsDamage.ToString() ;
					break ;
				case 3:
					strCol = MaxKataEN.ToString() ;
					break ;
				case 4:
					strCol = DistExp.ToString() ;
					break ;
			}
			return strCol;
		}

		/// <summary>
		/// Matches the column name exactly and case-sensitively; an unknown name such as "eventexp"
		/// returns an empty string instead of throwing.
		/// </summary>
		public string GetStringData(string colID)
		{
			string strCol = string.Empty ;
			switch( colID )
			{
				case "EventExp":
					strCol = EventExp.ToString() ;
					break ;
				case "EventCoin":
					strCol = EventCoin.ToString() ;
					break ;
				case "ObsDamage":
					strCol = ObsDamage.ToString() ;
					break ;
				case "MaxKataEN":
					strCol = MaxKataEN.ToString() ;
					break ;
				case "DistExp":
					strCol = DistExp.ToString() ;
					break ;
			}
			return strCol;
		}

		/// <summary>
		/// Builds a debug string of "{Name : value} " pairs in column order, each followed by a
		/// space, so the result ends with a trailing space.
		/// </summary>
		public override string ToString()
		{
			string str = string.Empty ;
			str += "{EventExp : " + EventExp.ToString() + "} " ;
			str += "{EventCoin : " + EventCoin.ToString() + "} " ;
			str += "{ObsDamage : " + ObsDamage.ToString() + "} " ;
			str += "{MaxKataEN : " + MaxKataEN.ToString() + "} " ;
			str += "{DistExp : " + DistExp.ToString() + "} " ;
			return str; 
		}
	}
	/// <summary>
	/// Container for the settings table. rowNames and rowIds list the same names in the same order,
	/// and the enum ordinal of each name is the list index its row is expected to have in Rows.
	/// </summary>
	public class InGameSettingStats : Google2uComponentBase, IGoogle2uDB
	{
		/// <summary>
		/// The lookups shown here do not read this array; they resolve names through rowIds
		/// instead.
		/// </summary>
		public string[] rowNames = new string[]{"SET_01"  };
		/// <summary>
		/// Filled only through AddRowGeneric in call order, so the first row added must be SET_01
		/// for index lookups to land on the right row.
		/// </summary>
		public List<InGameSettingStatsRow> Rows = new List<InGameSettingStatsRow>();
		
		public InGameSettingStats(){
		}
		/// <summary>
		/// Adds the row generic.
		/// </summary>
		/// <param name="input">Input.</param>
		public override void AddRowGeneric(List<string> input){
			// input[0] is the row ID, which the row ignores. The list needs at least 6 entries, or
			// the list indexer throws ArgumentOutOfRangeException here, outside any catch.
			Rows.Add(new InGameSettingStatsRow( input[0], input[1], input[2], input[3], input[4], input[5] ));
		}
		/// <summary>
		/// Clear all database rows.
		/// </summary>
		public override void Clear(){
			// After this, every lookup logs an error and returns null until rows are added again.
			Rows.Clear();
		}
		/// <summary>
		/// Gets the generic row by row id.
		/// </summary>
		/// <returns>The genericrow.</returns>
		/// <param name="in_RowString">In_ row.</param>
		public IGoogle2uRow GetGenRow( string in_RowString )
		{
			IGoogle2uRow returnRow = null ;
			// Enum.Parse is case-sensitive and also accepts numeric strings, so "0" resolves like
			// "SET_01" to Rows[0]. ArgumentNullException and ArgumentOutOfRangeException both
			// derive from ArgumentException, so a null name or an empty Rows list is also caught
			// and logged with the "not a member" message.
			try{ returnRow = Rows[ (int) System.Enum.Parse(typeof(rowIds), in_RowString) ]; }
			catch( System.ArgumentException ) {      Debug.LogError ( in_RowString + " is not a member of the rowIds enumeration." ); }
			return returnRow;
		}

		/// <summary>
		/// Gets the generic row by row id.
		/// </summary>
		/// <returns>The genericrow.</returns>
		/// <param name="in_RowID">In_ row.</param>
		public IGoogle2uRow GetGenRow( rowIds in_RowID )
		{
			IGoogle2uRow returnRow = null ;
			// Only ArgumentOutOfRangeException is caught, which happens when Rows is shorter than
			// the ordinal, for example before any AddRowGeneric call.
			try{ returnRow = Rows[ (int) in_RowID ]; }
			catch( System.ArgumentOutOfRangeException e ) { Debug.LogError ( in_RowID + " not found: " + e.Message ); }
			return returnRow ;
		}
		
		/// <summary>
		/// Gets the row by row id.
		/// </summary>
		/// <returns>The row.</returns>
		/// <param name="in_RowID">In_ row.</param>
		public InGameSettingStatsRow GetRow( rowIds in_RowID )
		{
			InGameSettingStatsRow returnRow = null ;
			// Same lookup as the generic version, but it returns the concrete row type so callers
			// can read fields without casting.
			try{ returnRow = Rows[ (int) in_RowID ]; }
			catch( System.ArgumentOutOfRangeException e ) { Debug.LogError ( in_RowID + " not found: " + e.Message ); }
			return returnRow ;
		}
		
		/// <summary>
		/// Gets the row by the string name of the row.
		/// </summary>
		/// <returns>The row.</returns>
		/// <param name="in_RowString">In_ row.</param>
		public InGameSettingStatsRow GetRow( string in_RowString )
		{
			InGameSettingStatsRow returnRow = null ;
			// Same string path as the generic string lookup; the broad ArgumentException catch
			// covers bad names and missing rows alike.
			try{ returnRow = Rows[ (int) System.Enum.Parse(typeof(rowIds), in_RowString) ]; }
			catch( System.ArgumentException ) {      Debug.LogError ( in_RowString + " is not a member of the rowIds enumeration." ); }
			return returnRow;
		}
		/// <summary>
		/// Each member's ordinal is its index in Rows; SET_01 is 0. Inserting or reordering members
		/// shifts every later index.
		/// </summary>
		public enum rowIds
		{
			SET_01,
		};
	}
	/// <summary>
	/// One parsed mission reward row of six integer columns.
	/// </summary>
	[System.Serializable]
	public class MissionRewardStatsRow : IGoogle2uRow
	{
		public int  Coins;
		public int  Gems;
		public int  Coupons;
		public int  Coins_Rate;
		public int  Gems_Rate;
		public int  Coupons_Rate;
		
		/// <summary>
		/// _REWARD_ID is not stored. The six numeric columns are parsed independently, so a bad
		/// cell zeroes only its own field.
		/// </summary>
		public MissionRewardStatsRow(string  _REWARD_ID,string  _Coins,string  _Gems,string  _Coupons,string  _Coins_Rate,string  _Gems_Rate,string  _Coupons_Rate){
			int tempCoins;
			// Any includes AllowParentheses, so "(5)" parses as -5, and "1,000" parses as 1000.
			if (int.TryParse(_Coins, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out tempCoins))
			{
				Coins = tempCoins;
			}
			else
			{
				// Parse failures only log; Coins stays 0 and the remaining columns are still read.
				Debug.LogError("Failed To Convert Coins string: " + _Coins + " to int");
			}
			int tempGems;
			if (int.TryParse(_Gems, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out tempGems))
			{
				Gems = tempGems;
			}
			else
			{
				Debug.LogError("Failed To Convert Gems string: " + _Gems + " to int");
			}
			int tempCoupons;
			if (int.TryParse(_Coupons, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out tempCoupons))
			{
				Coupons = tempCoupons;
			}
			else
			{
				Debug.LogError("Failed To Convert Coupons string: " + _Coupons + " to int");
			}
			int tempCoins_Rate;
			if (int.TryParse(_Coins_Rate, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out tempCoins_Rate))
			{
				Coins_Rate = tempCoins_Rate;
			}
			else
			{
				Debug.LogError("Failed To Convert Coins_Rate string: " + _Coins_Rate + " to int");
			}
			int tempGems_Rate;
			if (int.TryParse(_Gems_Rate, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out tempGems_Rate))
			{
				Gems_Rate = tempGems_Rate;
			}
			else
			{
				Debug.LogError("Failed To Convert Gems_Rate string: " + _Gems_Rate + " to int");
			}
			int tempCoupons_Rate;
			if (int.TryParse(_Coupons_Rate, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out tempCoupons_Rate))
			{
				Coupons_Rate = tempCoupons_Rate;
			}
			else
			{
				Debug.LogError("Failed To Convert Coupons_Rate string: " + _Coupons_Rate + " to int");
			}
		}
		
		/// <summary>
		/// Gets # of indexs
		/// </summary>
		public int Length{ get{ return 6; }}
		
		/// <summary>
		/// Gets value at index 
		/// </summary>
		/// <param name="i">index.</param>
		public string this[ int i ] {
			// Forwards to GetStringDataByIndex, so positions outside 0 to 5 give an empty string.
			get { return GetStringDataByIndex( i ); }
		}
		
		/// <summary>
		/// Positions 0 to 5 map to the six columns in sheet order after the ID, matching Length;
		/// any other index returns an empty string.
		/// </summary>
		public string GetStringDataByIndex( int index )
		{
			string strCol = string.Empty ;
			switch( index )
			{
				case 0:
					strCol = Coins.ToString() ;
					break ;
				case 1:
					strCol = Gems.ToString() ;
					break ;
				case 2:
					strCol = Coupons.ToString() ;
					break ;
				case 3:
					strCol = Coins_Rate.ToString() ;
					break ;
				case 4:
					strCol = Gems_Rate.ToString() ;
					break ;
				case 5:
					strCol = Coupons_Rate.ToString() ;
					break ;
			}
			return strCol;
		}

		/// <summary>
		/// Exact, case-sensitive column-name match; a name not listed returns an empty string.
		/// </summary>
		public string GetStringData(string colID)
		{
			string strCol = string.Empty ;
			switch( colID )
			{
				case "Coins":
					strCol = Coins.ToString() ;
					break ;
				case "Gems":
					strCol = Gems.ToString() ;
					break ;
				case "Coupons":
					strCol = Coupons.ToString() ;
					break ;
				case "Coins_Rate":
					strCol = Coins_Rate.ToString() ;
					break ;
				case "Gems_Rate":
					strCol = Gems_Rate.ToString() ;
					break ;
				case "Coupons_Rate":
					strCol = Coupons_Rate.ToString() ;
					break ;
			}
			return strCol;
		}

		/// <summary>
		/// Debug text of "{Name : value} " pairs in column order.
		/// </summary>
		public override string ToString()
		{
			string str = string.Empty ;
			str += "{Coins : " + Coins.ToString() + "} " ;
			str += "{Gems : " + Gems.ToString() + "} " ;
			str += "{Coupons : " + Coupons.ToString() + "} " ;
			str += "{Coins_Rate : " + Coins_Rate.ToString() + "} " ;
			str += "{Gems_Rate : " + Gems_Rate.ToString() + "} " ;
			str += "{Coupons_Rate : " + Coupons_Rate.ToString() + "} " ;
			return str; 
		}
	}
	/// <summary>
	/// Container for ten reward rows, indexed by the ordinals of its rowIds enum.
	/// </summary>
	public class MissionRewardStats : Google2uComponentBase, IGoogle2uDB
	{
		/// <summary>
		/// Same names and order as rowIds; the lookups below do not read this array.
		/// </summary>
		public string[] rowNames = new string[]{"MRID_01","MRID_02","MRID_03","MRID_04","MRID_05","MRID_06","MRID_07","MRID_08","MRID_09","MRID_10"  };
		public List<MissionRewardStatsRow> Rows = new List<MissionRewardStatsRow>();
		
		public MissionRewardStats(){
		}
		/// <summary>
		/// Adds the row generic.
		/// </summary>
		/// <param name="input">Input.</param>
		public override void AddRowGeneric(List<string> input){
			// Needs at least 7 input entries; input[0] is the ID and is dropped by the row
			// constructor.
			Rows.Add(new MissionRewardStatsRow( input[0], input[1], input[2], input[3], input[4], input[5], input[6] ));
		}
		/// <summary>
		/// Clear all database rows.
		/// </summary>
		public override void Clear(){
			// Empties Rows; later lookups log and return null.
			Rows.Clear();
		}
		/// <summary>
		/// Gets the generic row by row id.
		/// </summary>
		/// <returns>The genericrow.</returns>
		/// <param name="in_RowString">In_ row.</param>
		public IGoogle2uRow GetGenRow( string in_RowString )
		{
			IGoogle2uRow returnRow = null ;
			// "MRID_03" parses to ordinal 2 and returns Rows[2]; "mrid_03" fails the
			// case-sensitive parse and is logged. A numeric string such as "99" parses, then
			// indexes past the end, and that ArgumentOutOfRangeException is caught here too.
			try{ returnRow = Rows[ (int) System.Enum.Parse(typeof(rowIds), in_RowString) ]; }
			catch( System.ArgumentException ) {      Debug.LogError ( in_RowString + " is not a member of the rowIds enumeration." ); }
			return returnRow;
		}

		/// <summary>
		/// Gets the generic row by row id.
		/// </summary>
		/// <returns>The genericrow.</returns>
		/// <param name="in_RowID">In_ row.</param>
		public IGoogle2uRow GetGenRow( rowIds in_RowID )
		{
			IGoogle2uRow returnRow = null ;
			// Catches only the out-of-range case, e.g. asking for MRID_10 (ordinal 9) when fewer
			// than 10 rows were added.
			try{ returnRow = Rows[ (int) in_RowID ]; }
			catch( System.ArgumentOutOfRangeException e ) { Debug.LogError ( in_RowID + " not found: " + e.Message ); }
			return returnRow ;
		}
		
		/// <summary>
		/// Gets the row by row id.
		/// </summary>
		/// <returns>The row.</returns>
		/// <param name="in_RowID">In_ row.</param>
		public MissionRewardStatsRow GetRow( rowIds in_RowID )
		{
			MissionRewardStatsRow returnRow = null ;
			// Typed variant of the same ordinal-to-index lookup.
			try{ returnRow = Rows[ (int) in_RowID ]; }
			catch( System.ArgumentOutOfRangeException e ) { Debug.LogError ( in_RowID + " not found: " + e.Message ); }
			return returnRow ;
		}
		
		/// <summary>
		/// Gets the row by the string name of the row.
		/// </summary>
		/// <returns>The row.</returns>
		/// <param name="in_RowString">In_ row.</param>
		public MissionRewardStatsRow GetRow( string in_RowString )
		{
			MissionRewardStatsRow returnRow = null ;
			// Typed variant of the string lookup with the same parse and catch behaviour.
			try{ returnRow = Rows[ (int) System.Enum.Parse(typeof(rowIds), in_RowString) ]; }
			catch( System.ArgumentException ) {      Debug.LogError ( in_RowString + " is not a member of the rowIds enumeration." ); }
			return returnRow;
		}
		/// <summary>
		/// MRID_01 through MRID_10 map to Rows indices 0 through 9 in order.
		/// </summary>
		public enum rowIds
		{
			MRID_01,
			MRID_02,
			MRID_03,
			MRID_04,
			MRID_05,
			MRID_06,
			MRID_07,
			MRID_08,
			MRID_09,
			MRID_10,
		};
	}
	/// <summary>
	/// One parsed mission row that mixes trimmed text columns with integer columns.
	/// </summary>
	[System.Serializable]
	public class MissionStatsRow : IGoogle2uRow
	{
		public string  Type;
		public int  Level;
		public int  Value;
		public int  RewardID;
		public string  playAchievementID;
		public string  Description;
		public int  RefreshCost;
		public string  CostType;
		/// <summary>
		/// _MISSION_ID is not stored. Text columns are trimmed of surrounding whitespace, while
		/// integer columns go through TryParse and keep 0 on failure, so a row with a bad Level
		/// still gets its Type, Description and other fields.
		/// </summary>
		public MissionStatsRow(string  _MISSION_ID,string  _Type,string  _Level,string  _Value,string  _RewardID,string  _playAchievementID,string  _Description,string  _RefreshCost,string  _CostType){
			// Trim runs before any parse, so the text field is set even if a later numeric cell
			// fails.
			Type = _Type.Trim() ;
			int tempLevel;
			if (int.TryParse(_Level, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out tempLevel))
			{
				Level = tempLevel;
			}
			else
			{
				Debug.LogError("Failed To Convert Level string: " + _Level + " to int");
			}
			int tempValue;
			if (int.TryParse(_Value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out tempValue))
			{
				Value = tempValue;
			}
			else
			{
				Debug.LogError("Failed To Convert Value string: " + _Value + " to int");
			}
			int tempRewardID;
			if (int.TryParse(_RewardID, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out tempRewardID))
			{
				RewardID = tempRewardID;
			}
			else
			{
				Debug.LogError("Failed To Convert RewardID string: " + _RewardID + " to int");
			}
			// playAchievementID is kept as trimmed text, not parsed.
			playAchievementID = _playAchievementID.Trim() ;
			Description = _Description.Trim() ;
			int tempRefreshCost;
			if (int.TryParse(_RefreshCost, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out tempRefreshCost))
			{
				RefreshCost = tempRefreshCost;
			}
			else
			{
				Debug.LogError("Failed To Convert RefreshCost string: " + _RefreshCost + " to int");
			}
			// CostType is the last column and is stored trimmed like the other text fields.
			CostType = _CostType.Trim() ;
		}
		
		/// <summary>
		/// Gets # of indexs
		/// </summary>
		public int Length{ get{ return 8; }}
		
		/// <summary>
		/// Gets value at index 
		/// </summary>
		/// <param name="i">index.</param>
		public string this[ int i ] {
			// Delegates to GetStringDataByIndex; positions 0 to 7 are valid, anything else yields
			// an empty string.
			get { return GetStringDataByIndex( i ); }
		}
		
		/// <summary>
		/// The order mixes text and integer columns exactly as the constructor reads them: Type,
		/// Level, Value, RewardID, playAchievementID, Description, RefreshCost, CostType.
		/// </summary>
		public string GetStringDataByIndex( int index )
		{
			string strCol = string.Empty ;
			switch( index )
			{
				case 0:
					strCol = Type.ToString() ;
					break ;
				case 1:
					strCol = Level.ToString() ;
					break ;
				case 2:
					strCol = Value.ToString() ;
					break ;
				case 3:
					strCol = RewardID.ToString() ;
					break ;
				case 4:
					strCol = playAchievementID.ToString() ;
					break ;
				case 5:
					strCol = Description.ToString() ;
					break ;
				case 6:
					strCol = RefreshCost.ToString() ;
					break ;
				case 7:
					strCol = CostType.ToString() ;
					break ;
			}
			return strCol;
		}

		/// <summary>
		/// Column names must match the field names exactly, including the lower-case start of
		/// playAchievementID.
		/// </summary>
		public string GetStringData(string colID)
		{
			string strCol = string.Empty ;
			switch( colID )
			{
				case "Type":
					strCol = Type.ToString() ;
					break ;
				case "Level":
					strCol = Level.ToString() ;
					break ;
				case "Value":
					strCol = Value.ToString() ;
					break ;
				case "RewardID":
					strCol = RewardID.ToString() ;
					break ;
				case "playAchievementID":
					strCol = playAchievementID.ToString() ;
					break ;
				case "Description":
					strCol = Description.ToString() ;
					break ;
				case "RefreshCost":
					strCol = RefreshCost.ToString() ;
					break ;
				case "CostType":
					strCol = CostType.ToString() ;
					break ;
			}
			return strCol;
		}

		/// <summary>
		/// Debug text of all eight columns as "{Name : value} " pairs.
		/// </summary>
		public override string ToString()
		{
			string str = string.Empty ;
			str += "{Type : " + Type.ToString() + "} " ;
			str += "{Level : " + Level.ToString() + "} " ;
			str += "{Value : " + Value.ToString() + "} " ;
			str += "{RewardID : " + RewardID.ToString() + "} " ;
			str += "{playAchievementID : " + playAchievementID.ToString() + "} " ;
			str += "{Description : " + Description.ToString() + "} " ;
			str += "{RefreshCost : " + RefreshCost.ToString() + "} " ;
			str += "{CostType : " + CostType.ToString() + "} " ;
			return str; 
		}
	}
	/// <summary>
	/// Container for 80 mission rows: eight name prefixes with ten numbered entries each, indexed
	/// by rowIds ordinals.
	/// </summary>
	public class MissionStats : Google2uComponentBase, IGoogle2uDB
	{
		/// <summary>
		/// Same 80 names and order as rowIds; not used by the lookups shown.
		/// </summary>
		public string[] rowNames = new string[]{"RD_01","RD_02","RD_03","RD_04","RD_05","RD_06","RD_07","RD_08","RD_09","RD_10","DO_01","DO_02","DO_03","DO_04","DO_05","DO_06","DO_07","DO_08","DO_09","DO_10","JT_01","JT_02","JT_03","JT_04","JT_05","JT_06","JT_07","JT_08","JT_09","JT_10","RK_01","RK_02","RK_03","RK_04","RK_05","RK_06","RK_07","RK_08","RK_09","RK_10","DB_01","DB_02","DB_03","DB_04","DB_05","DB_06","DB_07","DB_08","DB_09","DB_10","EP_01","EP_02","EP_03","EP_04","EP_05","EP_06","EP_07","EP_08","EP_09","EP_10","CC_01","CC_02","CC_03","CC_04","CC_05","CC_06","CC_07","CC_08","CC_09","CC_10","CS_01","CS_02","CS_03","CS_04","CS_05","CS_06","CS_07","CS_08","CS_09","CS_10"  };
		public List<MissionStatsRow> Rows = new List<MissionStatsRow>();
		
		public MissionStats(){
		}
		/// <summary>
		/// Adds the row generic.
		/// </summary>
		/// <param name="input">Input.</param>
		public override void AddRowGeneric(List<string> input){
			// Needs at least 9 input entries, the ID followed by the eight data columns.
			Rows.Add(new MissionStatsRow( input[0], input[1], input[2], input[3], input[4], input[5], input[6], input[7], input[8] ));
		}
		/// <summary>
		/// Clear all database rows.
		/// </summary>
		public override void Clear(){
			// Empties Rows; lookups then log and return null.
			Rows.Clear();
		}
		/// <summary>
		/// Gets the generic row by row id.
		/// </summary>
		/// <returns>The genericrow.</returns>
		/// <param name="in_RowString">In_ row.</param>
		public IGoogle2uRow GetGenRow( string in_RowString )
		{
			IGoogle2uRow returnRow = null ;
			// "DO_01" parses to ordinal 10 and returns Rows[10]. This holds only if rows were
			// added in enum order, since the list index is the only key.
			try{ returnRow = Rows[ (int) System.Enum.Parse(typeof(rowIds), in_RowString) ]; }
			catch( System.ArgumentException ) {      Debug.LogError ( in_RowString + " is not a member of the rowIds enumeration." ); }
			return returnRow;
		}

		/// <summary>
		/// Gets the generic row by row id.
		/// </summary>
		/// <returns>The genericrow.</returns>
		/// <param name="in_RowID">In_ row.</param>
		public IGoogle2uRow GetGenRow( rowIds in_RowID )
		{
			IGoogle2uRow returnRow = null ;
			// Only the out-of-range case is caught; with fewer than 80 rows, later ids log "not
			// found" and return null.
			try{ returnRow = Rows[ (int) in_RowID ]; }
			catch( System.ArgumentOutOfRangeException e ) { Debug.LogError ( in_RowID + " not found: " + e.Message ); }
			return returnRow ;
		}
		
		/// <summary>
		/// Gets the row by row id.
		/// </summary>
		/// <returns>The row.</returns>
		/// <param name="in_RowID">In_ row.</param>
		public MissionStatsRow GetRow( rowIds in_RowID )
		{
			MissionStatsRow returnRow = null ;
			// Typed variant of the ordinal lookup.
			try{ returnRow = Rows[ (int) in_RowID ]; }
			catch( System.ArgumentOutOfRangeException e ) { Debug.LogError ( in_RowID + " not found: " + e.Message ); }
			return returnRow ;
		}
		
		/// <summary>
		/// Gets the row by the string name of the row.
		/// </summary>
		/// <returns>The row.</returns>
		/// <param name="in_RowString">In_ row.</param>
		public MissionStatsRow GetRow( string in_RowString )
		{
			MissionStatsRow returnRow = null ;
			// Typed variant of the string lookup; an unknown or null name is logged and null is
			// returned.
			try{ returnRow = Rows[ (int) System.Enum.Parse(typeof(rowIds), in_RowString) ]; }
			catch( System.ArgumentException ) {      Debug.LogError ( in_RowString + " is not a member of the rowIds enumeration." ); }
			return returnRow;
		}
		/// <summary>
		/// Ten members per prefix in a fixed block order, so the member at block k (from 0) with
		/// suffix n has ordinal 10k + n - 1; e.g. JT_03 is block 2, giving 20 + 3 - 1 = 22.
		/// </summary>
		public enum rowIds
		{
			RD_01,
			RD_02,
			RD_03,
			RD_04,
			RD_05,
			RD_06,
			RD_07,
			RD_08,
			RD_09,
			RD_10,
			DO_01,
			DO_02,
			DO_03,
			DO_04,
			DO_05,
			DO_06,
			DO_07,
			DO_08,
			DO_09,
			DO_10,
			JT_01,
			JT_02,
			JT_03,
			JT_04,
			JT_05,
			JT_06,
			JT_07,
			JT_08,
			JT_09,
			JT_10,
			RK_01,
			RK_02,
			RK_03,
			RK_04,
			RK_05,
			RK_06,
			RK_07,
			RK_08,
			RK_09,
			RK_10,
			DB_01,
			DB_02,
			DB_03,
			DB_04,
			DB_05,
			DB_06,
			DB_07,
			DB_08,
			DB_09,
			DB_10,
			EP_01,
			EP_02,
			EP_03,
			EP_04,
			EP_05,
			EP_06,
			EP_07,
			EP_08,
			EP_09,
			EP_10,
			CC_01,
			CC_02,
			CC_03,
			CC_04,
			CC_05,
			CC_06,
			CC_07,
			CC_08,
			CC_09,
			CC_10,
			CS_01,
			CS_02,
			CS_03,
			CS_04,
			CS_05,
			CS_06,
			CS_07,
			CS_08,
			CS_09,
			CS_10,
		};
	}
	/// <summary>
	/// One parsed package item row: text columns trimmed, QTY and Rate parsed as integers.
	/// </summary>
	[System.Serializable]
	public class PackageItemStatsRow : IGoogle2uRow
	{
		public string  Type;
		public string  SubType;
		public int  QTY;
		public string  Title;
		public string  Icon;
		public int  Rate;
		/// <summary>
		/// _ITEM_ID is not stored. A failed QTY or Rate logs and stays 0, while the trimmed text
		/// fields are still set.
		/// </summary>
		public PackageItemStatsRow(string  _ITEM_ID,string  _Type,string  _SubType,string  _QTY,string  _Title,string  _Icon,string  _Rate){
			Type = _Type.Trim() ;
			SubType = _SubType.Trim() ;
			int tempQTY;
			// With NumberStyles.Any, "1,000" gives 1000 and "5.0" gives 5, but "5.5" fails and is
			// logged.
			if (int.TryParse(_QTY, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out tempQTY))
			{
				QTY = tempQTY;
			}
			else
			{
				Debug.LogError("Failed To Convert QTY string: " + _QTY + " to int");
			}
			// Title and Icon are stored trimmed as given; no check is made that they are
			// non-empty.
			Title = _Title.Trim() ;
			Icon = _Icon.Trim() ;
			int tempRate;
			if (int.TryParse(_Rate, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out tempRate))
			{
				Rate = tempRate;
			}
			else
			{
				Debug.LogError("Failed To Convert Rate string: " + _Rate + " to int");
			}
		}
		
		/// <summary>
		/// Gets # of indexs
		/// </summary>
		public int Length{ get{ return 6; }}
		
		/// <summary>
		/// Gets value at index 
		/// </summary>
		/// <param name="i">index.</param>
		public string this[ int i ] {
			// Delegates to GetStringDataByIndex; valid positions are 0 to 5.
			get { return GetStringDataByIndex( i ); }
		}
		
		/// <summary>
		/// Positions follow the constructor's column order: Type, SubType, QTY, Title, Icon, Rate.
		/// Any other index returns an empty string.
		/// </summary>
		public string GetStringDataByIndex( int index )
		{
			string strCol = string.Empty ;
			switch( index )
			{
				case 0:
					strCol = Type.ToString() ;
					break ;
				case 1:
					strCol = SubType.ToString() ;
					break ;
				case 2:
					strCol = QTY.ToString() ;
					break ;
				case 3:
					strCol = Title.ToString() ;
					break ;
				case 4:
					strCol = Icon.ToString() ;
					break ;
				case 5:
					strCol = Rate.ToString() ;
					break ;
			}
			return strCol;
		}

		/// <summary>
		/// Exact, case-sensitive match on field names; "qty" would return an empty string.
		/// </summary>
		public string GetStringData(string colID)
		{
			string strCol = string.Empty ;
			switch( colID )
			{
				case "Type":
					strCol = Type.ToString() ;
					break ;
				case "SubType":
					strCol = SubType.ToString() ;
					break ;
				case "QTY":
					strCol = QTY.ToString() ;
					break ;
				case "Title":
					strCol = Title.ToString() ;
					break ;
				case "Icon":
					strCol = Icon.ToString() ;
					break ;
				case "Rate":
					strCol = Rate.ToString() ;
					break ;
			}
			return strCol;
		}

		/// <summary>
		/// Debug text of the six columns as "{Name : value} " pairs.
		/// </summary>
		public override string ToString()
		{
			string str = string.Empty ;
			str += "{Type : " + Type.ToString() + "} " ;
			str += "{SubType : " + SubType.ToString() + "} " ;
			str += "{QTY : " + QTY.ToString() + "} " ;
			str += "{Title : " + Title.ToString() + "} " ;
			str += "{Icon : " + Icon.ToString() + "} " ;
			str += "{Rate : " + Rate.ToString() + "} " ;
			return str; 
		}
	}
	/// <summary>
	/// Container for 51 package rows indexed by rowIds ordinals.
	/// </summary>
	public class PackageItemStats : Google2uComponentBase, IGoogle2uDB
	{
		/// <summary>
		/// Same 51 names in the same order as rowIds; the lookups below go through the enum, not
		/// this array.
		/// </summary>
		public string[] rowNames = new string[]{"gemItem01","gemItem02","gemItem03","gemItem04","gemItem05","gemItem06","gemItem07","coinItem01","coinItem02","coinItem03","coinItem04","coinItem05","coinItem06","coinItem07","refillStamina","unlockStamina","unlimitStamina","hamster01","sidekick01","consumable01","consumable02","consumable03","consumable04","consumable05","chest_gem_001","chest_gem_002","chest_gem_003","chest_coin_001","chest_coin_002","chest_coin_003","chest_coupon_001","chest_coupon_002","chest_coupon_003","chest_cons_001","chest_cons_002","chest_cons_003","chest_cons_004","chest_cons_005","chest_cons_006","chest_cons_007","chest_cons_008","chest_cons_009","chest_cons_010","chest_cons_011","chest_cons_012","chest_cons_013","chest_cons_014","chest_cons_015","chest_stamina_001","chest_stamina_002","chest_stamina_003"  };
		public List<PackageItemStatsRow> Rows = new List<PackageItemStatsRow>();
		
		public PackageItemStats(){
		}
		/// <summary>
		/// Adds the row generic.
		/// </summary>
		/// <param name="input">Input.</param>
		public override void AddRowGeneric(List<string> input){
			// Needs at least 7 input entries; input[0] is the item ID and is discarded.
			Rows.Add(new PackageItemStatsRow( input[0], input[1], input[2], input[3], input[4], input[5], input[6] ));
		}
		/// <summary>
		/// Clear all database rows.
		/// </summary>
		public override void Clear(){
			// Empties Rows; every lookup then logs and returns null.
			Rows.Clear();
		}
		/// <summary>
		/// Gets the generic row by row id.
		/// </summary>
		/// <returns>The genericrow.</returns>
		/// <param name="in_RowString">In_ row.</param>
		public IGoogle2uRow GetGenRow( string in_RowString )
		{
			IGoogle2uRow returnRow = null ;
			// "refillStamina" parses to ordinal 14, after seven gem items (0 to 6) and seven coin
			// items (7 to 13), and returns Rows[14]. The match is case-sensitive.
			try{ returnRow = Rows[ (int) System.Enum.Parse(typeof(rowIds), in_RowString) ]; }
			catch( System.ArgumentException ) {      Debug.LogError ( in_RowString + " is not a member of the rowIds enumeration." ); }
			return returnRow;
		}

		/// <summary>
		/// Gets the generic row by row id.
		/// </summary>
		/// <returns>The genericrow.</returns>
		/// <param name="in_RowID">In_ row.</param>
		public IGoogle2uRow GetGenRow( rowIds in_RowID )
		{
			IGoogle2uRow returnRow = null ;
			// Catches only the index error raised when Rows holds fewer rows than the ordinal plus
			// one.
			try{ returnRow = Rows[ (int) in_RowID ]; }
			catch( System.ArgumentOutOfRangeException e ) { Debug.LogError ( in_RowID + " not found: " + e.Message ); }
			return returnRow ;
		}
		
		/// <summary>
		/// Gets the row by row id.
		/// </summary>
		/// <returns>The row.</returns>
		/// <param name="in_RowID">In_ row.</param>
		public PackageItemStatsRow GetRow( rowIds in_RowID )
		{
			PackageItemStatsRow returnRow = null ;
			// Typed variant of the ordinal lookup.
			try{ returnRow = Rows[ (int) in_RowID ]; }
			catch( System.ArgumentOutOfRangeException e ) { Debug.LogError ( in_RowID + " not found: " + e.Message ); }
			return returnRow ;
		}
		
		/// <summary>
		/// Gets the row by the string name of the row.
		/// </summary>
		/// <returns>The row.</returns>
		/// <param name="in_RowString">In_ row.</param>
		public PackageItemStatsRow GetRow( string in_RowString )
		{
			PackageItemStatsRow returnRow = null ;
			// Typed variant of the string lookup with the same broad ArgumentException catch.
			try{ returnRow = Rows[ (int) System.Enum.Parse(typeof(rowIds), in_RowString) ]; }
			catch( System.ArgumentException ) {      Debug.LogError ( in_RowString + " is not a member of the rowIds enumeration." ); }
			return returnRow;
		}
		/// <summary>
		/// Ordinals run from gemItem01 at 0 to chest_stamina_003 at 50; adding a member in the
		/// middle shifts the indices of every member after it.
		/// </summary>
		public enum rowIds
		{
			gemItem01,
			gemItem02,
			gemItem03,
			gemItem04,
			gemItem05,
			gemItem06,
			gemItem07,
			coinItem01,
			coinItem02,
			coinItem03,
			coinItem04,
			coinItem05,
			coinItem06,
			coinItem07,
			refillStamina,
			unlockStamina,
			unlimitStamina,
			hamster01,
			sidekick01,
			consumable01,
			consumable02,
			consumable03,
			consumable04,
			consumable05,
			chest_gem_001,
			chest_gem_002,
			chest_gem_003,
			chest_coin_001,
			chest_coin_002,
			chest_coin_003,
			chest_coupon_001,
			chest_coupon_002,
			chest_coupon_003,
			chest_cons_001,
			chest_cons_002,
			chest_cons_003,
			chest_cons_004,
			chest_cons_005,
			chest_cons_006,
			chest_cons_007,
			chest_cons_008,
			chest_cons_009,
			chest_cons_010,
			chest_cons_011,
			chest_cons_012,
			chest_cons_013,
			chest_cons_014,
			chest_cons_015,
			chest_stamina_001,
			chest_stamina_002,
			chest_stamina_003,
		};
	}
}
