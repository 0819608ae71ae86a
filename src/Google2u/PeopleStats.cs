/*
 * Loads spreadsheet rows of character stats into typed rows and serves them by row key.
 * AddRowGeneric hands each row's cell strings to PeopleStatsRow, which trims the four text cells,
 * parses the flag and the nine numeric cells, and logs each cell that fails. Rows stay in the list
 * in arrival order, and GetRow or GetGenRow turn a rowIds member or its name into a list index, so
 * rows must be added in enum order after a Clear. Loaded rows report their values back as text by
 * column index or column name.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;

namespace Google2u
{
	// ROW
	[Serializable]
	public class PeopleStatsRow : IGoogle2uRow
	{
		public string	Name;
		public string	ID;
		public int	Type;
		public string	Collection;
		public bool	Unique;
		public int	LevelReq;
		public int	Rate;
		public int	RateInc;
		public int	Speed;
		public int	SpeedDev;
		public string	Skin;
		public int	Coin;
		public int	Gem;
		public int	Score;
		

		/// <summary>
		/// The leading key argument is dropped, and the separate ID cell is stored as data only,
		/// since the lookups here use list position instead. Text arguments must be non-null,
		/// because each one is trimmed.
		/// </summary>
		public PeopleStatsRow(string _PPL_ID, string _Name, string _ID, string _Type, string _Collection, string _Unique, string _LevelReq, string _Rate, string _RateInc, string _Speed, string _SpeedDev, string _Skin, string _Coin, string _Gem, string _Score)
		{
			Name = _Name.Trim();
			ID = _ID.Trim();
			int Type_int;
			// With NumberStyles.Any and the invariant culture, "1,000" gives 1000 and "2.0" gives
			// 2. "2.5", a value beyond int range or an empty cell fails, is logged and leaves the
			// field 0, and the other integer cells below follow the same rule.
			if (int.TryParse(_Type, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out Type_int))
			{
				Type = Type_int;
			} else {
				Debug.LogError("Failed To Convert Type string: " + _Type + " to int");
			}
			Collection = _Collection.Trim();
			bool Unique_bool;
			// Only "true" or "false" parse, in any case and with optional whitespace, and anything
			// else is logged and leaves Unique false.
			if (bool.TryParse(_Unique, out Unique_bool))
			{
				Unique = Unique_bool;
			} else {
				Debug.LogError("Failed To Convert Unique string: " + _Unique + " to bool");
			}
			int LevelReq_int;
			if (int.TryParse(_LevelReq, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out LevelReq_int))
			{
				LevelReq = LevelReq_int;
			} else {
				Debug.LogError("Failed To Convert LevelReq string: " + _LevelReq + " to int");
			}
			int Rate_int;
			if (int.TryParse(_Rate, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out Rate_int))
			{
				Rate = Rate_int;
			} else {
				Debug.LogError("Failed To Convert Rate string: " + _Rate + " to int");
			}
			int RateInc_int;
			if (int.TryParse(_RateInc, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out RateInc_int))
			{
				RateInc = RateInc_int;
			} else {
				Debug.LogError("Failed To Convert RateInc string: " + _RateInc + " to int");
			}
			int Speed_int;
			if (int.TryParse(_Speed, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out Speed_int))
			{
				Speed = Speed_int;
			} else {
				Debug.LogError("Failed To Convert Speed string: " + _Speed + " to int");
			}
			int SpeedDev_int;
			if (int.TryParse(_SpeedDev, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out SpeedDev_int))
			{
				SpeedDev = SpeedDev_int;
			} else {
				Debug.LogError("Failed To Convert SpeedDev string: " + _SpeedDev + " to int");
			}
			Skin = _Skin.Trim();
			int Coin_int;
			if (int.TryParse(_Coin, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out Coin_int))
			{
				Coin = Coin_int;
			} else {
				Debug.LogError("Failed To Convert Coin string: " + _Coin + " to int");
			}
			int Gem_int;
			if (int.TryParse(_Gem, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out Gem_int))
			{
				Gem = Gem_int;
			} else {
				Debug.LogError("Failed To Convert Gem string: " + _Gem + " to int");
			}
			int Score_int;
			if (int.TryParse(_Score, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out Score_int))
			{
				Score = Score_int;
			} else {
				Debug.LogError("Failed To Convert Score string: " + _Score + " to int");
			}
		}
		
		#region IGoogle2uRow implementation
		public int Length
		{
			// Fourteen columns at indices 0 to 13, and the key passed first to the constructor is
			// not among them.
			get { return 14; }
		}
		
		public string this[int i] 
		{
			get { return GetStringDataByIndex(i); }
		}
		  
		/// <summary>
		/// Positions follow the field order, from 0 for Name through 13 for Score, so index 5
		/// returns LevelReq as text. An index outside that range returns an empty string rather
		/// than throwing.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string ret = string.Empty;
			switch (index) {
				case 0:
				ret = Name.ToString();
				break;
				case 1:
				ret = ID.ToString();
				break;
				case 2:
				ret = Type.ToString();
				break;
				case 3:
				ret = Collection.ToString();
				break;
				case 4:
				ret = Unique.ToString();
				break;
				case 5:
				ret = LevelReq.ToString();
				break;
				case 6:
				ret = Rate.ToString();
				break;
				case 7:
				ret = RateInc.ToString();
				break;
				case 8:
				ret = Speed.ToString();
				break;
				case 9:
				ret = SpeedDev.ToString();
				break;
				case 10:
				ret = Skin.ToString();
				break;
				case 11:
				ret = Coin.ToString();
				break;
				case 12:
				ret = Gem.ToString();
				break;
				case 13:
				ret = Score.ToString();
				break;
			}
			return ret;
		}
	   
		/// <summary>
		/// Column names are matched case-sensitively against the field names, so "name" or an
		/// unknown column gives an empty string.
		/// </summary>
		public string GetStringData(string colID)
		{
			string ret = string.Empty;
			switch (colID) {
				case "Name":
				ret = Name.ToString();
				break;
				case "ID":
				ret = ID.ToString();
				break;
				case "Type":
				ret = Type.ToString();
				break;
				case "Collection":
				ret = Collection.ToString();
				break;
				case "Unique":
				ret = Unique.ToString();
				break;
				case "LevelReq":
				ret = LevelReq.ToString();
				break;
				case "Rate":
				ret = Rate.ToString();
				break;
				case "RateInc":
				ret = RateInc.ToString();
				break;
				case "Speed":
				ret = Speed.ToString();
				break;
				case "SpeedDev":
				ret = SpeedDev.ToString();
				break;
				case "Skin":
				ret = Skin.ToString();
				break;
				case "Coin":
				ret = Coin.ToString();
				break;
				case "Gem":
				ret = Gem.ToString();
				break;
				case "Score":
				ret = Score.ToString();
				break;
			}
			return ret;
		}
		#endregion
		
		#region Serialized Methods
		/// <summary>
		/// Builds "{Field : value} " for all fourteen fields in index order, so the text ends with
		/// a space.
		/// </summary>
		public override string ToString()
		{
			string ret = string.Empty;
			ret += "{Name : " + Name.ToString() + "} ";
			ret += "{ID : " + ID.ToString() + "} ";
			ret += "{Type : " + Type.ToString() + "} ";
			ret += "{Collection : " + Collection.ToString() + "} ";
			ret += "{Unique : " + Unique.ToString() + "} ";
			ret += "{LevelReq : " + LevelReq.ToString() + "} ";
			ret += "{Rate : " + Rate.ToString() + "} ";
			ret += "{RateInc : " + RateInc.ToString() + "} ";
			ret += "{Speed : " + Speed.ToString() + "} ";
			ret += "{SpeedDev : " + SpeedDev.ToString() + "} ";
			ret += "{Skin : " + Skin.ToString() + "} ";
			ret += "{Coin : " + Coin.ToString() + "} ";
			ret += "{Gem : " + Gem.ToString() + "} ";
			ret += "{Score : " + Score.ToString() + "} ";
			return ret;
		}
		#endregion
	}
	
	// COMPONENT
	public class PeopleStats: Google2uComponentBase, IGoogle2uDB
	{
	
		/// <summary>
		/// Seven keys matching rowIds in order, so "PPL_01" is enum value 0 and maps to Rows[0].
		/// The two lists and the sheet order must change together.
		/// </summary>
		public string[] rowNames = { 
			"PPL_01", 
			"PPL_02", 
			"PPL_03", 
			"PPL_04", 
			"PPL_05", 
			"PPL_06", 
			"PPL_07"
		};
	   
		// Row ID	
		public enum rowIds
		{
			PPL_01,
			PPL_02,
			PPL_03,
			PPL_04,
			PPL_05,
			PPL_06,
			PPL_07
		};
	
		// list of rows
		public List<PeopleStatsRow> Rows = new List<PeopleStatsRow>();

		#region Main Interface	   
	   
		public override void AddRowGeneric(List<string> input)
		{
			// Reads cells 0 to 14, so a row with fewer than fifteen cells throws before anything
			// is added. Each call appends after the rows already present.
			Rows.Add(new PeopleStatsRow(input[0],input[1],input[2],input[3],input[4],input[5],input[6],input[7],input[8],input[9],input[10],input[11],input[12],input[13],input[14]));
		}

		public override void Clear()
		{
			Rows.Clear();
		}

		public IGoogle2uRow GetGenRow(string in_RowString) 
		{
			IGoogle2uRow result = null;
			try {
				// The name is parsed case-sensitively, and a digit string such as "6" is also
				// accepted and reads Rows[6]. ArgumentNullException and
				// ArgumentOutOfRangeException derive from ArgumentException, so a null key, or a
				// known key whose row is absent, is caught here too, logged with this message and
				// yields null.
				result = Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
			} catch (ArgumentException)	{
				UnityEngine.Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return result;
		}

		public IGoogle2uRow GetGenRow(rowIds in_RowID) 
		{
			IGoogle2uRow result = null;
			try {
				// A position whose row is not loaded is logged here and null is returned.
				result = Rows[(int)in_RowID];
			} catch (ArgumentOutOfRangeException e) {
				UnityEngine.Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			return result;
		}
		
		public PeopleStatsRow GetRow(rowIds in_RowID) 
		{
			PeopleStatsRow result = null;
			try {
				// PPL_07 casts to 6 and reads that slot. A list holding fewer rows throws, which
				// is logged and returns null, so callers must check for null.
				result = Rows[(int)in_RowID];
			} catch (ArgumentOutOfRangeException e) {
				UnityEngine.Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			return result;
		}
		
		public PeopleStatsRow GetRow(string in_RowString)
		{
			PeopleStatsRow result = null;
			try {
				result = Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
			} catch (ArgumentException) {
				UnityEngine.Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return result;
		}
		#endregion
	}
}
