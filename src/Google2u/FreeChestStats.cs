/*
 * Loads rows whose cells carry lists. The Rates cell is a comma-separated list of integers and the
 * Items cell a bar-separated list of strings; each is split into a List, and minutes is parsed as
 * an integer. FreeChestStats keeps the rows in Rows, where each rowIds member indexes its row by
 * position, so the load order must follow the enum. When read back as strings, the lists are
 * joined again with the same separators.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

namespace Google2u
{
	[System.Serializable]
	public class FreeChestStatsRow : IGoogle2uRow
	{
		public string Type;
		public List<int> Rates;
		public List<string> Items;
		public int minutes;
		public string placementid;
		
		public FreeChestStatsRow(
			string _CHEST_ID,
			string _Type,
			string _Rates,
			string _Items,
			string _minutes,
			string _placementid)
		{
			// Both lists are created first so they are never null, even when their cell splits
			// into nothing.
			Rates = new List<int>();
			Items = new List<string>();
			Type = _Type.Trim();
			// Empty entries are dropped, so "10,,20" gives two rates, not three.
			string[] RateSplit = _Rates.Split(",".ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries);
			int RateTemp;
			for(int i = 0; i < RateSplit.Length; i ++)
			{
				// Entries keep their surrounding spaces, which NumberStyles.Any tolerates, so "10,
				// 20" gives 10 and 20.
				if(int.TryParse(RateSplit[i].ToString(),NumberStyles.Any, CultureInfo.InvariantCulture, out RateTemp ))
				{
					Rates.Add(RateTemp);
				}
				else 
				{
					// A failed entry is stored as 0 rather than skipped, so "5,x,7" yields [5,0,7]
					// and later entries keep their positions.
					Rates.Add(0); 
					Debug.LogError("Failed To Convert Rates string: " + RateSplit[i] + " to int");
				}
			}
			// Only empty items are removed; an item made of spaces survives the split and becomes
			// an empty string after Trim.
			string[] ItemSplit = _Items.Split("|".ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries);
			for(int i = 0; i < ItemSplit.Length; i ++)
			{
				Items.Add(ItemSplit[i].Trim());
			}
			int int_minutes;
			if(int.TryParse(_minutes, NumberStyles.Any, CultureInfo.InvariantCulture, out int_minutes))
			{
				minutes = int_minutes;
			}
			else 
			{
				Debug.LogError("Failed To Convert minutes string: " + _minutes + " to int");
			}
			placementid = _placementid.Trim();
		}
		public override string ToString ()
		{
			string returnString = string.Empty;
			returnString = returnString + "{Type : " + Type.ToString() + "} ";
			// Joining re-encodes the parsed lists, so a Rates cell of " 5, x ,7" prints as 5,0,7.
			returnString = returnString + "{Rates : " + string.Join(",", Rates) + "} ";
			returnString = returnString + "{Items : " + string.Join("|", Items) + "} ";
			returnString = returnString + "{minutes : " + minutes.ToString() + "} ";
			returnString = returnString + "{placementid : " + placementid.ToString() + "} ";
			return returnString;
		}

		/// <summary>
		/// Five columns exposed, one for each stored field.
		/// </summary>
		public int Length
		{
			get
			{
				return 5;
			}
		}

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
				returnValue = Type.ToString();
				break;
			case 1:
				// Rates come back as a comma-joined string of the parsed numbers, not the original
				// cell text.
				returnValue = string.Join(",", Rates);
				break;
			case 2:
				returnValue = string.Join("|", Items);
				break;
			case 3:
				returnValue = minutes.ToString();
				break;
			case 4:
				returnValue = placementid.ToString();
				break;
			default:
				break;
			}
			return returnValue;
		}

		public string GetStringData(string colID)
		{
			string returnValue = string.Empty;
			switch (colID) 
			{
			case "Type":
				returnValue = Type.ToString();
				break;
			case "Rates":
				returnValue = string.Join(",", Rates);
				break;
			case "Items":
				returnValue = string.Join("|", Items);
				break;
			case "minutes":
				returnValue = minutes.ToString();
				break;
			case "placementid":
				returnValue = placementid.ToString();
				break;
			default:
				break;
			}
			return returnValue;
		}

	}

	public class FreeChestStats : Google2uComponentBase, IGoogle2uDB
	{
		/// <summary>
		/// Labels listed in rowIds order.
		/// </summary>
		public string[] rowNames = { "free_chest", "chest_gem", "chest_coin", "chest_items" };

		public enum rowIds
		{
			free_chest,
			chest_gem,
			chest_coin,
			chest_items,
			}

			public List<FreeChestStatsRow> Rows = new List<FreeChestStatsRow>();

			public override void AddRowGeneric(List<string> input)
			{
				// Takes six cells by position from the input list.
				Rows.Add(new FreeChestStatsRow(input[0],input[1],input[2],input[3],input[4],input[5]));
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
					// Name lookup is case-sensitive, so "Chest_Gem" fails to parse, is logged, and
					// returns null.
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
			/// chest_items is enum value 3 and reads Rows[3]; with fewer than four rows loaded it
			/// logs and returns null.
			/// </summary>
			public FreeChestStatsRow GetRow(rowIds in_RowID)
			{
				FreeChestStatsRow resuRow = null;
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

			public FreeChestStatsRow GetRow(string in_RowString)
			{
				FreeChestStatsRow resuRow = null;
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
