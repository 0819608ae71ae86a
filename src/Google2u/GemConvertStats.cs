/*
 * Parses rows of CurrencyType, CurrencyVal and Rate from cell strings, with CurrencyVal as an
 * invariant-culture integer and Rate as an invariant-culture float. The rows are collected in
 * GemConvertStats.Rows. Eleven rowIds members, eight coinNNN followed by three couponNNN, locate
 * rows by their position in Rows. Each row can be read back column by column as strings. Failed
 * lookups are logged and return null, and failed parses are logged and leave a zero field.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

namespace Google2u
{
	[System.Serializable]
	public class GemConvertStatsRow : IGoogle2uRow
	{
		public string CurrencyType;
		public int CurrencyVal;
		public float Rate;
		
		public GemConvertStatsRow(
			string _CONVERT_ID,
			string _CurrencyType,
			string _CurrencyVal,
			string _Rate)
		{
			// Only the text column is trimmed; the numeric cells rely on NumberStyles.Any to skip
			// surrounding whitespace.
			CurrencyType = _CurrencyType.Trim();
			int int_CurrencyVal;
			if(int.TryParse(_CurrencyVal, NumberStyles.Any, CultureInfo.InvariantCulture, out int_CurrencyVal))
			{
				CurrencyVal = int_CurrencyVal;
			}
			else 
			{
				Debug.LogError("Failed To Convert CurrencyVal string: " + _CurrencyVal + " to int");
			}
			float float_Rate;
			// Rate is a float, so "0.125" is stored exactly while "0.1" is kept as the nearest
			// float; a failed parse leaves Rate at 0.
			if(float.TryParse(_Rate, NumberStyles.Any, CultureInfo.InvariantCulture, out float_Rate))
			{
				Rate = float_Rate;
			}
			else 
			{
				Debug.LogError("Failed To Convert Rate string: " + _Rate + " to float");
			}
		}
		public override string ToString ()
		{
			string returnString = string.Empty;
			returnString = returnString + "{CurrencyType : " + CurrencyType.ToString() + "} ";
			returnString = returnString + "{CurrencyVal : " + CurrencyVal.ToString() + "} ";
			returnString = returnString + "{Rate : " + Rate.ToString() + "} ";
			return returnString;
		}

		/// <summary>
		/// Three columns, matching index cases 0 to 2.
		/// </summary>
		public int Length
		{
			get
			{
				return 3;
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
		/// Index 2 returns Rate formatted in the current culture; index 3 or any negative index
		/// returns an empty string.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string returnValue = string.Empty;
			switch (index) 
			{
			case 0:
				returnValue = CurrencyType.ToString();
				break;
			case 1:
				returnValue = CurrencyVal.ToString();
				break;
			case 2:
				returnValue = Rate.ToString();
				break;
			default:
				break;
			}
			return returnValue;
		}

		/// <summary>
		/// Case-sensitive match over the three column names; any other name returns an empty
		/// string.
		/// </summary>
		public string GetStringData(string colID)
		{
			string returnValue = string.Empty;
			switch (colID) 
			{
			case "CurrencyType":
				returnValue = CurrencyType.ToString();
				break;
			case "CurrencyVal":
				returnValue = CurrencyVal.ToString();
				break;
			case "Rate":
				returnValue = Rate.ToString();
				break;
			default:
				break;
			}
			return returnValue;
		}

	}

	public class GemConvertStats : Google2uComponentBase, IGoogle2uDB
	{
		/// <summary>
		/// Eleven labels mirroring the rowIds order.
		/// </summary>
		public string[] rowNames = { "coin001", "coin002", "coin003", "coin004", "coin005", "coin006", "coin007", "coin008", "coupon001", "coupon002", "coupon003" };

		public enum rowIds
		{
			coin001,
			coin002,
			coin003,
			coin004,
			coin005,
			coin006,
			coin007,
			coin008,
			coupon001,
			coupon002,
			coupon003,
			}

			public List<GemConvertStatsRow> Rows = new List<GemConvertStatsRow>();

			public override void AddRowGeneric(List<string> input)
			{
				// Uses the first four cells and passes them to the row constructor by position.
				Rows.Add(new GemConvertStatsRow(input[0],input[1],input[2],input[3]));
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
					// "coupon001" parses to 8 and returns Rows[8]; unknown names, null, or too few
					// rows are logged and return null.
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
					// Casting the enum to int gives its declaration position, so coin001 is index
					// 0.
					resuRow = this.Rows[(int)in_RowID];
				}
				catch (System.ArgumentOutOfRangeException notFound)
				{
					Debug.LogError(in_RowID + " not found: " + notFound.Message);
				}
				return resuRow;
			}

			public GemConvertStatsRow GetRow(rowIds in_RowID)
			{
				GemConvertStatsRow resuRow = null;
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
			/// Same as GetGenRow(string), but typed as GemConvertStatsRow.
			/// </summary>
			public GemConvertStatsRow GetRow(string in_RowString)
			{
				GemConvertStatsRow resuRow = null;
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
