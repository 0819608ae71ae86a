/*
 * Defines a typed row for upgrade data. Its constructor takes the row key plus ten raw string
 * cells, parses four of them as numbers with invariant-culture rules, and trims the rest. Columns
 * can be read back as text by position or by name. Length, the index switch and ToString all
 * follow the same ten-field order.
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
	/// The first constructor argument is the row key, which is not stored. Unparsable numeric cells
	/// log an error and leave the field at 0.
	/// </summary>
	[Serializable]
	public class UpgradesStatsRow : IGoogle2uRow
	{
		//table header variables
		public int       IGP_ID;
		public string    Type;
		public string    Name;
		public int       Level;
		public float     Value1;
		public float     Value2;
		public string    Description;
		public int       Cost;
		public string    CostType;
		public string    Icon;

		// constructor
		public UpgradesStatsRow(string _PUPS_ID , string _IGP_ID , string _Type , string _Name , string _Level , string _Value1 , string _Value2 , string _Description , string _Cost , string _CostType , string _Icon)
		{

			//parse from raw string data and set current instance data
			int tempint;
			// NumberStyles.Any accepts "1,000" as 1000 and "(3)" as -3; fractional text such as
			// "1.5" fails for an int.
			if (int.TryParse(_IGP_ID, NumberStyles.Any, CultureInfo.InvariantCulture, out tempint))
			{
				IGP_ID = tempint;
			}else{
				Debug.LogError( "Failed To Convert IGP_ID string: "+_IGP_ID+" to int" );
			}
			// Text cells are trimmed of surrounding whitespace; a null cell throws here instead of
			// being logged.
			Type = _Type.Trim();
			Name = _Name.Trim();
			tempint = 0;
			if (int.TryParse(_Level, NumberStyles.Any, CultureInfo.InvariantCulture, out tempint))
			{
				Level = tempint;
			}else{
				Debug.LogError( "Failed To Convert Level string: "+_Level+" to int" );
			}
			float tempfloat;
			// Value1 and Value2 parse with the invariant culture, so "0.5" gives 0.5 on every
			// locale; on failure each stays 0.
			if (float.TryParse(_Value1, NumberStyles.Any, CultureInfo.InvariantCulture, out tempfloat))
			{
				Value1 = tempfloat;
			}else{
				Debug.LogError( "Failed To Convert Value1 string: "+_Value1+" to float" );
			}
			if (float.TryParse(_Value2, NumberStyles.Any, CultureInfo.InvariantCulture, out tempfloat))
			{
				Value2 = tempfloat;
			}else{
				Debug.LogError( "Failed To Convert Value2 string: "+_Value2+" to float" );
			}
			Description = _Description.Trim();
			tempint = 0;
			// Construction carries on after any failed parse, so later columns are still filled.
			if (int.TryParse(_Cost, NumberStyles.Any, CultureInfo.InvariantCulture, out tempint))
			{
				Cost = tempint;
			}else{
				Debug.LogError( "Failed To Convert Cost string: "+_Cost+" to int" );
			}
			CostType = _CostType.Trim();
			Icon = _Icon.Trim();
		}

		public int Length
		{
			get
			{
				// Ten columns, matching cases 0 to 9 below; the row key is excluded.
				return 10;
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
		// Index order mirrors field order; any index outside 0 to 9 returns an empty string.
		switch(index)
			{
				case 0:
				_outStr = (IGP_ID).ToString();
					break;
				case 1:
				_outStr = (Type).ToString();
					break;
				case 2:
				_outStr = (Name).ToString();
					break;
				case 3:
				_outStr = (Level).ToString();
					break;
				case 4:
				// Float columns are formatted with the current culture, unlike the invariant
				// parsing in the constructor.
				_outStr = (Value1).ToString();
					break;
				case 5:
				_outStr = (Value2).ToString();
					break;
				case 6:
				_outStr = (Description).ToString();
					break;
				case 7:
				_outStr = (Cost).ToString();
					break;
				case 8:
				_outStr = (CostType).ToString();
					break;
				case 9:
				_outStr = (Icon).ToString();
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
			// Names must match the field names exactly, including case; anything else returns an
			// empty string.
			switch(colID)
			{
				case "IGP_ID":
	                _outStr = (IGP_ID).ToString();
                    break;
				case "Type":
	                _outStr = (Type).ToString();
                    break;
				case "Name":
	                _outStr = (Name).ToString();
                    break;
				case "Level":
	                _outStr = (Level).ToString();
                    break;
				case "Value1":
	                _outStr = (Value1).ToString();
                    break;
				case "Value2":
	                _outStr = (Value2).ToString();
                    break;
				case "Description":
	                _outStr = (Description).ToString();
                    break;
				case "Cost":
	                _outStr = (Cost).ToString();
                    break;
				case "CostType":
	                _outStr = (CostType).ToString();
                    break;
				case "Icon":
	                _outStr = (Icon).ToString();
                    break;
				default:
					break;
			}

			return _outStr;
		}

		public override string ToString()
		{
			string _outStr = string.Empty;
            // Produces "{IGP_ID : value} {Type : value} …" for all ten fields, each followed by a
            // space.
            _outStr += "{IGP_ID : " + (IGP_ID).ToString() + "} ";
           	_outStr += "{Type : " + (Type).ToString() + "} ";
           	_outStr += "{Name : " + (Name).ToString() + "} ";
           	_outStr += "{Level : " + (Level).ToString() + "} ";
           	_outStr += "{Value1 : " + (Value1).ToString() + "} ";
           	_outStr += "{Value2 : " + (Value2).ToString() + "} ";
           	_outStr += "{Description : " + (Description).ToString() + "} ";
           	_outStr += "{Cost : " + (Cost).ToString() + "} ";
           	_outStr += "{CostType : " + (CostType).ToString() + "} ";
           	_outStr += "{Icon : " + (Icon).ToString() + "} ";
            return _outStr;
		}
	}
	#endregion
}
