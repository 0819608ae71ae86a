/*
 * Turns rows of cell strings into typed CollectionStatsRow objects and keeps them in
 * CollectionStats.Rows. Text columns are trimmed, and REWARD_VAL is parsed as an invariant-culture
 * integer. Lookups turn a rowIds value, or its name, into a position in Rows, so rows must be
 * appended after Clear in the same order as the enum members. Failed parses and failed lookups go
 * to Debug.LogError instead of being thrown, which leaves a zero field or a null result.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

namespace Google2u
{
	/// <summary>
	/// Serializable so these public fields can be serialized with each element of the owning
	/// component's Rows list.
	/// </summary>
	[System.Serializable]
	public class CollectionStatsRow : IGoogle2uRow
	{
		public string ID;
		public string NAME;
		public string TARGETS;
		public int REWARD_VAL;
		public string REWARD_TYPE;
		
		public CollectionStatsRow(
			string _COLLECT_ID,
			string _ID,
			string _NAME,
			string _TARGETS,
			string _REWARD_VAL,
			string _REWARD_TYPE)
		{
			// Trim throws on a null argument, so every text cell must be at least an empty string.
			ID = _ID.Trim();
			NAME = _NAME.Trim();
			TARGETS = _TARGETS.Trim();
			int int_REWARD_VAL;
			// NumberStyles.Any with the invariant culture accepts surrounding spaces and group
			// separators, so " 1,000 " yields 1000. On failure the field keeps its default of 0
			// and only an error is logged.
			if(int.TryParse(_REWARD_VAL, NumberStyles.Any, CultureInfo.InvariantCulture, out int_REWARD_VAL))
			{
				REWARD_VAL = int_REWARD_VAL;
			}
			else 
			{
				Debug.LogError("Failed To Convert REWARD_VAL string: " + _REWARD_VAL + " to int");
			}
			REWARD_TYPE = _REWARD_TYPE.Trim();
		}
		/// <summary>
		/// Numbers are printed with ToString() in the current culture, not the invariant culture
		/// used when parsing.
		/// </summary>
		public override string ToString ()
		{
			string returnString = string.Empty;
			returnString = returnString + "{ID : " + ID.ToString() + "} ";
			returnString = returnString + "{NAME : " + NAME.ToString() + "} ";
			returnString = returnString + "{TARGETS : " + TARGETS.ToString() + "} ";
			returnString = returnString + "{REWARD_VAL : " + REWARD_VAL.ToString() + "} ";
			returnString = returnString + "{REWARD_TYPE : " + REWARD_TYPE.ToString() + "} ";
			return returnString;
		}

		/// <summary>
		/// Column count for use with the indexer; it must match cases 0 to 4 in
		/// GetStringDataByIndex.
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

		/// <summary>
		/// An index outside 0 to 4, including a negative one, falls to the default case and returns
		/// an empty string instead of throwing.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string returnValue = string.Empty;
			switch (index) 
			{
			case 0:
				returnValue = ID.ToString();
				break;
			case 1:
				returnValue = NAME.ToString();
				break;
			case 2:
				returnValue = TARGETS.ToString();
				break;
			case 3:
				returnValue = REWARD_VAL.ToString();
				break;
			case 4:
				returnValue = REWARD_TYPE.ToString();
				break;
			default:
				break;
			}
			return returnValue;
		}

		/// <summary>
		/// Column names are matched exactly and case-sensitively; an unknown name returns an empty
		/// string.
		/// </summary>
		public string GetStringData(string colID)
		{
			string returnValue = string.Empty;
			switch (colID) 
			{
			case "ID":
				returnValue = ID.ToString();
				break;
			case "NAME":
				returnValue = NAME.ToString();
				break;
			case "TARGETS":
				returnValue = TARGETS.ToString();
				break;
			case "REWARD_VAL":
				returnValue = REWARD_VAL.ToString();
				break;
			case "REWARD_TYPE":
				returnValue = REWARD_TYPE.ToString();
				break;
			default:
				break;
			}
			return returnValue;
		}

	}

	public class CollectionStats : Google2uComponentBase, IGoogle2uDB
	{
		/// <summary>
		/// Same names in the same order as rowIds, so rowNames[i] labels Rows[i].
		/// </summary>
		public string[] rowNames = { "COL_01", "COL_02", "COL_03", "COL_04" };

		public enum rowIds
		{
			COL_01,
			COL_02,
			COL_03,
			COL_04,
			}

			public List<CollectionStatsRow> Rows = new List<CollectionStatsRow>();

			/// <summary>
			/// Expects at least six cells in column order; a shorter list makes the indexer throw
			/// ArgumentOutOfRangeException.
			/// </summary>
			public override void AddRowGeneric(List<string> input)
			{
				Rows.Add(new CollectionStatsRow(input[0],input[1],input[2],input[3],input[4],input[5]));
			}

			public override void Clear()
			{
				Rows.Clear();
			}

			/// <summary>
			/// ArgumentOutOfRangeException from Rows derives from ArgumentException, so a valid
			/// name whose row was never added is also caught. It is logged with the same message
			/// and null is returned.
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

			/// <summary>
			/// The enum's integer value is used directly as a list index, so COL_03 reads Rows[2];
			/// an index past the rows added is logged and null is returned.
			/// </summary>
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

			public CollectionStatsRow GetRow(rowIds in_RowID)
			{
				CollectionStatsRow resuRow = null;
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

			public CollectionStatsRow GetRow(string in_RowString)
			{
				CollectionStatsRow resuRow = null;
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
