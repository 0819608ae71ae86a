/*
 * Stores upgrade rows for five tracks of twenty levels each, filled at runtime rather than in a
 * constructor. AddRowGeneric turns one list of eleven strings into a row and appends it, and Clear
 * empties the list. Rows must therefore be loaded in rowIds order for lookups to land on the right
 * entry. Lookups by enum value or by name are converted into a list index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Google2u
{
	public class UpgradesStats : Google2uComponentBase, IGoogle2uDB
	{
		/// <summary>
		/// The 100 ids run in blocks of twenty: LIFE from 0, SEED from 20, MAGNET from 40, DASH
		/// from 60 and KATA from 80, so SEED_05 is 24.
		/// </summary>
		public enum rowIds
		{
			LIFE_01,
			LIFE_02,
			LIFE_03,
			LIFE_04,
			LIFE_05,
			LIFE_06,
			LIFE_07,
			LIFE_08,
			LIFE_09,
			LIFE_10,
			LIFE_11,
			LIFE_12,
			LIFE_13,
			LIFE_14,
			LIFE_15,
			LIFE_16,
			LIFE_17,
			LIFE_18,
			LIFE_19,
			LIFE_20,
			SEED_01,
			SEED_02,
			SEED_03,
			SEED_04,
			SEED_05,
			SEED_06,
			SEED_07,
			SEED_08,
			SEED_09,
			SEED_10,
			SEED_11,
			SEED_12,
			SEED_13,
			SEED_14,
			SEED_15,
			SEED_16,
			SEED_17,
			SEED_18,
			SEED_19,
			SEED_20,
			MAGNET_01,
			MAGNET_02,
			MAGNET_03,
			MAGNET_04,
			MAGNET_05,
			MAGNET_06,
			MAGNET_07,
			MAGNET_08,
			MAGNET_09,
			MAGNET_10,
			MAGNET_11,
			MAGNET_12,
			MAGNET_13,
			MAGNET_14,
			MAGNET_15,
			MAGNET_16,
			MAGNET_17,
			MAGNET_18,
			MAGNET_19,
			MAGNET_20,
			DASH_01,
			DASH_02,
			DASH_03,
			DASH_04,
			DASH_05,
			DASH_06,
			DASH_07,
			DASH_08,
			DASH_09,
			DASH_10,
			DASH_11,
			DASH_12,
			DASH_13,
			DASH_14,
			DASH_15,
			DASH_16,
			DASH_17,
			DASH_18,
			DASH_19,
			DASH_20,
			KATA_01,
			KATA_02,
			KATA_03,
			KATA_04,
			KATA_05,
			KATA_06,
			KATA_07,
			KATA_08,
			KATA_09,
			KATA_10,
			KATA_11,
			KATA_12,
			KATA_13,
			KATA_14,
			KATA_15,
			KATA_16,
			KATA_17,
			KATA_18,
			KATA_19,
			KATA_20
		}

		/// <summary>
		/// Names are listed in the same order as rowIds, one per row.
		/// </summary>
		public string[] rowNames = new string[]
		{
			"LIFE_01", 
			"LIFE_02", 
			"LIFE_03", 
			"LIFE_04", 
			"LIFE_05", 
			"LIFE_06", 
			"LIFE_07", 
			"LIFE_08", 
			"LIFE_09", 
			"LIFE_10", 
			"LIFE_11", 
			"LIFE_12", 
			"LIFE_13", 
			"LIFE_14", 
			"LIFE_15", 
			"LIFE_16", 
			"LIFE_17", 
			"LIFE_18", 
			"LIFE_19", 
			"LIFE_20", 
			"SEED_01", 
			"SEED_02", 
			"SEED_03", 
			"SEED_04", 
			"SEED_05", 
			"SEED_06", 
			"SEED_07", 
			"SEED_08", 
			"SEED_09", 
			"SEED_10", 
			"SEED_11", 
			"SEED_12", 
			"SEED_13", 
			"SEED_14", 
			"SEED_15", 
			"SEED_16", 
			"SEED_17", 
			"SEED_18", 
			"SEED_19", 
			"SEED_20", 
			"MAGNET_01", 
			"MAGNET_02", 
			"MAGNET_03", 
			"MAGNET_04", 
			"MAGNET_05", 
			"MAGNET_06", 
			"MAGNET_07", 
			"MAGNET_08", 
			"MAGNET_09", 
			"MAGNET_10", 
			"MAGNET_11", 
			"MAGNET_12", 
			"MAGNET_13", 
			"MAGNET_14", 
			"MAGNET_15", 
			"MAGNET_16", 
			"MAGNET_17", 
			"MAGNET_18", 
			"MAGNET_19", 
			"MAGNET_20", 
			"DASH_01", 
			"DASH_02", 
			"DASH_03", 
			"DASH_04", 
			"DASH_05", 
			"DASH_06", 
			"DASH_07", 
			"DASH_08", 
			"DASH_09", 
			"DASH_10", 
			"DASH_11", 
			"DASH_12", 
			"DASH_13", 
			"DASH_14", 
			"DASH_15", 
			"DASH_16", 
			"DASH_17", 
			"DASH_18", 
			"DASH_19", 
			"DASH_20", 
			"KATA_01", 
			"KATA_02", 
			"KATA_03", 
			"KATA_04", 
			"KATA_05", 
			"KATA_06", 
			"KATA_07", 
			"KATA_08", 
			"KATA_09", 
			"KATA_10", 
			"KATA_11", 
			"KATA_12", 
			"KATA_13", 
			"KATA_14", 
			"KATA_15", 
			"KATA_16", 
			"KATA_17", 
			"KATA_18", 
			"KATA_19", 
			"KATA_20"
		};

		public List<UpgradesStatsRow> Rows = new List<UpgradesStatsRow>();

		/// <summary>
		/// input needs at least eleven entries; a shorter list throws ArgumentOutOfRangeException
		/// before anything is added. Each call appends, so a row's position in Rows is the order in
		/// which it was loaded.
		/// </summary>
		public override void AddRowGeneric(List<string> input)
		{
			this.Rows.Add(new UpgradesStatsRow(input[0], input[1], input[2], input[3], input[4], input[5], input[6], input[7], input[8], input[9], input[10]));
		}

		public override void Clear()
		{
			// After Clear, every lookup logs an error and returns null until rows are loaded
			// again.
			this.Rows.Clear();
		}

		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			IGoogle2uRow iGoogle2uRow = null;
			try
			{
				// A name such as "DASH_03" parses to 62 and reads Rows[62]; an unknown name and an
				// index past the loaded rows both raise ArgumentException subtypes, so each is
				// logged and null is returned.
				iGoogle2uRow = this.Rows[(int)Enum.Parse(typeof(UpgradesStats.rowIds), in_RowString)];
			}
			catch (ArgumentException)
			{
				UnityEngine.Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return iGoogle2uRow;
		}

		public IGoogle2uRow GetGenRow(UpgradesStats.rowIds in_RowID)
		{
			IGoogle2uRow iGoogle2uRow = null;
			try
			{
				// An ID at or above Rows.Count, as before the table is loaded, is logged here and
				// null is returned.
				iGoogle2uRow = this.Rows[(int)in_RowID];
			}
			catch (ArgumentOutOfRangeException ex)
			{
				UnityEngine.Debug.LogError(in_RowID + " not found: " + ex.Message);
			}
			return iGoogle2uRow;
		}

		public UpgradesStatsRow GetRow(UpgradesStats.rowIds in_RowID)
		{
			UpgradesStatsRow result = null;
			try
			{
				// KATA_20 reads Rows[99], so it resolves only once all 100 rows are loaded.
				result = this.Rows[(int)in_RowID];
			}
			catch (ArgumentOutOfRangeException ex)
			{
				UnityEngine.Debug.LogError(in_RowID + " not found: " + ex.Message);
			}
			return result;
		}

		public UpgradesStatsRow GetRow(string in_RowString)
		{
			UpgradesStatsRow result = null;
			try
			{
				// This uses the same parse as GetGenRow, but returns the UpgradesStatsRow type so
				// callers need no cast.
				result = this.Rows[(int)Enum.Parse(typeof(UpgradesStats.rowIds), in_RowString)];
			}
			catch (ArgumentException)
			{
				UnityEngine.Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return result;
		}
	}
}
