/*
 * Parses spreadsheet rows of skill data into typed records and retrieves them by key.
 * AddRowGeneric hands seven cells to SkillStatsRow: the key, which is discarded, followed by six
 * column cells, two parsed as int and two as float. Rows holds rows in insertion order, and each
 * lookup converts a rowIds member into a list index. The i-th row added must therefore be the one
 * for the i-th member. Parse and lookup failures are logged rather than thrown.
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
	/// One skill row of six columns; a failed numeric parse leaves that field at 0.
	/// </summary>
	[Serializable]
	public class SkillStatsRow : IGoogle2uRow
	{
		//table header variables
		public int       ID;
		public int       LEVEL;
		public string    TYPE;
		/// <summary>
		/// CD and VAL are parsed as floats using the invariant culture, so "0.25" gives 0.25
		/// regardless of device locale.
		/// </summary>
		public float     CD;
		public float     VAL;
		public string    VISUAL;

		// constructor
		public SkillStatsRow(string _SKILL_ID , string _ID , string _LEVEL , string _TYPE , string _CD , string _VAL , string _VISUAL)
		{

			//parse from raw string data and set current instance data
			int tempint;
			// NumberStyles.Any with the invariant culture lets "1,000" parse as 1000; "2.5" fails
			// for an int and leaves the field at 0.
			if (int.TryParse(_ID, NumberStyles.Any, CultureInfo.InvariantCulture, out tempint))
			{
				ID = tempint;
			}else{
				Debug.LogError( "Failed To Convert ID string: "+_ID+" to int" );
			}
			tempint = 0;
			if (int.TryParse(_LEVEL, NumberStyles.Any, CultureInfo.InvariantCulture, out tempint))
			{
				LEVEL = tempint;
			}else{
				Debug.LogError( "Failed To Convert LEVEL string: "+_LEVEL+" to int" );
			}
			// Text cells are trimmed; a null cell would throw here rather than log.
			TYPE = _TYPE.Trim();
			float tempfloat;
			if (float.TryParse(_CD, NumberStyles.Any, CultureInfo.InvariantCulture, out tempfloat))
			{
				CD = tempfloat;
			}else{
				Debug.LogError( "Failed To Convert CD string: "+_CD+" to float" );
			}
			if (float.TryParse(_VAL, NumberStyles.Any, CultureInfo.InvariantCulture, out tempfloat))
			{
				VAL = tempfloat;
			}else{
				Debug.LogError( "Failed To Convert VAL string: "+_VAL+" to float" );
			}
			VISUAL = _VISUAL.Trim();
		}

		public int Length
		{
			get
			{
				// Six columns, matching cases 0 to 5 of GetStringDataByIndex; the key is not
				// counted.
				return 6;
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
		// Any index outside 0 to 5 returns an empty string.
		switch(index)
			{
				case 0:
				_outStr = (ID).ToString();
					break;
				case 1:
				_outStr = (LEVEL).ToString();
					break;
				case 2:
				_outStr = (TYPE).ToString();
					break;
				case 3:
				// Floats are formatted with the current culture, not the invariant culture used
				// when parsing.
				_outStr = (CD).ToString();
					break;
				case 4:
				_outStr = (VAL).ToString();
					break;
				case 5:
				_outStr = (VISUAL).ToString();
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
			// Matching is exact and case-sensitive; an unknown column name returns an empty
			// string.
			switch(colID)
			{
				case "ID":
	                _outStr = (ID).ToString();
                    break;
				case "LEVEL":
	                _outStr = (LEVEL).ToString();
                    break;
				case "TYPE":
	                _outStr = (TYPE).ToString();
                    break;
				case "CD":
	                _outStr = (CD).ToString();
                    break;
				case "VAL":
	                _outStr = (VAL).ToString();
                    break;
				case "VISUAL":
	                _outStr = (VISUAL).ToString();
                    break;
				default:
					break;
			}

			return _outStr;
		}

		public override string ToString()
		{
			string _outStr = string.Empty;
            _outStr += "{ID : " + (ID).ToString() + "} ";
           	_outStr += "{LEVEL : " + (LEVEL).ToString() + "} ";
           	_outStr += "{TYPE : " + (TYPE).ToString() + "} ";
           	_outStr += "{CD : " + (CD).ToString() + "} ";
           	_outStr += "{VAL : " + (VAL).ToString() + "} ";
           	_outStr += "{VISUAL : " + (VISUAL).ToString() + "} ";
            return _outStr;
		}
	}
	#endregion

	//SheetName = SkillStats
	//Row Type = SKILL_ID
	//Column Type = ID - int,LEVEL - int,TYPE - string,CD - float,VAL - float,VISUAL - string
	public class SkillStats : Google2uComponentBase , IGoogle2uDB 
	{
		//rows
		public string [] rowNames = new string[] {"SKILL_101","SKILL_201","SKILL_202","SKILL_203","SKILL_204","SKILL_205","SKILL_206","SKILL_207","SKILL_208","SKILL_209","SKILL_210","SKILL_301","SKILL_302","SKILL_303","SKILL_304","SKILL_305","SKILL_306","SKILL_307","SKILL_308","SKILL_309","SKILL_310","SKILL_401","SKILL_402","SKILL_403","SKILL_404","SKILL_405","SKILL_406","SKILL_407","SKILL_408","SKILL_409","SKILL_410"};

		/// <summary>
		/// Rows in arrival order, indexed by rowIds values.
		/// </summary>
		public List<SkillStatsRow> Rows = new List<SkillStatsRow>();

		public SkillStats()
		{}

		public override void AddRowGeneric(List<string> input)
		{
			// Needs at least seven cells, with input[0] as the key; fewer cells throw from the
			// list indexer.
			Rows.Add(new SkillStatsRow( input[ 0 ], input[ 1 ], input[ 2 ], input[ 3 ], input[ 4 ], input[ 5 ], input[ 6 ]));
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
				// Enum.Parse accepts a defined name or a number, so "11" and "SKILL_301" reach the
				// same row. An unknown name, a null key, or a position beyond Rows is caught as an
				// ArgumentException subtype, logged, and yields null.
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
				// Worked example: SKILL_301 is value 11 and returns Rows[11], the twelfth row
				// added; if fewer rows are loaded, null is returned.
				_outSch = Rows[( int )in_RowID];
			}catch( System.ArgumentOutOfRangeException _e){
				UnityEngine.Debug.LogError( "" + in_RowID + " not found: " + _e.Message);
			}
			return _outSch;
		}

		//gets specific constructed typed row with enum
		public SkillStatsRow GetRow( rowIds in_RowID )//  constructed typed
		{
			SkillStatsRow _outSch = null;
			try
			{
				_outSch = Rows[( int )in_RowID];
			}catch( System.ArgumentOutOfRangeException _e){
				UnityEngine.Debug.LogError( "" + in_RowID + " not found: " + _e.Message);
			}
			return _outSch;
		}

		//gets specific constructed typed row with a string
		public SkillStatsRow GetRow( string in_RowString )// directlly constructed typed
		{
			SkillStatsRow _outSch = null;
			try
			{
				_outSch = Rows[(int)System.Enum.Parse( typeof(rowIds), in_RowString )];
			}catch( System.ArgumentException _e){
				UnityEngine.Debug.LogError( in_RowString + " is not a member of the rowIds enumeration.");
			}
			return _outSch;
		}

		/// <summary>
		/// Thirty-one members: SKILL_101 at 0, then SKILL_201 to SKILL_210 at 1 to 10, SKILL_301 to
		/// SKILL_310 at 11 to 20, and SKILL_401 to SKILL_410 at 21 to 30. Their order is the
		/// required order of rows.
		/// </summary>
		public enum rowIds
        {
			SKILL_101	,	
			SKILL_201	,	
			SKILL_202	,	
			SKILL_203	,	
			SKILL_204	,	
			SKILL_205	,	
			SKILL_206	,	
			SKILL_207	,	
			SKILL_208	,	
			SKILL_209	,	
			SKILL_210	,	
			SKILL_301	,	
			SKILL_302	,	
			SKILL_303	,	
			SKILL_304	,	
			SKILL_305	,	
			SKILL_306	,	
			SKILL_307	,	
			SKILL_308	,	
			SKILL_309	,	
			SKILL_310	,	
			SKILL_401	,	
			SKILL_402	,	
			SKILL_403	,	
			SKILL_404	,	
			SKILL_405	,	
			SKILL_406	,	
			SKILL_407	,	
			SKILL_408	,	
			SKILL_409	,	
			SKILL_410	
		};

	}
}
