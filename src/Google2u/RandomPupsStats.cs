/*
 * Holds a fixed five-row table behind one lazily created shared instance, where each row gives a
 * random pickup type an integer rate. The constructor adds rows in rowIds order, which lets every
 * lookup index Rows directly with the enum value. Each row offers its cells as strings, by
 * position or by column name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Google2u
{
	[Serializable]
	public class RandomPupsStatsRow : IGoogle2uRow
	{
		public string Type;

		/// <summary>
		/// Integer rate read from the table; the built-in rows hold 10, 10, 10, 1 and 1.
		/// </summary>
		public int Rate;

		public int Length
		{
			get
			{
				return 2;
			}
		}

		public string this[int i]
		{
			get
			{
				return this.GetStringDataByIndex(i);
			}
		}

		public RandomPupsStatsRow(string _RAND_PUPS_ID, string _Type, string _Rate)
		{
			this.Type = _Type.Trim();
			int rate;
			// NumberStyles.Any with the invariant culture reads "10" as 10; if parsing fails, the
			// error is logged and Rate keeps its default of 0.
			if (int.TryParse(_Rate, NumberStyles.Any, CultureInfo.InvariantCulture, out rate))
			{
				this.Rate = rate;
			}
			else
			{
				UnityEngine.Debug.LogError("Failed To Convert Rate string: " + _Rate + " to int");
			}
		}

		public string GetStringDataByIndex(int index)
		{
			string text = string.Empty;
			// Indexes 0 and 1 map to Type and Rate, which agrees with a Length of 2; anything else
			// returns an empty string.
			switch (index)
			{
			case 0:
				text = this.Type.ToString();
				break;
			case 1:
				text = this.Rate.ToString();
				break;
			}
			return text;
		}

		public string GetStringData(string colID)
		{
			string text = string.Empty;
			switch (colID)
			{
			case "Type":
				text = this.Type.ToString();
				break;
			case "Rate":
				text = this.Rate.ToString();
				break;
			}
			return text;
		}

		public override string ToString()
		{
			string text = string.Empty;
			text = text + "{Type : " + this.Type + "} ";
			text = text + "{Rate : " + this.Rate + "} ";
			return text;
		}
	}

	public sealed class RandomPupsStats : IGoogle2uDB
	{
		public enum rowIds
		{
			DASH,
			MAGNET,
			TIMEFREEZE,
			RAIN,
			R_CHAR
		}

		public string[] rowNames = new string[]
		{
			"DASH", 
			"MAGNET", 
			"TIMEFREEZE", 
			"RAIN", 
			"R_CHAR"
		};

		public List<RandomPupsStatsRow> Rows = new List<RandomPupsStatsRow>();

		private RandomPupsStats()
		{
			// Order matters (DASH 0, MAGNET 1, TIMEFREEZE 2, RAIN 3, R_CHAR 4), so
			// GetRow(rowIds.RAIN) returns Rows[3], whose rate is 1.
			this.Rows.Add(new RandomPupsStatsRow("DASH", "DASH", "10"));
			this.Rows.Add(new RandomPupsStatsRow("MAGNET", "MAGNET", "10"));
			this.Rows.Add(new RandomPupsStatsRow("TIMEFREEZE", "TIMEFREEZE", "10"));
			this.Rows.Add(new RandomPupsStatsRow("RAIN", "RAIN", "1"));
			this.Rows.Add(new RandomPupsStatsRow("R_CHAR", "R_CHAR", "1"));
		}

		public static RandomPupsStats Instance
		{
			get
			{
				return RandomPupsStats.NestedRandomPupsStats.instance;
			}
		}

		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			IGoogle2uRow iGoogle2uRow = null;
			try
			{
				// Parsing "TIMEFREEZE" yields 2, which gives Rows[2]; a null name or one not in
				// rowIds raises an ArgumentException that is logged, and null is returned.
				iGoogle2uRow = this.Rows[(int)Enum.Parse(typeof(RandomPupsStats.rowIds), in_RowString)];
			}
			catch (ArgumentException)
			{
				UnityEngine.Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return iGoogle2uRow;
		}

		public IGoogle2uRow GetGenRow(RandomPupsStats.rowIds in_RowID)
		{
			IGoogle2uRow iGoogle2uRow = null;
			try
			{
				iGoogle2uRow = this.Rows[(int)in_RowID];
			}
			catch (KeyNotFoundException ex)
			{
				UnityEngine.Debug.LogError(in_RowID + " not found: " + ex.Message);
			}
			return iGoogle2uRow;
		}

		public RandomPupsStatsRow GetRow(RandomPupsStats.rowIds in_RowID)
		{
			RandomPupsStatsRow result = null;
			try
			{
				result = this.Rows[(int)in_RowID];
			}
			catch (KeyNotFoundException ex)
			{
				UnityEngine.Debug.LogError(in_RowID + " not found: " + ex.Message);
			}
			return result;
		}

		public RandomPupsStatsRow GetRow(string in_RowString)
		{
			RandomPupsStatsRow result = null;
			try
			{
				result = this.Rows[(int)Enum.Parse(typeof(RandomPupsStats.rowIds), in_RowString)];
			}
			catch (ArgumentException)
			{
				UnityEngine.Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return result;
		}

		private class NestedRandomPupsStats
		{
			internal static readonly RandomPupsStats instance;

			/// <summary>
			/// The runtime runs this once, the first time Instance is read, so the rows exist
			/// before any lookup returns.
			/// </summary>
			static NestedRandomPupsStats()
			{
				RandomPupsStats.NestedRandomPupsStats.instance = new RandomPupsStats();
			}
		}
	}
}
