using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
namespace Google2u {
	/// <summary>
	/// The data corresponding to a row of the spreadsheet. It's exposed
	/// to the user through exposed data members and the indexing
	/// operator.
	/// Some of the spreadsheet's data are represented through a type-specific
	/// class. For example, if a spreadsheet cell is formatted as a text
	/// value, it will translate to a string in the corresponding row
	/// class.  If it's formatted for integers, it will be converted to a
	/// signed integer, boolean type is converted to a boolean, and so
	/// forth.  Any string type which is not a number or a boolean becomes
	/// a string data member. Columns without a name are ignored, and the
	/// data is not exposed through the row class and the indexing
	/// operator.
	/// Alternatively, you can use the differently-typed index operator to
	/// access the string version of the data.
	/// If the class has a field called Comments, position zero is always
	/// occupied by a string that the converter ignores.  This is a special
	/// field designed to add easy reading comments to your spreadsheet.
	/// </summary>
	[System.Serializable]
	public class InGamePupsStatsRow : IGoogle2uRow	{
		public System.Int32 ID;
		public System.String Type;
		public System.String Name;
		public System.Int32 Score;
		public System.Int32 KataEn;
		public System.Int32 Coin;
		public System.Single Value;
		public System.String Icon;
		private static Dictionary<System.String, System.Int32> _columnIndexByName = null;

		/// <summary>
		/// The first argument is the row id and is not kept. The text arguments must be non-null,
		/// because Trim is called on them.
		/// </summary>
		public InGamePupsStatsRow(string _INGAMEPUPS_ID, string _ID, string _Type, string _Name, string _Score, string _KataEn, string _Coin, string _Value, string _Icon)		{
			System.Int32 ID_temp;
			
			// A failed parse logs an error and leaves the field at 0, and the row is still
			// created. An ID cell of "1.0" parses to 1, while "1.5" fails and leaves ID at 0.
			if (Int32.TryParse(_ID, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out ID_temp))
			{
				ID = ID_temp;
			}
			else
			{
				Debug.LogError("Failed To Convert ID string: " + _ID + " to int");
			}
			Type = _Type.Trim();
			Name = _Name.Trim();
			System.Int32 Score_temp;
			
			if (Int32.TryParse(_Score, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out Score_temp))
			{
				Score = Score_temp;
			}
			else
			{
				Debug.LogError("Failed To Convert Score string: " + _Score + " to int");
			}
			System.Int32 KataEn_temp;
			
			if (Int32.TryParse(_KataEn, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out KataEn_temp))
			{
				KataEn = KataEn_temp;
			}
			else
			{
				Debug.LogError("Failed To Convert KataEn string: " + _KataEn + " to int");
			}
			System.Int32 Coin_temp;
			
			if (Int32.TryParse(_Coin, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out Coin_temp))
			{
				Coin = Coin_temp;
			}
			else
			{
				Debug.LogError("Failed To Convert Coin string: " + _Coin + " to int");
			}
			System.Single Value_temp;
			
			// Value is read with the invariant culture, so the spreadsheet must use '.' as the
			// decimal mark. Exponent forms such as "1e2" are also accepted under NumberStyles.Any.
			if (Single.TryParse(_Value, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out Value_temp))
			{
				Value = Value_temp;
			}
			else
			{
				Debug.LogError("Failed To Convert Value string: " + _Value + " to float");
			}
			Icon = _Icon.Trim();
		}

		public System.Int32
		Length
		{
			// There are eight stored columns, at indexes 0 to 7. The discarded row id column is
			// not included.
			get { return 8; }
		}

		public System.String this[System.Int32 i]
		{
			get
			{
				return GetStringDataByIndex(i);
			}
		}

		/// <summary>
		/// An out-of-range index returns an empty string. Value is formatted with the current
		/// culture, so it may print with a comma as the decimal mark.
		/// </summary>
		public System.String GetStringDataByIndex(System.Int32 index)
		{
			System.String dataProperty = string.Empty;
			switch(index)
			{
				case 0:
					dataProperty = ID.ToString(); break;
				case 1:
					dataProperty = Type.ToString(); break;
				case 2:
					dataProperty = Name.ToString(); break;
				case 3:
					dataProperty = Score.ToString(); break;
				case 4:
					dataProperty = KataEn.ToString(); break;
				case 5:
					dataProperty = Coin.ToString(); break;
				case 6:
					dataProperty = Value.ToString(); break;
				case 7:
					dataProperty = Icon.ToString(); break;
				default:
					break;
			}
			return dataProperty;
		}

		/// <summary>
		/// Column names match exactly and are case-sensitive. An unknown name returns an empty
		/// string.
		/// </summary>
		public System.String GetStringData(System.String colID)
		{
			System.String dataProperty = string.Empty;
			switch(colID)
			{
				case "ID":
					dataProperty = ID.ToString(); break;
				case "Type":
					dataProperty = Type.ToString(); break;
				case "Name":
					dataProperty = Name.ToString(); break;
				case "Score":
					dataProperty = Score.ToString(); break;
				case "KataEn":
					dataProperty = KataEn.ToString(); break;
				case "Coin":
					dataProperty = Coin.ToString(); break;
				case "Value":
					dataProperty = Value.ToString(); break;
				case "Icon":
					dataProperty = Icon.ToString(); break;
				default:
					break;
			}
			return dataProperty;
		}


		public override string ToString()
		{
			System.String debugString = string.Empty;
			debugString += "{ID : " + ID.ToString() + "} ";
			debugString += "{Type : " + Type.ToString() + "} ";
			debugString += "{Name : " + Name.ToString() + "} ";
			debugString += "{Score : " + Score.ToString() + "} ";
			debugString += "{KataEn : " + KataEn.ToString() + "} ";
			debugString += "{Coin : " + Coin.ToString() + "} ";
			debugString += "{Value : " + Value.ToString() + "} ";
			debugString += "{Icon : " + Icon.ToString() + "} ";
			return debugString;
		}
	}

	/// <summary>
	/// The accessor of the spreadsheet. It simulates an array of class
	/// InGamePupsStatsRow. You can index it using the IDs of the rows, and
	/// you can iterate it using foreach.
	/// </summary>
	public class InGamePupsStats : Google2uComponentBase, IGoogle2uDB	{
		/// <summary>
		/// This IDs allow you to access individual rows like if this
		/// class was a dictionary, by indexing this class with any of
		/// these IDs or a string that matches the ID.
		/// </summary>
		public enum rowIds
		{
			/// <summary>
			/// Each enum value is a list position, not the numeric ID column. IGP_1101 = 11 sits
			/// between IGP_301 and IGP_401, so the rows must be added in this exact order rather
			/// than sorted by name.
			/// </summary>
			IGP_101 = 0,
			IGP_102 = 1,
			IGP_103 = 2,
			IGP_104 = 3,
			IGP_201 = 4,
			IGP_202 = 5,
			IGP_203 = 6,
			IGP_204 = 7,
			IGP_205 = 8,
			IGP_206 = 9,
			IGP_301 = 10,
			IGP_1101 = 11,
			IGP_401 = 12,
			IGP_1201 = 13,
			IGP_501 = 14,
			IGP_601 = 15,
			IGP_602 = 16,
			IGP_701 = 17,
			IGP_702 = 18,
			IGP_801 = 19,
			IGP_901 = 20,
			IGP_1001 = 21,
		}
		/// <summary>
		/// This list must stay in the same order as rowIds, since both describe the row positions.
		/// </summary>
		public System.String[] rowNames = new System.String[] { "IGP_101", "IGP_102", "IGP_103", "IGP_104", "IGP_201", "IGP_202", "IGP_203", "IGP_204", "IGP_205", "IGP_206", "IGP_301", "IGP_1101", "IGP_401", "IGP_1201", "IGP_501", "IGP_601", "IGP_602", "IGP_701", "IGP_702", "IGP_801", "IGP_901", "IGP_1001" } ;
		/// <summary>
		/// The container holding all the rows accessed by this accessor.
		/// </summary>
		public List<InGamePupsStatsRow> Rows = new List<InGamePupsStatsRow>();
		public InGamePupsStats() {	}

		public override void AddRowGeneric(System.Collections.Generic.List<string> input) {
			// The input list must hold at least 9 entries. Entry 0 is the row id, which the row
			// does not store, so entry 1 becomes the numeric ID.
			Rows.Add(new InGamePupsStatsRow(input[0], input[1], input[2], input[3], input[4], input[5], input[6], input[7], input[8]));
		}

		public override void Clear()
		{
			Rows.Clear();
		}

		public IGoogle2uRow GetGenRow(string in_RowString) {
			IGoogle2uRow tmpRow = null;
			try {
			    // Enum.Parse is case-sensitive, and a numeric string is taken as a position. "11"
			    // returns the IGP_1101 row, not a row whose ID is 11.
			    tmpRow = Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
			}
			catch (System.ArgumentException)
			{
				// in_RowString is not a member of the rowIds enumeration.
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			// Null is returned for an unknown name, after an error is logged.
			return tmpRow;
		}

		public IGoogle2uRow GetGenRow(rowIds in_RowID)
		{
			IGoogle2uRow tmpRow = null;
			try
			{
				// The enum value is used directly as an index into Rows, so it depends on Rows
				// having been filled in enum order.
				tmpRow = Rows[(int)in_RowID];
			}
			catch (System.ArgumentOutOfRangeException e)
			{
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			return tmpRow;
		}

		/// <summary>
		/// The lookup is by position, not by the ID column. It is correct only while Rows holds the
		/// rows in rowIds order.
		/// </summary>
		public InGamePupsStatsRow GetRow(rowIds in_RowID)		{
			InGamePupsStatsRow tmpRow = null;
		try {
		    tmpRow = Rows[(int)in_RowID];
		}
		catch (System.ArgumentOutOfRangeException e)
		        {
		          Debug.LogError(in_RowID + " not found: " + e.Message);
		}
		return tmpRow;
	}
	/// <summary>
	/// This follows the same rules as GetGenRow(string): case-sensitive names, numeric strings
	/// taken as indexes, and null for an unknown name.
	/// </summary>
	public InGamePupsStatsRow GetRow(string in_RowString) {
		InGamePupsStatsRow tmpRow = null;
		try {
			tmpRow = Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
		}
		catch (System.ArgumentException)
		{
			// in_RowString is not a member of the rowIds enumeration.
			Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
		}
		return tmpRow;
	}
}
}
