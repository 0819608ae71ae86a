/*
 * Loads a spreadsheet table of rank thresholds and rewards into typed rows and returns them by
 * rank key. AddRowGeneric passes six cell strings to PlayerRankStatsRow, which parses four integer
 * cells and one float cell, logging and defaulting any that fail. Rows are stored in arrival order
 * and fetched by turning a rowIds member, or its name, into a list index. Each row can report its
 * five values as text by column position or name.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;

namespace Google2u
{
	// ROW
	[Serializable]
	public class PlayerRankStatsRow : IGoogle2uRow
	{
		public int	Rank;
		public int	Exp;
		public float	Multiplier;
		public int	RewardCoin;
		public int	RewardGem;
		

		/// <summary>
		/// Only numeric fields exist here, so no argument is trimmed, and the first argument, the
		/// row key, is ignored. The Rank value is data only, since lookups go by list position and
		/// not by this number.
		/// </summary>
		public PlayerRankStatsRow(string _RANK_ID, string _Rank, string _Exp, string _Multiplier, string _RewardCoin, string _RewardGem)
		{
			int Rank_int;
			// NumberStyles.Any with the invariant culture accepts forms like " 1,200 " as 1200,
			// and a failed or out-of-range cell is logged and leaves Rank 0. Exp, RewardCoin and
			// RewardGem follow the same rule.
			if (int.TryParse(_Rank, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out Rank_int))
			{
				Rank = Rank_int;
			} else {
				Debug.LogError("Failed To Convert Rank string: " + _Rank + " to int");
			}
			int Exp_int;
			if (int.TryParse(_Exp, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out Exp_int))
			{
				Exp = Exp_int;
			} else {
				Debug.LogError("Failed To Convert Exp string: " + _Exp + " to int");
			}
			float Multiplier_float;
			// Invariant parsing reads "1.25" as 1.25 on any device locale, and a comma is taken as
			// a group separator, not as a decimal point.
			if (float.TryParse(_Multiplier, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out Multiplier_float))
			{
				Multiplier = Multiplier_float;
			} else {
				Debug.LogError("Failed To Convert Multiplier string: " + _Multiplier + " to float");
			}
			int RewardCoin_int;
			if (int.TryParse(_RewardCoin, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out RewardCoin_int))
			{
				RewardCoin = RewardCoin_int;
			} else {
				Debug.LogError("Failed To Convert RewardCoin string: " + _RewardCoin + " to int");
			}
			int RewardGem_int;
			if (int.TryParse(_RewardGem, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out RewardGem_int))
			{
				RewardGem = RewardGem_int;
			} else {
				Debug.LogError("Failed To Convert RewardGem string: " + _RewardGem + " to int");
			}
		}
		
		#region IGoogle2uRow implementation
		public int Length
		{
			// Five columns at indices 0 to 4: Rank, Exp, Multiplier, RewardCoin and RewardGem.
			get { return 5; }
		}
		
		public string this[int i] 
		{
			get { return GetStringDataByIndex(i); }
		}
		  
		/// <summary>
		/// An index outside 0 to 4 matches no case and returns an empty string, so index 5 gives ""
		/// rather than throwing.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string ret = string.Empty;
			switch (index) {
				case 0:
				ret = Rank.ToString();
				break;
				case 1:
				ret = Exp.ToString();
				break;
				case 2:
				// Default float formatting follows the current culture, so a Multiplier of 1.5 can
				// come back as "1,5", which the constructor's invariant parse would not read back
				// as 1.5.
				ret = Multiplier.ToString();
				break;
				case 3:
				ret = RewardCoin.ToString();
				break;
				case 4:
				ret = RewardGem.ToString();
				break;
			}
			return ret;
		}
	   
		/// <summary>
		/// Names must match exactly, so "rank" or any unknown column returns an empty string.
		/// </summary>
		public string GetStringData(string colID)
		{
			string ret = string.Empty;
			switch (colID) {
				case "Rank":
				ret = Rank.ToString();
				break;
				case "Exp":
				ret = Exp.ToString();
				break;
				case "Multiplier":
				ret = Multiplier.ToString();
				break;
				case "RewardCoin":
				ret = RewardCoin.ToString();
				break;
				case "RewardGem":
				ret = RewardGem.ToString();
				break;
			}
			return ret;
		}
		#endregion
		
		#region Serialized Methods
		/// <summary>
		/// Produces text such as "{Rank : 3} {Exp : 120} ", with each pair followed by a space.
		/// </summary>
		public override string ToString()
		{
			string ret = string.Empty;
			ret += "{Rank : " + Rank.ToString() + "} ";
			ret += "{Exp : " + Exp.ToString() + "} ";
			ret += "{Multiplier : " + Multiplier.ToString() + "} ";
			ret += "{RewardCoin : " + RewardCoin.ToString() + "} ";
			ret += "{RewardGem : " + RewardGem.ToString() + "} ";
			return ret;
		}
		#endregion
	}
	
	// COMPONENT
	public class PlayerRankStats: Google2uComponentBase, IGoogle2uDB
	{
	
		/// <summary>
		/// Ninety-nine keys in enum order, so RANK_0001 is value 0 and RANK_0099 is value 98. Rank
		/// key n therefore reads Rows[n-1], and the sheet must list ranks in this order.
		/// </summary>
		public string[] rowNames = { 
			"RANK_0001", 
			"RANK_0002", 
			"RANK_0003", 
			"RANK_0004", 
			"RANK_0005", 
			"RANK_0006", 
			"RANK_0007", 
			"RANK_0008", 
			"RANK_0009", 
			"RANK_0010", 
			"RANK_0011", 
			"RANK_0012", 
			"RANK_0013", 
			"RANK_0014", 
			"RANK_0015", 
			"RANK_0016", 
			"RANK_0017", 
			"RANK_0018", 
			"RANK_0019", 
			"RANK_0020", 
			"RANK_0021", 
			"RANK_0022", 
			"RANK_0023", 
			"RANK_0024", 
			"RANK_0025", 
			"RANK_0026", 
			"RANK_0027", 
			"RANK_0028", 
			"RANK_0029", 
			"RANK_0030", 
			"RANK_0031", 
			"RANK_0032", 
			"RANK_0033", 
			"RANK_0034", 
			"RANK_0035", 
			"RANK_0036", 
			"RANK_0037", 
			"RANK_0038", 
			"RANK_0039", 
			"RANK_0040", 
			"RANK_0041", 
			"RANK_0042", 
			"RANK_0043", 
			"RANK_0044", 
			"RANK_0045", 
			"RANK_0046", 
			"RANK_0047", 
			"RANK_0048", 
			"RANK_0049", 
			"RANK_0050", 
			"RANK_0051", 
			"RANK_0052", 
			"RANK_0053", 
			"RANK_0054", 
			"RANK_0055", 
			"RANK_0056", 
			"RANK_0057", 
			"RANK_0058", 
			"RANK_0059", 
			"RANK_0060", 
			"RANK_0061", 
			"RANK_0062", 
			"RANK_0063", 
			"RANK_0064", 
			"RANK_0065", 
			"RANK_0066", 
			"RANK_0067", 
			"RANK_0068", 
			"RANK_0069", 
			"RANK_0070", 
			"RANK_0071", 
			"RANK_0072", 
			"RANK_0073", 
			"RANK_0074", 
			"RANK_0075", 
			"RANK_0076", 
			"RANK_0077", 
			"RANK_0078", 
			"RANK_0079", 
			"RANK_0080", 
			"RANK_0081", 
			"RANK_0082", 
			"RANK_0083", 
			"RANK_0084", 
			"RANK_0085", 
			"RANK_0086", 
			"RANK_0087", 
			"RANK_0088", 
			"RANK_0089", 
			"RANK_0090", 
			"RANK_0091", 
			"RANK_0092", 
			"RANK_0093", 
			"RANK_0094", 
			"RANK_0095", 
			"RANK_0096", 
			"RANK_0097", 
			"RANK_0098", 
			"RANK_0099"
		};
	   
		// Row ID	
		public enum rowIds
		{
			RANK_0001,
			RANK_0002,
			RANK_0003,
			RANK_0004,
			RANK_0005,
			RANK_0006,
			RANK_0007,
			RANK_0008,
			RANK_0009,
			RANK_0010,
			RANK_0011,
			RANK_0012,
			RANK_0013,
			RANK_0014,
			RANK_0015,
			RANK_0016,
			RANK_0017,
			RANK_0018,
			RANK_0019,
			RANK_0020,
			RANK_0021,
			RANK_0022,
			RANK_0023,
			RANK_0024,
			RANK_0025,
			RANK_0026,
			RANK_0027,
			RANK_0028,
			RANK_0029,
			RANK_0030,
			RANK_0031,
			RANK_0032,
			RANK_0033,
			RANK_0034,
			RANK_0035,
			RANK_0036,
			RANK_0037,
			RANK_0038,
			RANK_0039,
			RANK_0040,
			RANK_0041,
			RANK_0042,
			RANK_0043,
			RANK_0044,
			RANK_0045,
			RANK_0046,
			RANK_0047,
			RANK_0048,
			RANK_0049,
			RANK_0050,
			RANK_0051,
			RANK_0052,
			RANK_0053,
			RANK_0054,
			RANK_0055,
			RANK_0056,
			RANK_0057,
			RANK_0058,
			RANK_0059,
			RANK_0060,
			RANK_0061,
			RANK_0062,
			RANK_0063,
			RANK_0064,
			RANK_0065,
			RANK_0066,
			RANK_0067,
			RANK_0068,
			RANK_0069,
			RANK_0070,
			RANK_0071,
			RANK_0072,
			RANK_0073,
			RANK_0074,
			RANK_0075,
			RANK_0076,
			RANK_0077,
			RANK_0078,
			RANK_0079,
			RANK_0080,
			RANK_0081,
			RANK_0082,
			RANK_0083,
			RANK_0084,
			RANK_0085,
			RANK_0086,
			RANK_0087,
			RANK_0088,
			RANK_0089,
			RANK_0090,
			RANK_0091,
			RANK_0092,
			RANK_0093,
			RANK_0094,
			RANK_0095,
			RANK_0096,
			RANK_0097,
			RANK_0098,
			RANK_0099
		};
	
		// list of rows
		public List<PlayerRankStatsRow> Rows = new List<PlayerRankStatsRow>();

		#region Main Interface	   
	   
		public override void AddRowGeneric(List<string> input)
		{
			// Uses cells 0 to 5, so a row with fewer than six cells throws before anything is
			// added. Rows are appended, so call Clear before reloading.
			Rows.Add(new PlayerRankStatsRow(input[0],input[1],input[2],input[3],input[4],input[5]));
		}

		public override void Clear()
		{
			Rows.Clear();
		}

		public IGoogle2uRow GetGenRow(string in_RowString) 
		{
			IGoogle2uRow result = null;
			try {
				// Parsing "RANK_0010" gives 9 and reads Rows[9], and digits such as "9" are also
				// accepted and read the same slot. The ArgumentException catch also covers a null
				// name and an index past the loaded rows, and both are logged with this message
				// and return null.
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
				// With fewer than 99 rows loaded, a late member such as RANK_0099 indexes past the
				// end, and the exception is logged and null is returned.
				result = Rows[(int)in_RowID];
			} catch (ArgumentOutOfRangeException e) {
				UnityEngine.Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			return result;
		}
		
		public PlayerRankStatsRow GetRow(rowIds in_RowID) 
		{
			PlayerRankStatsRow result = null;
			try {
				// A position whose row is not loaded is logged here and null is returned.
				result = Rows[(int)in_RowID];
			} catch (ArgumentOutOfRangeException e) {
				UnityEngine.Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			return result;
		}
		
		public PlayerRankStatsRow GetRow(string in_RowString)
		{
			PlayerRankStatsRow result = null;
			try {
				// Mirrors the string GetGenRow but returns the concrete row type, with the same
				// parse rules and null on failure.
				result = Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
			} catch (ArgumentException) {
				UnityEngine.Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return result;
		}
		#endregion
	}
}
