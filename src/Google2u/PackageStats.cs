/*
 * Turns spreadsheet rows that describe purchasable packages into typed objects and looks them up
 * by row key. The component receives each row as a list of cell strings through AddRowGeneric,
 * which builds a PackageStatsRow that trims the text cells, parses the flag and cost cells and
 * splits the item list. Rows are kept in arrival order and found by turning a rowIds member, or
 * its name, into a list index, so the load order must match the enum order. Each row also reports
 * its fields back as strings by column position or name for generic readers.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;

namespace Google2u
{
	// ROW
	[Serializable]
	public class PackageStatsRow : IGoogle2uRow
	{
		public string	ProductType;
		public bool	Limited;
		public bool	Consumable;
		public string	CostType;
		public float	Cost;
		public string	PriceString;
		public string	StoreId;
		public List<string> Items = new List<string>();
		public string	Popup;
		public string	Icon;
		public string	IconLable;
		public string	Title;
		public string	SuccessMsg;
		public bool	Highlight;
		

		/// <summary>
		/// The first argument, the row key, is not stored, and a row is identified only by its
		/// position in the component's Rows list. Each text argument must be non-null, because Trim
		/// on null throws.
		/// </summary>
		public PackageStatsRow(string _PACKAGE_ID, string _ProductType, string _Limited, string _Consumable, string _CostType, string _Cost, string _PriceString, string _StoreId, string _Items, string _Popup, string _Icon, string _IconLable, string _Title, string _SuccessMsg, string _Highlight)
		{
			ProductType = _ProductType.Trim();
			bool Limited_bool;
			// bool.TryParse accepts "true" or "false" in any letter case, with surrounding
			// whitespace. "1" or "yes" fails, is logged and leaves the field false, and Consumable
			// and Highlight follow the same rule.
			if (bool.TryParse(_Limited, out Limited_bool))
			{
				Limited = Limited_bool;
			} else {
				Debug.LogError("Failed To Convert Limited string: " + _Limited + " to bool");
			}
			bool Consumable_bool;
			if (bool.TryParse(_Consumable, out Consumable_bool))
			{
				Consumable = Consumable_bool;
			} else {
				Debug.LogError("Failed To Convert Consumable string: " + _Consumable + " to bool");
			}
			CostType = _CostType.Trim();
			float Cost_float;
			// The invariant culture makes "1.99" read as 1.99 whatever the device locale.
			// NumberStyles.Any also allows a sign and group separators, so "1,000" reads as 1000,
			// and on failure Cost stays 0.
			if (float.TryParse(_Cost, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out Cost_float))
			{
				Cost = Cost_float;
			} else {
				Debug.LogError("Failed To Convert Cost string: " + _Cost + " to float");
			}
			PriceString = _PriceString.Trim();
			StoreId = _StoreId.Trim();
			// Empty pieces are dropped before trimming, so "a||b" yields two items, while "a| |b"
			// keeps a middle piece that trims to an empty string. An empty cell leaves Items as
			// the empty list it was created with.
			var itemSplit = _Items.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for(var i = 0; i < itemSplit.Length; i++) {
				Items.Add(itemSplit[i].Trim());
			}
			Popup = _Popup.Trim();
			Icon = _Icon.Trim();
			IconLable = _IconLable.Trim();
			Title = _Title.Trim();
			SuccessMsg = _SuccessMsg.Trim();
			bool Highlight_bool;
			if (bool.TryParse(_Highlight, out Highlight_bool))
			{
				Highlight = Highlight_bool;
			} else {
				Debug.LogError("Failed To Convert Highlight string: " + _Highlight + " to bool");
			}
		}
		
		#region IGoogle2uRow implementation
		public int Length
		{
			get { return 14; }
		}
		
		public string this[int i] 
		{
			get { return GetStringDataByIndex(i); }
		}
		  
		/// <summary>
		/// Index order follows the constructor's field order, from 0 for ProductType through 13 for
		/// Highlight, and any other index falls through and returns an empty string. Cost and the
		/// flags use the default ToString, so Cost follows the current culture and the flags print
		/// "True" or "False".
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string ret = string.Empty;
			switch (index) {
				case 0:
				ret = ProductType.ToString();
				break;
				case 1:
				ret = Limited.ToString();
				break;
				case 2:
				ret = Consumable.ToString();
				break;
				case 3:
				ret = CostType.ToString();
				break;
				case 4:
				ret = Cost.ToString();
				break;
				case 5:
				ret = PriceString.ToString();
				break;
				case 6:
				ret = StoreId.ToString();
				break;
				case 7:
				// Rejoining with the split character gives "a|b" for the items "a" and "b",
				// without the padding or empty pieces of the source cell.
				ret = string.Join("|", Items);
				break;
				case 8:
				ret = Popup.ToString();
				break;
				case 9:
				ret = Icon.ToString();
				break;
				case 10:
				ret = IconLable.ToString();
				break;
				case 11:
				ret = Title.ToString();
				break;
				case 12:
				ret = SuccessMsg.ToString();
				break;
				case 13:
				ret = Highlight.ToString();
				break;
			}
			return ret;
		}
	   
		public string GetStringData(string colID)
		{
			string ret = string.Empty;
			switch (colID) {
				case "ProductType":
				ret = ProductType.ToString();
				break;
				case "Limited":
				ret = Limited.ToString();
				break;
				case "Consumable":
				ret = Consumable.ToString();
				break;
				case "CostType":
				ret = CostType.ToString();
				break;
				case "Cost":
				ret = Cost.ToString();
				break;
				case "PriceString":
				ret = PriceString.ToString();
				break;
				case "StoreId":
				ret = StoreId.ToString();
				break;
				case "Items":
				ret = string.Join("|", Items);
				break;
				case "Popup":
				ret = Popup.ToString();
				break;
				case "Icon":
				ret = Icon.ToString();
				break;
				case "IconLable":
				ret = IconLable.ToString();
				break;
				case "Title":
				ret = Title.ToString();
				break;
				case "SuccessMsg":
				ret = SuccessMsg.ToString();
				break;
				case "Highlight":
				ret = Highlight.ToString();
				break;
			}
			return ret;
		}
		#endregion
		
		#region Serialized Methods
		public override string ToString()
		{
			string ret = string.Empty;
			ret += "{ProductType : " + ProductType.ToString() + "} ";
			ret += "{Limited : " + Limited.ToString() + "} ";
			ret += "{Consumable : " + Consumable.ToString() + "} ";
			ret += "{CostType : " + CostType.ToString() + "} ";
			ret += "{Cost : " + Cost.ToString() + "} ";
			ret += "{PriceString : " + PriceString.ToString() + "} ";
			ret += "{StoreId : " + StoreId.ToString() + "} ";
			ret += "{Items : " + string.Join("|", Items) + "} ";
			ret += "{Popup : " + Popup.ToString() + "} ";
			ret += "{Icon : " + Icon.ToString() + "} ";
			ret += "{IconLable : " + IconLable.ToString() + "} ";
			ret += "{Title : " + Title.ToString() + "} ";
			ret += "{SuccessMsg : " + SuccessMsg.ToString() + "} ";
			ret += "{Highlight : " + Highlight.ToString() + "} ";
			return ret;
		}
		#endregion
	}
	
	// COMPONENT
	public class PackageStats: Google2uComponentBase, IGoogle2uDB
	{
	
		/// <summary>
		/// Keys in the same order as rowIds: entry N here, enum value N and Rows[N] must all name
		/// the same package. A key change therefore needs matching edits to both lists and to the
		/// sheet order.
		/// </summary>
		public string[] rowNames = { 
			"gem_chest1", 
			"gemproduct1", 
			"gemproduct2", 
			"gemproduct3", 
			"gemproduct4", 
			"gemproduct5", 
			"gemproduct6", 
			"coin_chest1", 
			"coinproduct1", 
			"coinproduct2", 
			"coinproduct3", 
			"coinproduct4", 
			"coinproduct5", 
			"coinproduct6", 
			"refillstamina01", 
			"refill", 
			"unlock_hearts", 
			"unlimitedstamina", 
			"free_chest", 
			"hamsterdeal1", 
			"sidekickdeal1", 
			"powerupdeal1", 
			"chest_items"
		};
	   
		// Row ID	
		public enum rowIds
		{
			gem_chest1,
			gemproduct1,
			gemproduct2,
			gemproduct3,
			gemproduct4,
			gemproduct5,
			gemproduct6,
			coin_chest1,
			coinproduct1,
			coinproduct2,
			coinproduct3,
			coinproduct4,
			coinproduct5,
			coinproduct6,
			refillstamina01,
			refill,
			unlock_hearts,
			unlimitedstamina,
			free_chest,
			hamsterdeal1,
			sidekickdeal1,
			powerupdeal1,
			chest_items
		};
	
		// list of rows
		public List<PackageStatsRow> Rows = new List<PackageStatsRow>();

		#region Main Interface	   
	   
		/// <summary>
		/// Needs at least fifteen cells with the key first, and a shorter list throws from the
		/// indexer before anything is added. Rows only grows, so Clear must run before a reload or
		/// lookups keep reaching the earlier rows.
		/// </summary>
		public override void AddRowGeneric(List<string> input)
		{
			Rows.Add(new PackageStatsRow(input[0],input[1],input[2],input[3],input[4],input[5],input[6],input[7],input[8],input[9],input[10],input[11],input[12],input[13],input[14]));
		}

		public override void Clear()
		{
			Rows.Clear();
		}

		public IGoogle2uRow GetGenRow(string in_RowString) 
		{
			IGoogle2uRow result = null;
			try {
				// Enum.Parse is case-sensitive and also accepts digits, so "3" reads Rows[3]. The
				// catch also covers ArgumentNullException and ArgumentOutOfRangeException, since
				// both are ArgumentExceptions, so a null key or a valid name with no loaded row
				// also logs this message and yields null.
				result = Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
			} catch (ArgumentException)	{
				UnityEngine.Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return result;
		}

		public IGoogle2uRow GetGenRow(rowIds in_RowID) 
		{
			IGoogle2uRow result = null;
			try {
				// A position whose row is not loaded is logged here and null is returned.
				result = Rows[(int)in_RowID];
			} catch (ArgumentOutOfRangeException e) {
				UnityEngine.Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			return result;
		}
		
		public PackageStatsRow GetRow(rowIds in_RowID) 
		{
			PackageStatsRow result = null;
			try {
				result = Rows[(int)in_RowID];
			} catch (ArgumentOutOfRangeException e) {
				UnityEngine.Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			return result;
		}
		
		public PackageStatsRow GetRow(string in_RowString)
		{
			PackageStatsRow result = null;
			try {
				// Uses the same lookup and failure handling as the string GetGenRow, but returns
				// the concrete row type so fields need no cast.
				result = Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
			} catch (ArgumentException) {
				UnityEngine.Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return result;
		}
		#endregion
	}
}
