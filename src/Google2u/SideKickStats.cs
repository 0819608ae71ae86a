/*
 * Converts spreadsheet rows of sidekick data, fourteen columns per row, into typed records and
 * serves them by key. AddRowGeneric passes fifteen cells to the SideKickStatsRow constructor: the
 * key first, then one cell per column. Each numeric cell is parsed with invariant-culture rules,
 * and each text cell is trimmed. Rows keeps insertion order, and every lookup turns a rowIds
 * member into a list position. Lookups are only correct when rows arrive in rowIds order, sk01_01
 * through sk08_10. Failed parses and failed lookups are reported through Debug.LogError rather
 * than by throwing.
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
	/// One sidekick row. The key argument is accepted but not stored, and unparsable numeric cells
	/// leave their field at 0 or false.
	/// </summary>
	[Serializable]
	public class SideKickStatsRow : IGoogle2uRow
	{
		//table header variables
		public string    SideKickID;
		public string    Name;
		public int       Level;
		public string    Skin;
		public string    SkillType;
		/// <summary>
		/// Kept as trimmed text, not parsed, so any content in this cell is accepted.
		/// </summary>
		public string    SkillVal;
		/// <summary>
		/// Parsed with the invariant culture, so "1.5" gives 1.5 on any device locale.
		/// </summary>
		public float     SkillCD;
		public int       UpgradeCost;
		public string    CostType;
		public int       GemUpgrade;
		public string    Description;
		public string    UpgradeDesc;
		public int       Grade;
		public bool      Available;

		// constructor
		public SideKickStatsRow(string _SK_ID , string _SideKickID , string _Name , string _Level , string _Skin , string _SkillType , string _SkillVal , string _SkillCD , string _UpgradeCost , string _CostType , string _GemUpgrade , string _Description , string _UpgradeDesc , string _Grade , string _Available)
		{

			//parse from raw string data and set current instance data
			SideKickID = _SideKickID.Trim();
			Name = _Name.Trim();
			int tempint;
			// NumberStyles.Any also lets "1,000" become 1000 and "(2)" become -2; a fractional
			// value such as "2.5" fails and Level stays 0.
			if (int.TryParse(_Level, NumberStyles.Any, CultureInfo.InvariantCulture, out tempint))
			{
				Level = tempint;
			}else{
				// Construction does not stop here; the remaining columns are still parsed.
				Debug.LogError( "Failed To Convert Level string: "+_Level+" to int" );
			}
			// Trim removes surrounding whitespace only; a null cell would throw a
			// NullReferenceException here instead of being logged.
			Skin = _Skin.Trim();
			SkillType = _SkillType.Trim();
			SkillVal = _SkillVal.Trim();
			float tempfloat;
			if (float.TryParse(_SkillCD, NumberStyles.Any, CultureInfo.InvariantCulture, out tempfloat))
			{
				SkillCD = tempfloat;
			}else{
				// On failure SkillCD keeps 0.
				Debug.LogError( "Failed To Convert SkillCD string: "+_SkillCD+" to float" );
			}
			tempint = 0;
			if (int.TryParse(_UpgradeCost, NumberStyles.Any, CultureInfo.InvariantCulture, out tempint))
			{
				UpgradeCost = tempint;
			}else{
				Debug.LogError( "Failed To Convert UpgradeCost string: "+_UpgradeCost+" to int" );
			}
			CostType = _CostType.Trim();
			tempint = 0;
			if (int.TryParse(_GemUpgrade, NumberStyles.Any, CultureInfo.InvariantCulture, out tempint))
			{
				GemUpgrade = tempint;
			}else{
				Debug.LogError( "Failed To Convert GemUpgrade string: "+_GemUpgrade+" to int" );
			}
			Description = _Description.Trim();
			UpgradeDesc = _UpgradeDesc.Trim();
			tempint = 0;
			if (int.TryParse(_Grade, NumberStyles.Any, CultureInfo.InvariantCulture, out tempint))
			{
				Grade = tempint;
			}else{
				Debug.LogError( "Failed To Convert Grade string: "+_Grade+" to int" );
			}
			bool tempbool;
			// Accepts "true" or "false" in any letter case; anything else logs and leaves
			// Available false.
			if (bool.TryParse(_Available, out tempbool))
			{
				Available = tempbool;
			}else{
				Debug.LogError( "Failed To Convert Available string: "+_Available+" to bool" );
			}
		}

		public int Length
		{
			get
			{
				// Fourteen columns, one less than the constructor's argument count because the key
				// is excluded.
				return 14;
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
		// Positions 0 to 13 follow the field order; any other index returns an empty string.
		switch(index)
			{
				case 0:
				_outStr = (SideKickID).ToString();
					break;
				case 1:
				_outStr = (Name).ToString();
					break;
				case 2:
				_outStr = (Level).ToString();
					break;
				case 3:
				_outStr = (Skin).ToString();
					break;
				case 4:
				_outStr = (SkillType).ToString();
					break;
				case 5:
				_outStr = (SkillVal).ToString();
					break;
				case 6:
				// The float is formatted with the current culture, whereas the constructor parsed
				// it with the invariant culture, so the decimal separator in this text can vary by
				// locale.
				_outStr = (SkillCD).ToString();
					break;
				case 7:
				_outStr = (UpgradeCost).ToString();
					break;
				case 8:
				_outStr = (CostType).ToString();
					break;
				case 9:
				_outStr = (GemUpgrade).ToString();
					break;
				case 10:
				_outStr = (Description).ToString();
					break;
				case 11:
				_outStr = (UpgradeDesc).ToString();
					break;
				case 12:
				_outStr = (Grade).ToString();
					break;
				case 13:
				_outStr = (Available).ToString();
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
			// The column name must match the field name exactly, including case; unknown names
			// give an empty string.
			switch(colID)
			{
				case "SideKickID":
	                _outStr = (SideKickID).ToString();
                    break;
				case "Name":
	                _outStr = (Name).ToString();
                    break;
				case "Level":
	                _outStr = (Level).ToString();
                    break;
				case "Skin":
	                _outStr = (Skin).ToString();
                    break;
				case "SkillType":
	                _outStr = (SkillType).ToString();
                    break;
				case "SkillVal":
	                _outStr = (SkillVal).ToString();
                    break;
				case "SkillCD":
	                _outStr = (SkillCD).ToString();
                    break;
				case "UpgradeCost":
	                _outStr = (UpgradeCost).ToString();
                    break;
				case "CostType":
	                _outStr = (CostType).ToString();
                    break;
				case "GemUpgrade":
	                _outStr = (GemUpgrade).ToString();
                    break;
				case "Description":
	                _outStr = (Description).ToString();
                    break;
				case "UpgradeDesc":
	                _outStr = (UpgradeDesc).ToString();
                    break;
				case "Grade":
	                _outStr = (Grade).ToString();
                    break;
				case "Available":
	                _outStr = (Available).ToString();
                    break;
				default:
					break;
			}

			return _outStr;
		}

		public override string ToString()
		{
			string _outStr = string.Empty;
            // Builds text in the form "{SideKickID : value} {Name : value} …", with a trailing
            // space after each pair.
            _outStr += "{SideKickID : " + (SideKickID).ToString() + "} ";
           	_outStr += "{Name : " + (Name).ToString() + "} ";
           	_outStr += "{Level : " + (Level).ToString() + "} ";
           	_outStr += "{Skin : " + (Skin).ToString() + "} ";
           	_outStr += "{SkillType : " + (SkillType).ToString() + "} ";
           	_outStr += "{SkillVal : " + (SkillVal).ToString() + "} ";
           	_outStr += "{SkillCD : " + (SkillCD).ToString() + "} ";
           	_outStr += "{UpgradeCost : " + (UpgradeCost).ToString() + "} ";
           	_outStr += "{CostType : " + (CostType).ToString() + "} ";
           	_outStr += "{GemUpgrade : " + (GemUpgrade).ToString() + "} ";
           	_outStr += "{Description : " + (Description).ToString() + "} ";
           	_outStr += "{UpgradeDesc : " + (UpgradeDesc).ToString() + "} ";
           	_outStr += "{Grade : " + (Grade).ToString() + "} ";
           	_outStr += "{Available : " + (Available).ToString() + "} ";
            return _outStr;
		}
	}
	#endregion

	//SheetName = SideKickStats
	//Row Type = SK_ID
	//Column Type = SideKickID - string,Name - string,Level - int,Skin - string,SkillType - string,SkillVal - string,SkillCD - float,UpgradeCost - int,CostType - string,GemUpgrade - int,Description - string,UpgradeDesc - string,Grade - int,Available - bool
	public class SideKickStats : Google2uComponentBase , IGoogle2uDB 
	{
		//rows
		public string [] rowNames = new string[] {"sk01_01","sk01_02","sk01_03","sk01_04","sk01_05","sk01_06","sk01_07","sk01_08","sk01_09","sk01_10","sk02_01","sk02_02","sk02_03","sk02_04","sk02_05","sk02_06","sk02_07","sk02_08","sk02_09","sk02_10","sk03_01","sk03_02","sk03_03","sk03_04","sk03_05","sk03_06","sk03_07","sk03_08","sk03_09","sk03_10","sk04_01","sk04_02","sk04_03","sk04_04","sk04_05","sk04_06","sk04_07","sk04_08","sk04_09","sk04_10","sk05_01","sk05_02","sk05_03","sk05_04","sk05_05","sk05_06","sk05_07","sk05_08","sk05_09","sk05_10","sk06_01","sk06_02","sk06_03","sk06_04","sk06_05","sk06_06","sk06_07","sk06_08","sk06_09","sk06_10","sk07_01","sk07_02","sk07_03","sk07_04","sk07_05","sk07_06","sk07_07","sk07_08","sk07_09","sk07_10","sk08_01","sk08_02","sk08_03","sk08_04","sk08_05","sk08_06","sk08_07","sk08_08","sk08_09","sk08_10"};

		/// <summary>
		/// Rows in arrival order; position n is read as the row for rowIds value n.
		/// </summary>
		public List<SideKickStatsRow> Rows = new List<SideKickStatsRow>();

		public SideKickStats()
		{}

		public override void AddRowGeneric(List<string> input)
		{
			// Expects at least fifteen cells, with the key in input[0]; a shorter list throws from
			// the list indexer.
			Rows.Add(new SideKickStatsRow( input[ 0 ], input[ 1 ], input[ 2 ], input[ 3 ], input[ 4 ], input[ 5 ], input[ 6 ], input[ 7 ], input[ 8 ], input[ 9 ], input[ 10 ], input[ 11 ], input[ 12 ], input[ 13 ], input[ 14 ]));
		}

		public override void Clear()
		{
			// After clearing, every lookup logs and returns null until rows are added again.
			Rows.Clear();
		}

		//get string typed row
		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			IGoogle2uRow _outSch = null;
			try
			{
				// Digits are accepted as well as names, so "12" and "sk02_03" reach the same row.
				// A name that is not defined, a null key, and a position beyond the loaded rows
				// all raise ArgumentException subtypes and end here with null.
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
				// Worked example: sk02_03 has value 12 and returns Rows[12], the thirteenth row
				// added.
				_outSch = Rows[( int )in_RowID];
			}catch( System.ArgumentOutOfRangeException _e){
				UnityEngine.Debug.LogError( "" + in_RowID + " not found: " + _e.Message);
			}
			return _outSch;
		}

		//gets specific constructed typed row with enum
		public SideKickStatsRow GetRow( rowIds in_RowID )//  constructed typed
		{
			SideKickStatsRow _outSch = null;
			try
			{
				// Same position lookup as GetGenRow, but typed. An out-of-range position logs the
				// enum name and returns null.
				_outSch = Rows[( int )in_RowID];
			}catch( System.ArgumentOutOfRangeException _e){
				UnityEngine.Debug.LogError( "" + in_RowID + " not found: " + _e.Message);
			}
			return _outSch;
		}

		//gets specific constructed typed row with a string
		public SideKickStatsRow GetRow( string in_RowString )// directlly constructed typed
		{
			SideKickStatsRow _outSch = null;
			try
			{
				_outSch = Rows[(int)System.Enum.Parse( typeof(rowIds), in_RowString )];
			}catch( System.ArgumentException _e){
				UnityEngine.Debug.LogError( in_RowString + " is not a member of the rowIds enumeration.");
			}
			return _outSch;
		}

		/// <summary>
		/// Eighty members in ten-member groups. A member's value is (group − 1) × 10 + (level − 1),
		/// so sk08_10 is 79, the last row position.
		/// </summary>
		public enum rowIds
        {
			sk01_01	,	
			sk01_02	,	
			sk01_03	,	
			sk01_04	,	
			sk01_05	,	
			sk01_06	,	
			sk01_07	,	
			sk01_08	,	
			sk01_09	,	
			sk01_10	,	
			sk02_01	,	
			sk02_02	,	
			sk02_03	,	
			sk02_04	,	
			sk02_05	,	
			sk02_06	,	
			sk02_07	,	
			sk02_08	,	
			sk02_09	,	
			sk02_10	,	
			sk03_01	,	
			sk03_02	,	
			sk03_03	,	
			sk03_04	,	
			sk03_05	,	
			sk03_06	,	
			sk03_07	,	
			sk03_08	,	
			sk03_09	,	
			sk03_10	,	
			sk04_01	,	
			sk04_02	,	
			sk04_03	,	
			sk04_04	,	
			sk04_05	,	
			sk04_06	,	
			sk04_07	,	
			sk04_08	,	
			sk04_09	,	
			sk04_10	,	
			sk05_01	,	
			sk05_02	,	
			sk05_03	,	
			sk05_04	,	
			sk05_05	,	
			sk05_06	,	
			sk05_07	,	
			sk05_08	,	
			sk05_09	,	
			sk05_10	,	
			sk06_01	,	
			sk06_02	,	
			sk06_03	,	
			sk06_04	,	
			sk06_05	,	
			sk06_06	,	
			sk06_07	,	
			sk06_08	,	
			sk06_09	,	
			sk06_10	,	
			sk07_01	,	
			sk07_02	,	
			sk07_03	,	
			sk07_04	,	
			sk07_05	,	
			sk07_06	,	
			sk07_07	,	
			sk07_08	,	
			sk07_09	,	
			sk07_10	,	
			sk08_01	,	
			sk08_02	,	
			sk08_03	,	
			sk08_04	,	
			sk08_05	,	
			sk08_06	,	
			sk08_07	,	
			sk08_08	,	
			sk08_09	,	
			sk08_10	
		};

	}
}
