/*
 * Builds DailyBonusStatsRow objects from cell strings, parsing Day and QTY as invariant-culture
 * integers and trimming the text columns. The rows are stored in DailyBonusStats.Rows in load
 * order. The twenty-four rowIds members name those rows by position in three groups of eight, so
 * GetRow(rowIds.DBL_01) returns Rows[16]. Each row exposes its six columns as strings, by index or
 * by exact name. Parsing and lookup failures log errors and fall back to zero or null.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

namespace Google2u
{
	[System.Serializable]
	public class DailyBonusStatsRow : IGoogle2uRow
	{
		public int Day;
		public string Icon;
		public string Type;
		public string SubType;
		public int QTY;
		public string Extra;
		
		public DailyBonusStatsRow(
			string _DB_ID,
			string _Day,
			string _Icon,
			string _Type,
			string _SubType,
			string _QTY,
			string _Extra)
		{
			// Day is parsed before the text columns; if it fails, Day stays 0 and the remaining
			// columns are still filled.
			int int_Day;
			if(int.TryParse(_Day, NumberStyles.Any, CultureInfo.InvariantCulture, out int_Day))
			{
				Day = int_Day;
			}
			else 
			{
				Debug.LogError("Failed To Convert Day string: " + _Day + " to int");
			}
			Icon = _Icon.Trim();
			Type = _Type.Trim();
			SubType = _SubType.Trim();
			int int_QTY;
			// NumberStyles.Any also allows a sign or parentheses, so "(3)" parses to -3; no range
			// check follows.
			if(int.TryParse(_QTY, NumberStyles.Any, CultureInfo.InvariantCulture, out int_QTY))
			{
				QTY = int_QTY;
			}
			else 
			{
				Debug.LogError("Failed To Convert QTY string: " + _QTY + " to int");
			}
			Extra = _Extra.Trim();
		}
		/// <summary>
		/// Builds the debug text in field order, each field as {Name : value} followed by a space.
		/// </summary>
		public override string ToString ()
		{
			string returnString = string.Empty;
			returnString = returnString + "{Day : " + Day.ToString() + "} ";
			returnString = returnString + "{Icon : " + Icon.ToString() + "} ";
			returnString = returnString + "{Type : " + Type.ToString() + "} ";
			returnString = returnString + "{SubType : " + SubType.ToString() + "} ";
			returnString = returnString + "{QTY : " + QTY.ToString() + "} ";
			returnString = returnString + "{Extra : " + Extra.ToString() + "} ";
			return returnString;
		}

		/// <summary>
		/// Six columns exposed through the indexer.
		/// </summary>
		public int Length
		{
			get
			{
				return 6;
			}
		}

		/// <summary>
		/// Read-only indexer that forwards to GetStringDataByIndex, so row[4] gives QTY as text.
		/// </summary>
		public string this[int i]
		{
			get
			{
				return GetStringDataByIndex(i);
			}
		}

		public string GetStringDataByIndex(int index)
		{
			string returnValue = string.Empty;
			switch (index) 
			{
			case 0:
				returnValue = Day.ToString();
				break;
			case 1:
				returnValue = Icon.ToString();
				break;
			case 2:
				returnValue = Type.ToString();
				break;
			case 3:
				returnValue = SubType.ToString();
				break;
			case 4:
				returnValue = QTY.ToString();
				break;
			case 5:
				returnValue = Extra.ToString();
				break;
			default:
				break;
			}
			return returnValue;
		}

		/// <summary>
		/// Looks up by field name; "Day" returns the number formatted in the current culture, and
		/// unknown names return an empty string.
		/// </summary>
		public string GetStringData(string colID)
		{
			string returnValue = string.Empty;
			switch (colID) 
			{
			case "Day":
				returnValue = Day.ToString();
				break;
			case "Icon":
				returnValue = Icon.ToString();
				break;
			case "Type":
				returnValue = Type.ToString();
				break;
			case "SubType":
				returnValue = SubType.ToString();
				break;
			case "QTY":
				returnValue = QTY.ToString();
				break;
			case "Extra":
				returnValue = Extra.ToString();
				break;
			default:
				break;
			}
			return returnValue;
		}

	}

	public class DailyBonusStats : Google2uComponentBase, IGoogle2uDB
	{
		/// <summary>
		/// Twenty-four labels, one for each rowIds member, in the same order.
		/// </summary>
		public string[] rowNames = { "DB_01_01", "DB_01_02", "DB_01_03", "DB_01_04", "DB_01_05", "DB_01_06", "DB_01_07", "DB_01_07_EX", "DB_02_01", "DB_02_02", "DB_02_03", "DB_02_04", "DB_02_05", "DB_02_06", "DB_02_07", "DB_02_07_EX", "DBL_01", "DBL_02", "DBL_03", "DBL_04", "DBL_05", "DBL_06", "DBL_07", "DBL_07_EX" };

		public enum rowIds
		{
			DB_01_01,
			DB_01_02,
			DB_01_03,
			DB_01_04,
			DB_01_05,
			DB_01_06,
			DB_01_07,
			DB_01_07_EX,
			DB_02_01,
			DB_02_02,
			DB_02_03,
			DB_02_04,
			DB_02_05,
			DB_02_06,
			DB_02_07,
			DB_02_07_EX,
			DBL_01,
			DBL_02,
			DBL_03,
			DBL_04,
			DBL_05,
			DBL_06,
			DBL_07,
			DBL_07_EX,
			}

			public List<DailyBonusStatsRow> Rows = new List<DailyBonusStatsRow>();

			public override void AddRowGeneric(List<string> input)
			{
				// Reads seven cells, input[0] to input[6]; any extra cells are ignored.
				Rows.Add(new DailyBonusStatsRow(input[0],input[1],input[2],input[3],input[4],input[5],input[6]));
			}

			public override void Clear()
			{
				Rows.Clear();
			}

			public IGoogle2uRow GetGenRow(string in_RowString)
			{
				IGoogle2uRow resuRow = null;
				try
				{
					// rowIds.Parse resolves to Enum.Parse, which also accepts a numeric string.
					// "5" maps to Rows[5], while "30" fails on the list index and is caught and
					// logged with the name message.
					resuRow = this.Rows[(int)rowIds.Parse(typeof(rowIds), in_RowString)];
				}
				catch (System.ArgumentException)
				{
					Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
				}
				return resuRow;
			}

			public IGoogle2uRow GetGenRow(rowIds in_RowID)
			{
				IGoogle2uRow resuRow = null;
				try
				{
					// An enum value beyond the loaded rows, such as DBL_07_EX (23) when only 16
					// rows were added, logs the exception message and returns null.
					resuRow = this.Rows[(int)in_RowID];
				}
				catch (System.ArgumentOutOfRangeException notFound)
				{
					Debug.LogError(in_RowID + " not found: " + notFound.Message);
				}
				return resuRow;
			}

			public DailyBonusStatsRow GetRow(rowIds in_RowID)
			{
				DailyBonusStatsRow resuRow = null;
				try
				{
					resuRow = this.Rows[(int)in_RowID];
				}
				catch (System.ArgumentOutOfRangeException notFound)
				{
					Debug.LogError(in_RowID + " not found: " + notFound.Message);
				}
				return resuRow;
			}

			/// <summary>
			/// Typed counterpart of GetGenRow(string), returning a DailyBonusStatsRow directly
			/// without a cast.
			/// </summary>
			public DailyBonusStatsRow GetRow(string in_RowString)
			{
				DailyBonusStatsRow resuRow = null;
				try
				{
					resuRow = this.Rows[(int)rowIds.Parse(typeof(rowIds), in_RowString)];
				}
				catch (System.ArgumentException)
				{
					Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
				}
				return resuRow;
			}

	}

}
