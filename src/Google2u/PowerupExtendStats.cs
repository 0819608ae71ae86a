/*
 * Holds a fixed four-row table behind one lazily built shared instance, where each row pairs a
 * power-up type with a float value. Rows are added in rowIds order, so lookups by enum or by name
 * become a list index. Each row can return its two cells as strings, by position or by column
 * name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Google2u
{
	[Serializable]
	public class PowerupExtendStatsRow : IGoogle2uRow
	{
		public string Type;

		public float Value;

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

		public PowerupExtendStatsRow(string _PUPS_EX_ID, string _Type, string _Value)
		{
			// _Type must not be null, because it is trimmed.
			this.Type = _Type.Trim();
			float value;
			// Parsing uses the invariant culture, so "2" gives 2.0 on any locale; an unparsable
			// string is logged and Value stays 0.
			if (float.TryParse(_Value, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
			{
				this.Value = value;
			}
			else
			{
				UnityEngine.Debug.LogError("Failed To Convert Value string: " + _Value + " to float");
			}
		}

		public string GetStringDataByIndex(int index)
		{
			string text = string.Empty;
			// Position 0 is Type and 1 is Value; positions beyond Length return an empty string.
			switch (index)
			{
			case 0:
				text = this.Type.ToString();
				break;
			case 1:
				text = this.Value.ToString();
				break;
			}
			return text;
		}

		public string GetStringData(string colID)
		{
			string text = string.Empty;
			// Column names are matched case-sensitively; an unknown name returns an empty string.
			switch (colID)
			{
			case "Type":
				text = this.Type.ToString();
				break;
			case "Value":
				text = this.Value.ToString();
				break;
			}
			return text;
		}

		public override string ToString()
		{
			string text = string.Empty;
			text = text + "{Type : " + this.Type + "} ";
			text = text + "{Value : " + this.Value + "} ";
			return text;
		}
	}

	public sealed class PowerupExtendStats : IGoogle2uDB
	{
		public enum rowIds
		{
			DASH,
			MAGNET,
			LIFE,
			RAIN
		}

		public string[] rowNames = new string[]
		{
			"DASH", 
			"MAGNET", 
			"LIFE", 
			"RAIN"
		};

		public List<PowerupExtendStatsRow> Rows = new List<PowerupExtendStatsRow>();

		private PowerupExtendStats()
		{
			// Insertion order must match rowIds (DASH 0, MAGNET 1, LIFE 2, RAIN 3), so
			// GetRow(rowIds.LIFE) reads Rows[2], whose Value is 20.
			this.Rows.Add(new PowerupExtendStatsRow("DASH", "DASH", "2"));
			this.Rows.Add(new PowerupExtendStatsRow("MAGNET", "MAGNET", "2"));
			this.Rows.Add(new PowerupExtendStatsRow("LIFE", "LIFE", "20"));
			this.Rows.Add(new PowerupExtendStatsRow("RAIN", "RAIN", "2"));
		}

		public static PowerupExtendStats Instance
		{
			get
			{
				return PowerupExtendStats.NestedPowerupExtendStats.instance;
			}
		}

		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			IGoogle2uRow iGoogle2uRow = null;
			try
			{
				// A name such as "RAIN" parses to 3 and selects Rows[3]; a name outside rowIds
				// throws ArgumentException, which is logged before null is returned.
				iGoogle2uRow = this.Rows[(int)Enum.Parse(typeof(PowerupExtendStats.rowIds), in_RowString)];
			}
			catch (ArgumentException)
			{
				UnityEngine.Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return iGoogle2uRow;
		}

		public IGoogle2uRow GetGenRow(PowerupExtendStats.rowIds in_RowID)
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

		public PowerupExtendStatsRow GetRow(PowerupExtendStats.rowIds in_RowID)
		{
			PowerupExtendStatsRow result = null;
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

		public PowerupExtendStatsRow GetRow(string in_RowString)
		{
			PowerupExtendStatsRow result = null;
			try
			{
				result = this.Rows[(int)Enum.Parse(typeof(PowerupExtendStats.rowIds), in_RowString)];
			}
			catch (ArgumentException)
			{
				UnityEngine.Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return result;
		}

		private class NestedPowerupExtendStats
		{
			internal static readonly PowerupExtendStats instance;

			/// <summary>
			/// The runtime builds the instance once, on first access to Instance, not at program
			/// start.
			/// </summary>
			static NestedPowerupExtendStats()
			{
				PowerupExtendStats.NestedPowerupExtendStats.instance = new PowerupExtendStats();
			}
		}
	}
}
