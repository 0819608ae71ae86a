/*
 * Holds a fixed two-row cost table behind one lazily created shared instance, where each row pairs
 * a cost type with an integer amount. The private constructor fills Rows in the same order as
 * rowIds, so every lookup turns an enum value or its name into a list index. Each row can also
 * return its cells as strings, by position or by column name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Google2u
{
	[Serializable]
	public class GameCostStatsRow : IGoogle2uRow
	{
		public string CostType;

		public int CostVal;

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

		public GameCostStatsRow(string _COST_ID, string _CostType, string _CostVal)
		{
			// _CostType must not be null, since Trim is called on it.
			this.CostType = _CostType.Trim();
			int costVal;
			// NumberStyles.Any with the invariant culture reads "100" as 100 on any device locale;
			// if parsing fails, the error is logged and CostVal keeps its default of 0.
			if (int.TryParse(_CostVal, NumberStyles.Any, CultureInfo.InvariantCulture, out costVal))
			{
				this.CostVal = costVal;
			}
			else
			{
				UnityEngine.Debug.LogError("Failed To Convert CostVal string: " + _CostVal + " to int");
			}
		}

		public string GetStringDataByIndex(int index)
		{
			string text = string.Empty;
			// Index 0 is CostType and 1 is CostVal, matching Length; any other index yields an
			// empty string.
			switch (index)
			{
			case 0:
				text = this.CostType.ToString();
				break;
			case 1:
				text = this.CostVal.ToString();
				break;
			}
			return text;
		}

		public string GetStringData(string colID)
		{
			string text = string.Empty;
			switch (colID)
			{
			case "CostType":
				text = this.CostType.ToString();
				break;
			case "CostVal":
				text = this.CostVal.ToString();
				break;
			}
			return text;
		}

		public override string ToString()
		{
			string text = string.Empty;
			text = text + "{CostType : " + this.CostType + "} ";
			text = text + "{CostVal : " + this.CostVal + "} ";
			return text;
		}
	}

	public sealed class GameCostStats : IGoogle2uDB
	{
		public enum rowIds
		{
			revive,
			likeFB
		}

		public string[] rowNames = new string[]
		{
			"revive", 
			"likeFB"
		};

		public List<GameCostStatsRow> Rows = new List<GameCostStatsRow>();

		private GameCostStats()
		{
			// Order must match rowIds: revive is 0 and likeFB is 1, so GetRow(rowIds.likeFB)
			// returns Rows[1], the GEM 50 row.
			this.Rows.Add(new GameCostStatsRow("revive", "GEM", "100"));
			this.Rows.Add(new GameCostStatsRow("likeFB", "GEM", "50"));
		}

		public static GameCostStats Instance
		{
			get
			{
				return GameCostStats.NestedGameCostStats.instance;
			}
		}

		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			IGoogle2uRow iGoogle2uRow = null;
			try
			{
				// Enum.Parse maps "likeFB" to 1; an unknown or null name throws an
				// ArgumentException subtype, which is logged, and null is returned.
				iGoogle2uRow = this.Rows[(int)Enum.Parse(typeof(GameCostStats.rowIds), in_RowString)];
			}
			catch (ArgumentException)
			{
				UnityEngine.Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return iGoogle2uRow;
		}

		public IGoogle2uRow GetGenRow(GameCostStats.rowIds in_RowID)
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

		public GameCostStatsRow GetRow(GameCostStats.rowIds in_RowID)
		{
			GameCostStatsRow result = null;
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

		public GameCostStatsRow GetRow(string in_RowString)
		{
			GameCostStatsRow result = null;
			try
			{
				result = this.Rows[(int)Enum.Parse(typeof(GameCostStats.rowIds), in_RowString)];
			}
			catch (ArgumentException)
			{
				UnityEngine.Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return result;
		}

		private class NestedGameCostStats
		{
			internal static readonly GameCostStats instance;

			/// <summary>
			/// The runtime runs this static constructor once, on first access to Instance, so the
			/// table is built only when it is first needed.
			/// </summary>
			static NestedGameCostStats()
			{
				GameCostStats.NestedGameCostStats.instance = new GameCostStats();
			}
		}
	}
}
