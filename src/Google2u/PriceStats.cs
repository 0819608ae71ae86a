/*
 * Turns rows of raw spreadsheet strings into typed price records and looks them up by row key.
 * AddRowGeneric builds one PriceStatsRow per input list, parsing each cell, and appends it to
 * Rows. The GetRow and GetGenRow overloads then index Rows by the numeric value of a rowIds
 * member, so the i-th row added is the row for the i-th enum member. Rows must therefore be filled
 * in the same order as rowIds. After Clear, every lookup logs an error and returns null until rows
 * are added again.
 */
using UnityEngine;
using System.Collections.Generic;//allow use of List<> and Dictionary<>
using Google2u;
using System;//allow int.*
using System.Globalization;//allow int.*

namespace Google2u
{
	#region Row Class Declaration
	/// <summary>
	/// One parsed row of seven columns. The row key passed as the first constructor argument is not
	/// stored, so a row does not carry its own key.
	/// </summary>
	[Serializable]
	public class PriceStatsRow : IGoogle2uRow
	{
		//table header variables
		public int       Gem;
		public string    CostType;
		public int       CostVal;
		public string    UnlockType;
		public int       UnlockVal;
		public bool      Available;
		public int       SortingOrder;

		// constructor
		public PriceStatsRow(string _ITEM_ID , string _Gem , string _CostType , string _CostVal , string _UnlockType , string _UnlockVal , string _Available , string _SortingOrder)
		{

			//parse from raw string data and set current instance data
			int tempint;
			// NumberStyles.Any with the invariant culture accepts forms such as "1,000" (1000),
			// "(5)" (-5) or "3.0" (3), but "3.5" fails for an int.
			if (int.TryParse(_Gem, NumberStyles.Any, CultureInfo.InvariantCulture, out tempint))
			{
				Gem = tempint;
			}else{
				// On failure the field keeps its default of 0 and construction continues, so a bad
				// cell only shows up in the log.
				Debug.LogError( "Failed To Convert Gem string: "+_Gem+" to int" );
			}
			// String cells are trimmed of surrounding whitespace; a null cell would throw here
			// rather than be logged.
			CostType = _CostType.Trim();
			tempint = 0;
			if (int.TryParse(_CostVal, NumberStyles.Any, CultureInfo.InvariantCulture, out tempint))
			{
				CostVal = tempint;
			}else{
				Debug.LogError( "Failed To Convert CostVal string: "+_CostVal+" to int" );
			}
			UnlockType = _UnlockType.Trim();
			tempint = 0;
			if (int.TryParse(_UnlockVal, NumberStyles.Any, CultureInfo.InvariantCulture, out tempint))
			{
				UnlockVal = tempint;
			}else{
				Debug.LogError( "Failed To Convert UnlockVal string: "+_UnlockVal+" to int" );
			}
			bool tempbool;
			// bool.TryParse takes "true" or "false" in any letter case; a cell such as "1" or
			// "yes" fails and leaves Available false.
			if (bool.TryParse(_Available, out tempbool))
			{
				Available = tempbool;
			}else{
				Debug.LogError( "Failed To Convert Available string: "+_Available+" to bool" );
			}
			tempint = 0;
			if (int.TryParse(_SortingOrder, NumberStyles.Any, CultureInfo.InvariantCulture, out tempint))
			{
				SortingOrder = tempint;
			}else{
				Debug.LogError( "Failed To Convert SortingOrder string: "+_SortingOrder+" to int" );
			}
		}

		public int Length
		{
			get
			{
				// Column count, matching cases 0 to 6 of GetStringDataByIndex; the row key is not
				// counted.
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

		//by column order
		public string GetStringDataByIndex(int index)
		{
			string _outStr = string.Empty;
		// The index follows the field order; any index outside 0 to 6 yields an empty string
		// rather than an exception.
		switch(index)
			{
				case 0:
				_outStr = (Gem).ToString();
					break;
				case 1:
				_outStr = (CostType).ToString();
					break;
				case 2:
				_outStr = (CostVal).ToString();
					break;
				case 3:
				_outStr = (UnlockType).ToString();
					break;
				case 4:
				_outStr = (UnlockVal).ToString();
					break;
				case 5:
				_outStr = (Available).ToString();
					break;
				case 6:
				_outStr = (SortingOrder).ToString();
					break;
				default:
					break;
			}

			return _outStr;
		}

		//by column ID
		public string GetStringData(string colID)
		{
			string _outStr = string.Empty;
			// Column names must match exactly, including case; an unknown name returns an empty
			// string.
			switch(colID)
			{
				case "Gem":
	                _outStr = (Gem).ToString();
                    break;
				case "CostType":
	                _outStr = (CostType).ToString();
                    break;
				case "CostVal":
	                _outStr = (CostVal).ToString();
                    break;
				case "UnlockType":
	                _outStr = (UnlockType).ToString();
                    break;
				case "UnlockVal":
	                _outStr = (UnlockVal).ToString();
                    break;
				case "Available":
	                _outStr = (Available).ToString();
                    break;
				case "SortingOrder":
	                _outStr = (SortingOrder).ToString();
                    break;
				default:
					break;
			}

			return _outStr;
		}

		public override string ToString()
		{
			string _outStr = string.Empty;
            _outStr += "{Gem : " + (Gem).ToString() + "} ";
           	_outStr += "{CostType : " + (CostType).ToString() + "} ";
           	_outStr += "{CostVal : " + (CostVal).ToString() + "} ";
           	_outStr += "{UnlockType : " + (UnlockType).ToString() + "} ";
           	_outStr += "{UnlockVal : " + (UnlockVal).ToString() + "} ";
           	_outStr += "{Available : " + (Available).ToString() + "} ";
           	_outStr += "{SortingOrder : " + (SortingOrder).ToString() + "} ";
            return _outStr;
		}
	}
	#endregion

	//SheetName = PriceStats
	//Row Type = ITEM_ID
	//Column Type = Gem - int,CostType - string,CostVal - int,UnlockType - string,UnlockVal - int,Available - bool,SortingOrder - int
	public class PriceStats : Google2uComponentBase , IGoogle2uDB 
	{
		//rows
		public string [] rowNames = new string[] {"hs01","hs02","hs03","hs04","hs05","hs06","hs07","hs08","sk01","sk02","sk03","sk04","sk05","sk06","sk07","sk08"};

		/// <summary>
		/// Parsed rows in the order AddRowGeneric received them; the lookups treat a position in
		/// this list as a rowIds value.
		/// </summary>
		public List<PriceStatsRow> Rows = new List<PriceStatsRow>();

		public PriceStats()
		{}

		public override void AddRowGeneric(List<string> input)
		{
			// input[0] is the row key, which the row constructor discards. input needs at least
			// eight entries or the list indexer throws.
			Rows.Add(new PriceStatsRow( input[ 0 ], input[ 1 ], input[ 2 ], input[ 3 ], input[ 4 ], input[ 5 ], input[ 6 ], input[ 7 ]));
		}

		public override void Clear()
		{
			Rows.Clear();
		}

		//get string typed row
		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			IGoogle2uRow _outSch = null;
			try
			{
				// Enum.Parse matches names case-sensitively and also accepts digits, so "8"
				// reaches Rows[8] just like "sk01". ArgumentOutOfRangeException and
				// ArgumentNullException both derive from ArgumentException, so an index past the
				// end of Rows or a null key is also caught here and logged with the not-a-member
				// message.
				_outSch = Rows[(int)System.Enum.Parse( typeof(rowIds), in_RowString )];
			}catch( System.ArgumentException _e){
				UnityEngine.Debug.LogError( in_RowString + " is not a member of the rowIds enumeration.");
			}
			return _outSch;
		}

		//gets generic class typed row with enum
		public IGoogle2uRow GetGenRow( rowIds in_RowID )
		{
			IGoogle2uRow _outSch = null;
			try
			{
				// The enum value is the list position; for example, rowIds.sk01 is 8 and returns
				// the ninth row added. If fewer rows are loaded, the error is logged and null is
				// returned.
				_outSch = Rows[( int )in_RowID];
			}catch( System.ArgumentOutOfRangeException _e){
				UnityEngine.Debug.LogError( "" + in_RowID + " not found: " + _e.Message);
			}
			return _outSch;
		}

		//gets specific constructed typed row with enum
		public PriceStatsRow GetRow( rowIds in_RowID )//  constructed typed
		{
			PriceStatsRow _outSch = null;
			try
			{
				_outSch = Rows[( int )in_RowID];
			}catch( System.ArgumentOutOfRangeException _e){
				UnityEngine.Debug.LogError( "" + in_RowID + " not found: " + _e.Message);
			}
			return _outSch;
		}

		//gets specific constructed typed row with a string
		public PriceStatsRow GetRow( string in_RowString )// directlly constructed typed
		{
			PriceStatsRow _outSch = null;
			try
			{
				_outSch = Rows[(int)System.Enum.Parse( typeof(rowIds), in_RowString )];
			}catch( System.ArgumentException _e){
				UnityEngine.Debug.LogError( in_RowString + " is not a member of the rowIds enumeration.");
			}
			return _outSch;
		}

		/// <summary>
		/// Declaration order fixes each member's value and so its row position, with 16 members in
		/// the same order as rowNames. Reordering members changes which row each key returns.
		/// </summary>
		public enum rowIds
        {
			hs01,
			hs02,
			hs03,
			hs04,
			hs05,
			hs06,
			hs07,
			hs08,
			sk01,
			sk02,
			sk03,
			sk04,
			sk05,
			sk06,
			sk07,
			sk08
		};

	}
}
