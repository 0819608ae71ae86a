/*
 * Turns rows of one spreadsheet tab into typed HamsterStatsRow objects and looks them up by row
 * ID. The loader passes each row to AddRowGeneric as a list of strings. The row constructor trims
 * the text cells and parses the numeric and boolean cells, logging any cell that fails and
 * carrying on. HamsterStats keeps the rows in load order, and the rowIds enum maps each ID to a
 * list position. Lookups by enum or by ID string index that list and return null with a logged
 * error when no row matches. Rows must be added in rowIds order, and Rows must be cleared before a
 * reload.
 */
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
	public class HamsterStatsRow : IGoogle2uRow	{
		/// <summary>
		/// Fields are declared in column order: HamsterID is index 0 and Available is index 23. The
		/// same order is repeated in the constructor, GetStringDataByIndex, GetStringData and
		/// ToString, so adding or moving a column means editing all of them plus Length.
		/// </summary>
		public System.String HamsterID;
		public System.String Name;
		/// <summary>
		/// A numeric or boolean field is assigned only when its cell parses, so a bad cell leaves
		/// the default value (0, 0f or false) in place.
		/// </summary>
		public System.Int32 Level;
		public System.Single TimeLife;
		public System.Single TimeConsumSp;
		public System.Single TimeBarSize;
		public System.Single KataEN;
		public System.Single KataBarSize;
		public System.Single KataConsumSp;
		public System.Single Speed;
		public System.Int32 Jump;
		public System.Single DashSpeed;
		public System.Single DashTime;
		public System.Single MagnetSize;
		public System.String Skin;
		public System.String Skill;
		public System.Int32 UpgradeCost;
		public System.String CostType;
		public System.Int32 GemUpgrade;
		public System.String Description;
		public System.String UpgradeDesc;
		public System.Int32 Grade;
		public System.Int32 Priority;
		public System.Boolean Available;
		private static Dictionary<System.String, System.Int32> _columnIndexByName = null;

		/// <summary>
		/// Takes 25 cells in column order. _HS_ID is never stored, so the first cell (the row's ID
		/// column) lands in no field. Text parameters must be non-null because Trim is called on
		/// them.
		/// </summary>
		public HamsterStatsRow(string _HS_ID, string _HamsterID, string _Name, string _Level, string _TimeLife, string _TimeConsumSp, string _TimeBarSize, string _KataEN, string _KataBarSize, string _KataConsumSp, string _Speed, string _Jump, string _DashSpeed, string _DashTime, string _MagnetSize, string _Skin, string _Skill, string _UpgradeCost, string _CostType, string _GemUpgrade, string _Description, string _UpgradeDesc, string _Grade, string _Priority, string _Available)		{
			// Text cells are trimmed here. Numeric cells are not trimmed, but NumberStyles.Any
			// accepts leading and trailing white space anyway.
			HamsterID = _HamsterID.Trim();
			Name = _Name.Trim();
			System.Int32 Level_temp;
			
			// NumberStyles.Any with the invariant culture accepts group commas, a decimal point
			// and parentheses. For example, "1,200" gives 1200, "3.0" gives 3 and "(5)" gives -5,
			// while "3.5" fails for an int because its fraction is not zero.
			if (Int32.TryParse(_Level, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out Level_temp))
			{
				Level = Level_temp;
			}
			else
			{
				// A parse failure only logs. Construction continues, and Level stays 0 for this
				// row.
				Debug.LogError("Failed To Convert Level string: " + _Level + " to int");
			}
			System.Single TimeLife_temp;
			
			// The invariant culture makes '.' the decimal separator and ',' the group separator on
			// every machine. So "0.25" gives 0.25f, but "0,25" is read as the group-separated
			// number 25f.
			if (Single.TryParse(_TimeLife, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out TimeLife_temp))
			{
				TimeLife = TimeLife_temp;
			}
			else
			{
				Debug.LogError("Failed To Convert TimeLife string: " + _TimeLife + " to float");
			}
			System.Single TimeConsumSp_temp;
			
			if (Single.TryParse(_TimeConsumSp, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out TimeConsumSp_temp))
			{
				TimeConsumSp = TimeConsumSp_temp;
			}
			else
			{
				Debug.LogError("Failed To Convert TimeConsumSp string: " + _TimeConsumSp + " to float");
			}
			System.Single TimeBarSize_temp;
			
			if (Single.TryParse(_TimeBarSize, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out TimeBarSize_temp))
			{
				TimeBarSize = TimeBarSize_temp;
			}
			else
			{
				Debug.LogError("Failed To Convert TimeBarSize string: " + _TimeBarSize + " to float");
			}
			System.Single KataEN_temp;
			
			if (Single.TryParse(_KataEN, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out KataEN_temp))
			{
				KataEN = KataEN_temp;
			}
			else
			{
				Debug.LogError("Failed To Convert KataEN string: " + _KataEN + " to float");
			}
			System.Single KataBarSize_temp;
			
			if (Single.TryParse(_KataBarSize, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out KataBarSize_temp))
			{
				KataBarSize = KataBarSize_temp;
			}
			else
			{
				Debug.LogError("Failed To Convert KataBarSize string: " + _KataBarSize + " to float");
			}
			System.Single KataConsumSp_temp;
			
			if (Single.TryParse(_KataConsumSp, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out KataConsumSp_temp))
			{
				KataConsumSp = KataConsumSp_temp;
			}
			else
			{
				Debug.LogError("Failed To Convert KataConsumSp string: " + _KataConsumSp + " to float");
			}
			System.Single Speed_temp;
			
			if (Single.TryParse(_Speed, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out Speed_temp))
			{
				Speed = Speed_temp;
			}
			else
			{
				Debug.LogError("Failed To Convert Speed string: " + _Speed + " to float");
			}
			System.Int32 Jump_temp;
			
			// Jump is parsed as an int, unlike the float movement fields around it. A cell such as
			// "2.5" fails, logs, and leaves Jump at 0.
			if (Int32.TryParse(_Jump, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out Jump_temp))
			{
				Jump = Jump_temp;
			}
			else
			{
				Debug.LogError("Failed To Convert Jump string: " + _Jump + " to int");
			}
			System.Single DashSpeed_temp;
			
			if (Single.TryParse(_DashSpeed, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out DashSpeed_temp))
			{
				DashSpeed = DashSpeed_temp;
			}
			else
			{
				Debug.LogError("Failed To Convert DashSpeed string: " + _DashSpeed + " to float");
			}
			System.Single DashTime_temp;
			
			if (Single.TryParse(_DashTime, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out DashTime_temp))
			{
				DashTime = DashTime_temp;
			}
			else
			{
				Debug.LogError("Failed To Convert DashTime string: " + _DashTime + " to float");
			}
			System.Single MagnetSize_temp;
			
			if (Single.TryParse(_MagnetSize, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out MagnetSize_temp))
			{
				MagnetSize = MagnetSize_temp;
			}
			else
			{
				Debug.LogError("Failed To Convert MagnetSize string: " + _MagnetSize + " to float");
			}
			// Skin and Skill are stored as trimmed text with no further check against any list of
			// values.
			Skin = _Skin.Trim();
			Skill = _Skill.Trim();
			System.Int32 UpgradeCost_temp;
			
			// UpgradeCost and GemUpgrade go through the same int rules as Level. For example,
			// "1,500" gives 1500.
			if (Int32.TryParse(_UpgradeCost, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out UpgradeCost_temp))
			{
				UpgradeCost = UpgradeCost_temp;
			}
			else
			{
				Debug.LogError("Failed To Convert UpgradeCost string: " + _UpgradeCost + " to int");
			}
			// CostType is kept as plain trimmed text. Any value the sheet holds is accepted.
			CostType = _CostType.Trim();
			System.Int32 GemUpgrade_temp;
			
			if (Int32.TryParse(_GemUpgrade, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out GemUpgrade_temp))
			{
				GemUpgrade = GemUpgrade_temp;
			}
			else
			{
				Debug.LogError("Failed To Convert GemUpgrade string: " + _GemUpgrade + " to int");
			}
			Description = _Description.Trim();
			UpgradeDesc = _UpgradeDesc.Trim();
			System.Int32 Grade_temp;
			
			if (Int32.TryParse(_Grade, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out Grade_temp))
			{
				Grade = Grade_temp;
			}
			else
			{
				Debug.LogError("Failed To Convert Grade string: " + _Grade + " to int");
			}
			System.Int32 Priority_temp;
			
			if (Int32.TryParse(_Priority, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out Priority_temp))
			{
				Priority = Priority_temp;
			}
			else
			{
				Debug.LogError("Failed To Convert Priority string: " + _Priority + " to int");
			}
			System.Boolean Available_temp;
			
			// Boolean.TryParse takes no culture and matches "true" or "false" in any letter case.
			// A cell of "1" or "yes" fails, logs, and leaves Available false.
			if (Boolean.TryParse(_Available, out Available_temp))
			{
				Available = Available_temp;
			}
			else
			{
				Debug.LogError("Failed To Convert Available string: " + _Available + " to bool");
			}
		}

		/// <summary>
		/// Gives 24, the number of stored fields. That is one fewer than the constructor's
		/// parameters because the first cell is dropped. Valid indexes for the indexer are
		/// therefore 0 to 23.
		/// </summary>
		public System.Int32
		Length
		{
			get { return 24; }
		}

		public System.String this[System.Int32 i]
		{
			get
			{
				// Routes integer indexing to GetStringDataByIndex, so row[2] returns Level as
				// text.
				return GetStringDataByIndex(i);
			}
		}

		public System.String GetStringDataByIndex(System.Int32 index)
		{
			// Starts as the empty string, so a negative index or one of 24 or more returns ""
			// instead of throwing.
			System.String dataProperty = string.Empty;
			switch(index)
			{
				case 0:
					// Text fields are returned as stored. Calling ToString on them throws if the
					// field is null, which can happen on a row that was deserialized rather than
					// built by the constructor.
					dataProperty = HamsterID.ToString(); break;
				case 1:
					dataProperty = Name.ToString(); break;
				case 2:
					dataProperty = Level.ToString(); break;
				case 3:
					// A parameterless ToString on a float uses the current culture. TimeLife 1.5
					// can come back as "1,5" on a machine whose decimal separator is a comma, even
					// though parsing used the invariant culture.
					dataProperty = TimeLife.ToString(); break;
				case 4:
					dataProperty = TimeConsumSp.ToString(); break;
				case 5:
					dataProperty = TimeBarSize.ToString(); break;
				case 6:
					dataProperty = KataEN.ToString(); break;
				case 7:
					dataProperty = KataBarSize.ToString(); break;
				case 8:
					dataProperty = KataConsumSp.ToString(); break;
				case 9:
					dataProperty = Speed.ToString(); break;
				case 10:
					dataProperty = Jump.ToString(); break;
				case 11:
					dataProperty = DashSpeed.ToString(); break;
				case 12:
					dataProperty = DashTime.ToString(); break;
				case 13:
					dataProperty = MagnetSize.ToString(); break;
				case 14:
					dataProperty = Skin.ToString(); break;
				case 15:
					dataProperty = Skill.ToString(); break;
				case 16:
					dataProperty = UpgradeCost.ToString(); break;
				case 17:
					dataProperty = CostType.ToString(); break;
				case 18:
					dataProperty = GemUpgrade.ToString(); break;
				case 19:
					dataProperty = Description.ToString(); break;
				case 20:
					dataProperty = UpgradeDesc.ToString(); break;
				case 21:
					dataProperty = Grade.ToString(); break;
				case 22:
					dataProperty = Priority.ToString(); break;
				case 23:
					// Gives "True" or "False", which Boolean.TryParse reads back to the same
					// value.
					dataProperty = Available.ToString(); break;
				default:
					break;
			}
			return dataProperty;
		}

		public System.String GetStringData(System.String colID)
		{
			System.String dataProperty = string.Empty;
			// The switch matches the column name exactly, including case. "level" or an unknown
			// name falls through to the default and returns "".
			switch(colID)
			{
				case "HamsterID":
					dataProperty = HamsterID.ToString(); break;
				case "Name":
					dataProperty = Name.ToString(); break;
				case "Level":
					dataProperty = Level.ToString(); break;
				case "TimeLife":
					dataProperty = TimeLife.ToString(); break;
				case "TimeConsumSp":
					dataProperty = TimeConsumSp.ToString(); break;
				case "TimeBarSize":
					dataProperty = TimeBarSize.ToString(); break;
				case "KataEN":
					dataProperty = KataEN.ToString(); break;
				case "KataBarSize":
					dataProperty = KataBarSize.ToString(); break;
				case "KataConsumSp":
					dataProperty = KataConsumSp.ToString(); break;
				case "Speed":
					dataProperty = Speed.ToString(); break;
				case "Jump":
					dataProperty = Jump.ToString(); break;
				case "DashSpeed":
					dataProperty = DashSpeed.ToString(); break;
				case "DashTime":
					dataProperty = DashTime.ToString(); break;
				case "MagnetSize":
					dataProperty = MagnetSize.ToString(); break;
				case "Skin":
					dataProperty = Skin.ToString(); break;
				case "Skill":
					dataProperty = Skill.ToString(); break;
				case "UpgradeCost":
					dataProperty = UpgradeCost.ToString(); break;
				case "CostType":
					dataProperty = CostType.ToString(); break;
				case "GemUpgrade":
					dataProperty = GemUpgrade.ToString(); break;
				case "Description":
					dataProperty = Description.ToString(); break;
				case "UpgradeDesc":
					dataProperty = UpgradeDesc.ToString(); break;
				case "Grade":
					dataProperty = Grade.ToString(); break;
				case "Priority":
					dataProperty = Priority.ToString(); break;
				case "Available":
					dataProperty = Available.ToString(); break;
				default:
					break;
			}
			// Returns the empty string both for an unknown column name and for a known text column
			// whose value is empty, so callers cannot tell the two apart from the result.
			return dataProperty;
		}

		public override string ToString()
		{
			// Builds one line of "{Name : value} " pairs in column order, each followed by a
			// space, for logging a whole row.
			System.String debugString = string.Empty;
			debugString += "{HamsterID : " + HamsterID.ToString() + "} ";
			debugString += "{Name : " + Name.ToString() + "} ";
			debugString += "{Level : " + Level.ToString() + "} ";
			debugString += "{TimeLife : " + TimeLife.ToString() + "} ";
			debugString += "{TimeConsumSp : " + TimeConsumSp.ToString() + "} ";
			debugString += "{TimeBarSize : " + TimeBarSize.ToString() + "} ";
			debugString += "{KataEN : " + KataEN.ToString() + "} ";
			debugString += "{KataBarSize : " + KataBarSize.ToString() + "} ";
			debugString += "{KataConsumSp : " + KataConsumSp.ToString() + "} ";
			debugString += "{Speed : " + Speed.ToString() + "} ";
			debugString += "{Jump : " + Jump.ToString() + "} ";
			debugString += "{DashSpeed : " + DashSpeed.ToString() + "} ";
			debugString += "{DashTime : " + DashTime.ToString() + "} ";
			debugString += "{MagnetSize : " + MagnetSize.ToString() + "} ";
			debugString += "{Skin : " + Skin.ToString() + "} ";
			debugString += "{Skill : " + Skill.ToString() + "} ";
			debugString += "{UpgradeCost : " + UpgradeCost.ToString() + "} ";
			debugString += "{CostType : " + CostType.ToString() + "} ";
			debugString += "{GemUpgrade : " + GemUpgrade.ToString() + "} ";
			debugString += "{Description : " + Description.ToString() + "} ";
			debugString += "{UpgradeDesc : " + UpgradeDesc.ToString() + "} ";
			debugString += "{Grade : " + Grade.ToString() + "} ";
			debugString += "{Priority : " + Priority.ToString() + "} ";
			debugString += "{Available : " + Available.ToString() + "} ";
			return debugString;
		}
	}

	/// <summary>
	/// The accessor of the spreadsheet. It simulates an array of class
	/// HamsterStatsRow. You can index it using the IDs of the rows, and
	/// you can iterate it using foreach.
	/// </summary>
	public class HamsterStats : Google2uComponentBase, IGoogle2uDB	{
		/// <summary>
		/// This IDs allow you to access individual rows like if this
		/// class was a dictionary, by indexing this class with any of
		/// these IDs or a string that matches the ID.
		/// </summary>
		public enum rowIds
		{
			/// <summary>
			/// Each ID's value is its position in Rows. hsGG_NN equals (GG-1)*20 + (NN-1), so
			/// hs03_05 is 2*20 + 4 = 44, and hs08_20 is the last of the 160 IDs at 159.
			/// </summary>
			hs01_01 = 0,
			hs01_02 = 1,
			hs01_03 = 2,
			hs01_04 = 3,
			hs01_05 = 4,
			hs01_06 = 5,
			hs01_07 = 6,
			hs01_08 = 7,
			hs01_09 = 8,
			hs01_10 = 9,
			hs01_11 = 10,
			hs01_12 = 11,
			hs01_13 = 12,
			hs01_14 = 13,
			hs01_15 = 14,
			hs01_16 = 15,
			hs01_17 = 16,
			hs01_18 = 17,
			hs01_19 = 18,
			hs01_20 = 19,
			hs02_01 = 20,
			hs02_02 = 21,
			hs02_03 = 22,
			hs02_04 = 23,
			hs02_05 = 24,
			hs02_06 = 25,
			hs02_07 = 26,
			hs02_08 = 27,
			hs02_09 = 28,
			hs02_10 = 29,
			hs02_11 = 30,
			hs02_12 = 31,
			hs02_13 = 32,
			hs02_14 = 33,
			hs02_15 = 34,
			hs02_16 = 35,
			hs02_17 = 36,
			hs02_18 = 37,
			hs02_19 = 38,
			hs02_20 = 39,
			hs03_01 = 40,
			hs03_02 = 41,
			hs03_03 = 42,
			hs03_04 = 43,
			hs03_05 = 44,
			hs03_06 = 45,
			hs03_07 = 46,
			hs03_08 = 47,
			hs03_09 = 48,
			hs03_10 = 49,
			hs03_11 = 50,
			hs03_12 = 51,
			hs03_13 = 52,
			hs03_14 = 53,
			hs03_15 = 54,
			hs03_16 = 55,
			hs03_17 = 56,
			hs03_18 = 57,
			hs03_19 = 58,
			hs03_20 = 59,
			hs04_01 = 60,
			hs04_02 = 61,
			hs04_03 = 62,
			hs04_04 = 63,
			hs04_05 = 64,
			hs04_06 = 65,
			hs04_07 = 66,
			hs04_08 = 67,
			hs04_09 = 68,
			hs04_10 = 69,
			hs04_11 = 70,
			hs04_12 = 71,
			hs04_13 = 72,
			hs04_14 = 73,
			hs04_15 = 74,
			hs04_16 = 75,
			hs04_17 = 76,
			hs04_18 = 77,
			hs04_19 = 78,
			hs04_20 = 79,
			hs05_01 = 80,
			hs05_02 = 81,
			hs05_03 = 82,
			hs05_04 = 83,
			hs05_05 = 84,
			hs05_06 = 85,
			hs05_07 = 86,
			hs05_08 = 87,
			hs05_09 = 88,
			hs05_10 = 89,
			hs05_11 = 90,
			hs05_12 = 91,
			hs05_13 = 92,
			hs05_14 = 93,
			hs05_15 = 94,
			hs05_16 = 95,
			hs05_17 = 96,
			hs05_18 = 97,
			hs05_19 = 98,
			hs05_20 = 99,
			hs06_01 = 100,
			hs06_02 = 101,
			hs06_03 = 102,
			hs06_04 = 103,
			hs06_05 = 104,
			hs06_06 = 105,
			hs06_07 = 106,
			hs06_08 = 107,
			hs06_09 = 108,
			hs06_10 = 109,
			hs06_11 = 110,
			hs06_12 = 111,
			hs06_13 = 112,
			hs06_14 = 113,
			hs06_15 = 114,
			hs06_16 = 115,
			hs06_17 = 116,
			hs06_18 = 117,
			hs06_19 = 118,
			hs06_20 = 119,
			hs07_01 = 120,
			hs07_02 = 121,
			hs07_03 = 122,
			hs07_04 = 123,
			hs07_05 = 124,
			hs07_06 = 125,
			hs07_07 = 126,
			hs07_08 = 127,
			hs07_09 = 128,
			hs07_10 = 129,
			hs07_11 = 130,
			hs07_12 = 131,
			hs07_13 = 132,
			hs07_14 = 133,
			hs07_15 = 134,
			hs07_16 = 135,
			hs07_17 = 136,
			hs07_18 = 137,
			hs07_19 = 138,
			hs07_20 = 139,
			hs08_01 = 140,
			hs08_02 = 141,
			hs08_03 = 142,
			hs08_04 = 143,
			hs08_05 = 144,
			hs08_06 = 145,
			hs08_07 = 146,
			hs08_08 = 147,
			hs08_09 = 148,
			hs08_10 = 149,
			hs08_11 = 150,
			hs08_12 = 151,
			hs08_13 = 152,
			hs08_14 = 153,
			hs08_15 = 154,
			hs08_16 = 155,
			hs08_17 = 156,
			hs08_18 = 157,
			hs08_19 = 158,
			hs08_20 = 159,
		}
		/// <summary>
		/// Lists the same 160 IDs in the same order as rowIds, so rowNames[i] is the name of the
		/// enum value i. The lookups in this class do not read it.
		/// </summary>
		public System.String[] rowNames = new System.String[] { "hs01_01", "hs01_02", "hs01_03", "hs01_04", "hs01_05", "hs01_06", "hs01_07", "hs01_08", "hs01_09", "hs01_10", "hs01_11", "hs01_12", "hs01_13", "hs01_14", "hs01_15", "hs01_16", "hs01_17", "hs01_18", "hs01_19", "hs01_20", "hs02_01", "hs02_02", "hs02_03", "hs02_04", "hs02_05", "hs02_06", "hs02_07", "hs02_08", "hs02_09", "hs02_10", "hs02_11", "hs02_12", "hs02_13", "hs02_14", "hs02_15", "hs02_16", "hs02_17", "hs02_18", "hs02_19", "hs02_20", "hs03_01", "hs03_02", "hs03_03", "hs03_04", "hs03_05", "hs03_06", "hs03_07", "hs03_08", "hs03_09", "hs03_10", "hs03_11", "hs03_12", "hs03_13", "hs03_14", "hs03_15", "hs03_16", "hs03_17", "hs03_18", "hs03_19", "hs03_20", "hs04_01", "hs04_02", "hs04_03", "hs04_04", "hs04_05", "hs04_06", "hs04_07", "hs04_08", "hs04_09", "hs04_10", "hs04_11", "hs04_12", "hs04_13", "hs04_14", "hs04_15", "hs04_16", "hs04_17", "hs04_18", "hs04_19", "hs04_20", "hs05_01", "hs05_02", "hs05_03", "hs05_04", "hs05_05", "hs05_06", "hs05_07", "hs05_08", "hs05_09", "hs05_10", "hs05_11", "hs05_12", "hs05_13", "hs05_14", "hs05_15", "hs05_16", "hs05_17", "hs05_18", "hs05_19", "hs05_20", "hs06_01", "hs06_02", "hs06_03", "hs06_04", "hs06_05", "hs06_06", "hs06_07", "hs06_08", "hs06_09", "hs06_10", "hs06_11", "hs06_12", "hs06_13", "hs06_14", "hs06_15", "hs06_16", "hs06_17", "hs06_18", "hs06_19", "hs06_20", "hs07_01", "hs07_02", "hs07_03", "hs07_04", "hs07_05", "hs07_06", "hs07_07", "hs07_08", "hs07_09", "hs07_10", "hs07_11", "hs07_12", "hs07_13", "hs07_14", "hs07_15", "hs07_16", "hs07_17", "hs07_18", "hs07_19", "hs07_20", "hs08_01", "hs08_02", "hs08_03", "hs08_04", "hs08_05", "hs08_06", "hs08_07", "hs08_08", "hs08_09", "hs08_10", "hs08_11", "hs08_12", "hs08_13", "hs08_14", "hs08_15", "hs08_16", "hs08_17", "hs08_18", "hs08_19", "hs08_20" } ;
		/// <summary>
		/// The container holding all the rows accessed by this accessor.
		/// </summary>
		public List<HamsterStatsRow> Rows = new List<HamsterStatsRow>();
		/// <summary>
		/// The constructor does nothing. Rows starts as the empty list set by its field
		/// initializer, so every lookup fails until rows are added.
		/// </summary>
		public HamsterStats() {	}

		public override void AddRowGeneric(System.Collections.Generic.List<string> input) {
			// Needs at least 25 entries, or the list indexer throws here uncaught. Each call
			// appends, so a row's position is its load order. That position must match its rowIds
			// value for the lookups to return the right row.
			Rows.Add(new HamsterStatsRow(input[0], input[1], input[2], input[3], input[4], input[5], input[6], input[7], input[8], input[9], input[10], input[11], input[12], input[13], input[14], input[15], input[16], input[17], input[18], input[19], input[20], input[21], input[22], input[23], input[24]));
		}

		public override void Clear()
		{
			// Needed before reloading. Because AddRowGeneric appends, a second load without Clear
			// puts the new rows at positions 160 and up, and the lookups keep returning the old
			// ones.
			Rows.Clear();
		}

		/// <summary>
		/// Resolves an ID string to a row through the enum. For example, "hs01_03" parses to 2 and
		/// returns Rows[2].
		/// </summary>
		public IGoogle2uRow GetGenRow(string in_RowString) {
			IGoogle2uRow tmpRow = null;
			try {
			    // Enum.Parse is case-sensitive here and also accepts a numeric string such as "7".
			    // The list's out-of-range exception and the null-input exception both derive from
			    // ArgumentException, so one catch handles a bad name, a null, and an index past
			    // the loaded rows.
			    tmpRow = Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
			}
			catch (System.ArgumentException)
			{
				// in_RowString is not a member of the rowIds enumeration.
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			// Returns null whenever the catch ran, so callers must check the result before using
			// it.
			return tmpRow;
		}

		public IGoogle2uRow GetGenRow(rowIds in_RowID)
		{
			// Holds null until the list lookup succeeds, so an index failure leaves null to
			// return.
			IGoogle2uRow tmpRow = null;
			try
			{
				// A rowIds value can exceed the loaded rows. For example, with only 40 rows
				// loaded, hs03_01 (40) is out of range, is caught and logged, and yields null. An
				// int cast to rowIds outside 0 to 159 is handled the same way.
				tmpRow = Rows[(int)in_RowID];
			}
			catch (System.ArgumentOutOfRangeException e)
			{
				// The message names the requested ID and includes the list's own error text.
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			return tmpRow;
		}

		/// <summary>
		/// Gives the same lookup as GetGenRow by enum, but returns the concrete row type so callers
		/// can read fields without a cast.
		/// </summary>
		public HamsterStatsRow GetRow(rowIds in_RowID)		{
			HamsterStatsRow tmpRow = null;
		try {
		    // Indexes Rows directly by the enum's value, so it depends on rows having been added
		    // in rowIds order.
		    tmpRow = Rows[(int)in_RowID];
		}
		catch (System.ArgumentOutOfRangeException e)
		        {
		          // Only a range error is caught here. A failed lookup logs and leaves tmpRow
		          // null.
		          Debug.LogError(in_RowID + " not found: " + e.Message);
		}
		// Null here means the ID's position is not filled in the current Rows list.
		return tmpRow;
	}
	/// <summary>
	/// Gives the same lookup as GetGenRow by string, but returns the concrete row type.
	/// </summary>
	public HamsterStatsRow GetRow(string in_RowString) {
		HamsterStatsRow tmpRow = null;
		try {
			// Follows the same parse rules as the generic string lookup: exact case, numeric
			// strings allowed, and range and null errors both caught as ArgumentException.
			tmpRow = Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
		}
		catch (System.ArgumentException)
		{
			// in_RowString is not a member of the rowIds enumeration.
			Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
		}
		// Returns null after any caught failure. An unknown ID and an unloaded row both look the
		// same to the caller.
		return tmpRow;
	}
}
}
