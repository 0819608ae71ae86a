/*
 * Builds ConsumablesStatsRow objects from cell strings, parsing Value as a float and Cost as an
 * int with the invariant culture and trimming the text columns. ConsumablesStats keeps the rows in
 * its Rows list. Rows are reached by rowIds position or by name, which relies on them being
 * appended in enum order, RESURRECT first. Generic IGoogle2uRow consumers can read column values
 * back as strings, by index or by exact column name.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

namespace Google2u
{
	[System.Serializable]
	public class ConsumablesStatsRow : IGoogle2uRow
	{
		public string Name;
		public string Type;
		public float Value;
		public int Cost;
		public string CostType;
		public string Description;
		public string Icon;
		
		public ConsumablesStatsRow(
			string _CONS_ID,
			string _Name,
			string _Type,
			string _Value,
			string _Cost,
			string _CostType,
			string _Description,
			string _Icon)
		{
			// Each text cell is trimmed; a null cell makes Trim throw, so the row is never built.
			Name = _Name.Trim();
			Type = _Type.Trim();
			float float_Value;
			// A value such as "0.5" parses to 0.5 whatever the device locale is; unparseable text
			// leaves Value at 0 and logs an error.
			if(float.TryParse(_Value, NumberStyles.Any, CultureInfo.InvariantCulture, out float_Value))
			{
				Value = float_Value;
			}
			else 
			{
				Debug.LogError("Failed To Convert Value string: " + _Value + " to float");
			}
			int int_Cost;
			// Cost follows the same rule: " 250 " parses to 250 because NumberStyles.Any allows
			// surrounding whitespace, while plain text fails and leaves Cost at 0.
			if(int.TryParse(_Cost, NumberStyles.Any, CultureInfo.InvariantCulture, out int_Cost))
			{
				Cost = int_Cost;
			}
			else 
			{
				Debug.LogError("Failed To Convert Cost string: " + _Cost + " to int");
			}
			CostType = _CostType.Trim();
			Description = _Description.Trim();
			Icon = _Icon.Trim();
		}
		public override string ToString ()
		{
			string returnString = string.Empty;
			returnString = returnString + "{Name : " + Name.ToString() + "} ";
			returnString = returnString + "{Type : " + Type.ToString() + "} ";
			// float.ToString() formats with the current culture, so 0.5 may print as 0,5 where the
			// comma is the decimal separator.
			returnString = returnString + "{Value : " + Value.ToString() + "} ";
			returnString = returnString + "{Cost : " + Cost.ToString() + "} ";
			returnString = returnString + "{CostType : " + CostType.ToString() + "} ";
			returnString = returnString + "{Description : " + Description.ToString() + "} ";
			returnString = returnString + "{Icon : " + Icon.ToString() + "} ";
			return returnString;
		}

		/// <summary>
		/// Seven columns, matching index cases 0 through 6 below.
		/// </summary>
		public int Length
		{
			get
			{
				return 7;
			}
		}

		public string this[int i]
		{
			get
			{
				return GetStringDataByIndex(i);
			}
		}

		/// <summary>
		/// Index order follows field declaration order; indexes outside 0 to 6 give an empty
		/// string.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string returnValue = string.Empty;
			switch (index) 
			{
			case 0:
				returnValue = Name.ToString();
				break;
			case 1:
				returnValue = Type.ToString();
				break;
			case 2:
				returnValue = Value.ToString();
				break;
			case 3:
				returnValue = Cost.ToString();
				break;
			case 4:
				returnValue = CostType.ToString();
				break;
			case 5:
				returnValue = Description.ToString();
				break;
			case 6:
				returnValue = Icon.ToString();
				break;
			default:
				break;
			}
			return returnValue;
		}

		/// <summary>
		/// Keys are the field names, matched case-sensitively: "Cost" returns the number, while
		/// "cost" returns an empty string.
		/// </summary>
		public string GetStringData(string colID)
		{
			string returnValue = string.Empty;
			switch (colID) 
			{
			case "Name":
				returnValue = Name.ToString();
				break;
			case "Type":
				returnValue = Type.ToString();
				break;
			case "Value":
				returnValue = Value.ToString();
				break;
			case "Cost":
				returnValue = Cost.ToString();
				break;
			case "CostType":
				returnValue = CostType.ToString();
				break;
			case "Description":
				returnValue = Description.ToString();
				break;
			case "Icon":
				returnValue = Icon.ToString();
				break;
			default:
				break;
			}
			return returnValue;
		}

	}

	public class ConsumablesStats : Google2uComponentBase, IGoogle2uDB
	{
		/// <summary>
		/// Five labels kept in the same order as rowIds.
		/// </summary>
		public string[] rowNames = { "RESURRECT", "ADDLIFE", "PUPSEX", "DASHSTART", "EXTRAEXP" };

		public enum rowIds
		{
			RESURRECT,
			ADDLIFE,
			PUPSEX,
			DASHSTART,
			EXTRAEXP,
			}

			public List<ConsumablesStatsRow> Rows = new List<ConsumablesStatsRow>();

			public override void AddRowGeneric(List<string> input)
			{
				// Needs at least eight cells, passed by position in constructor parameter order.
				Rows.Add(new ConsumablesStatsRow(input[0],input[1],input[2],input[3],input[4],input[5],input[6],input[7]));
			}

			/// <summary>
			/// Empties Rows. A reload must call this first, or the new rows are appended after the
			/// old ones and enum positions no longer point at them.
			/// </summary>
			public override void Clear()
			{
				Rows.Clear();
			}

			/// <summary>
			/// A name like "PUPSEX" parses to enum value 2 and returns Rows[2]. An unknown name, a
			/// null, or a missing row all raise ArgumentException subtypes, which are logged and
			/// return null.
			/// </summary>
			public IGoogle2uRow GetGenRow(string in_RowString)
			{
				IGoogle2uRow resuRow = null;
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

			public IGoogle2uRow GetGenRow(rowIds in_RowID)
			{
				IGoogle2uRow resuRow = null;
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
			/// Typed variant of GetGenRow(rowIds), with the same out-of-range handling.
			/// </summary>
			public ConsumablesStatsRow GetRow(rowIds in_RowID)
			{
				ConsumablesStatsRow resuRow = null;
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

			public ConsumablesStatsRow GetRow(string in_RowString)
			{
				ConsumablesStatsRow resuRow = null;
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
