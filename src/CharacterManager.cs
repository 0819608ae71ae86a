/*
 * Resolves hamster and sidekick data by combining stat tables with saved progress. Ids are built
 * as a prefix plus a two-digit number, and level rows add an underscore and a two-digit level. A
 * row counts as present only when that string names a member of the table's rowIds enum.
 * GetGameDataStats has to run first so the table references are set. The unlock checks raise
 * automatically unlocked level-0 entries to level 1 and save them. The upgrade methods price a
 * first purchase from priceStats and later levels from the current level row, charge currency
 * through GamePrepareManager, and only then raise the saved level. The popup methods save data
 * when their popup closes.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Google2u;
using MiniJSON;

public class CharacterManager : MonoBehaviour
{
	/// <summary>
	/// Result of GetCharState: DISABLE for unavailable entries, SELECTABLE for automatic unlocks,
	/// UNLOCKED once the rank requirement is met, and LOCKED otherwise.
	/// </summary>
	public enum CharState
	{
		LOCKED,
		UNLOCKED,
		SELECTABLE,
		DISABLE
	}

	public HamsterStats hamsterStats;
	public SkillStats skillStats;
	public SideKickStats sidekickStats;
	public PriceStats priceStats;

	/// <summary>
	/// Refilled by each ShowSideKickPopup call with the current sidekick rows, then handed to the
	/// popup.
	/// </summary>
	[SerializeField]
	private SideKickStatsRow[] sidekickDataList;

	/// <summary>
	/// Id returned by PopImmediate for the sidekick popup; CloseSideKickPopup and
	/// ShowSideKickUpgradePopup use it to reach that popup.
	/// </summary>
	private int selectPopupId;
	private int upgradPopupId;

	private int targetUpgradeIdx;

	/// <summary>
	/// Looks up on the same GameObject any table reference that is still unassigned. Later lookups
	/// read these fields, so this must run before them.
	/// </summary>
	public void GetGameDataStats ()
	{
		if (hamsterStats == null)
			hamsterStats = GetComponent <HamsterStats>();
		if (skillStats == null)
			skillStats = GetComponent <SkillStats>();

		if (sidekickStats == null)
			sidekickStats = GetComponent <SideKickStats>();
		if (priceStats == null)
			priceStats = GetComponent <PriceStats>();
	}

	/// <summary>
	/// The checks run in order, so an unavailable entry is DISABLE whatever its unlock type. For a
	/// RANK entry with UnlockVal 5, player rank 4 gives LOCKED and rank 5 gives UNLOCKED. Any other
	/// unlock type falls through to LOCKED.
	/// </summary>
	public CharState GetCharState (string id)
	{
		var chRow = priceStats.GetRow (id);
		if (!chRow.Available)
			return CharState.DISABLE;
		if (chRow.UnlockType == "AUTO")
			return CharState.SELECTABLE;
		if (chRow.UnlockType == "RANK" && GameSave.GetInstance ().PlayerRank >= chRow.UnlockVal) {
			return CharState.UNLOCKED;
		}
		return CharState.LOCKED;
	}

	/// <summary>
	/// Formats with at least two digits: 3 becomes hs03 and 12 becomes hs12.
	/// </summary>
	public static string GetHamsterID (int id)
	{
		return "hs" + id.ToString ("00");
	}

	/// <summary>
	/// Appends the two-digit level: id 3 at level 2 gives hs03_02.
	/// </summary>
	public static string GetHamsterLevelID (int id, int level)
	{
		return GetHamsterID (id) + "_" + level.ToString ("00");
	}

	public static string GetHamsterLevelID (string id, int level)
	{
		return id + "_" + level.ToString ("00");
	}

	public static bool IsHamsterDefined (int id, int level)
	{
		var retId = GetHamsterLevelID (id, level);
		return IsHamsterDefined (retId);
	}

	public static bool IsHamsterDefined (string id, int level)
	{
		var retId = GetHamsterLevelID (id, level);
		return IsHamsterDefined (retId);
	}

	/// <summary>
	/// True only when the id exactly matches a member name of the HamsterStats rowIds enum.
	/// </summary>
	public static bool IsHamsterDefined (string id)
	{
		return Enum.IsDefined (typeof(HamsterStats.rowIds), id);
	}

	/// <summary>
	/// Walks the saved hamster entries and raises each level-0 entry whose state is SELECTABLE to
	/// level 1. The data is saved only if something changed; otherwise callback receives true at
	/// once. Levels are read through Convert.ToInt32 because the saved values are held as objects.
	/// </summary>
	public void CheckUnlockHamster (GameDelegate.BoolDelegate callback)
	{
		var hamsterData = GameSave.GetInstance ().GetHamsterData ();
		var retData = new Dictionary<string, object> ();

		bool changed = false;
		CharState state;
		foreach (var key in hamsterData.Keys) {
			var data = hamsterData [key] as Dictionary<string, object>;
			int level = Convert.ToInt32 (data [GameSave.SUBKEY_LEVEL]);
			if (level == 0) {
				state = GetCharState (key);
				if (state == CharState.SELECTABLE) {
					data [GameSave.SUBKEY_LEVEL] = 1;
					changed = true;
				}
			}
			retData.Add (key, data);
		}
		if (changed) {
			GameSave.GetInstance ().SetHamsterData (retData, callback);
		} else {
			callback (true);
		}
	}

	public HamsterStatsRow GetSelectedHamsterStatsRow ()
	{
		return GetHamsterStatsRow (GameSave.GetInstance ().SelectedHamster);
	}

	public HamsterStatsRow GetHamsterStatsRow (int hID)
	{
		return GetHamsterStatsRow (GetHamsterID (hID));
	}

	/// <summary>
	/// Saved level 0 is raised to 1, so an unowned hamster resolves to its first-level row. Returns
	/// null when no row exists for that id and level.
	/// </summary>
	public HamsterStatsRow GetHamsterStatsRow (string hID)
	{
		var level = Mathf.Max (1, GameSave.GetInstance ().GetHamsterLevel (hID));
		if (IsHamsterDefined (hID, level)) {
			string retId = GetHamsterLevelID (hID, level);
			return hamsterStats.GetRow (retId);
		}

		return null;
	}

	/// <summary>
	/// Scans ids 1, 2, 3 and so on until an id has no level-1 row, so the numbering must have no
	/// gaps. Each hamster contributes the row for its saved level, and the whole call returns null
	/// if any of those rows is missing.
	/// </summary>
	public HamsterStatsRow[] GetHamsterStatsRowList ()
	{
		List<HamsterStatsRow> ret = new List<HamsterStatsRow> ();
		for (int i = 1; IsHamsterDefined (i, 1); i++) {
			var row = GetHamsterStatsRow (i);
			if (row != null) {
				ret.Add (row);
			} else {
				return null;
			}
		}
		return ret.ToArray ();
	}

	/// <summary>
	/// Level 0 means a purchase priced from priceStats, in gems or in the row's own currency.
	/// Otherwise the next level must be defined, and the price is the current level row's upgrade
	/// cost, so going from level 2 to 3 reads the _02 row. If the player can afford it, currency is
	/// spent first and the saved level is raised only after that succeeds. A shortfall shows a
	/// popup and reports false.
	/// </summary>
	public void UpgradeHamster (string id, bool useGem, GameDelegate.BoolDelegate callback)
	{
		int level = GameSave.GetInstance ().GetHamsterLevel (id);
		Debug.Log ("UpgradeHamster:" + id + " level:" + level);
		if (level == 0) {
			var iRow = GamePrepareManager.Instance.CharacterManager.priceStats.GetRow (id);
			GameCurrency gc = useGem ? GameCurrency.GEM : iRow.CostType.ParseTo<GameCurrency> ();
			int gVal = useGem ? iRow.Gem : iRow.CostVal;
			Debug.Log ("UpgradeHamster:" + id + " cost:" + gVal + " currency:" + gc.GetName ());
			if (GameSave.GetInstance ().GetCurrency (gc) >= gVal) {
				GamePrepareManager.Instance.UseCurrencyWithLoading (gc, gVal, (bool success) => {
					if (success) {
						GameSave.GetInstance ().UpgradeHamster (id, callback);
						FlurryManager.LogCharacterPurchased (id, gc.GetName ());
					} else {
						callback.Invoke (success);
					}
				});
				

			} else {
				GamePrepareManager.Instance.PopupController.PopNotEnoughCurrency (gc, gVal);
				callback (false);
			}		
		} else {
			if (IsHamsterDefined (id, level + 1)) {
			
				string retId = GetHamsterLevelID (id, level);
				var statsRow = GamePrepareManager.Instance.CharacterManager.hamsterStats.GetRow (retId);
				GameCurrency gc = useGem ? GameCurrency.GEM : statsRow.CostType.ParseTo<GameCurrency> ();
				int gVal = useGem ? statsRow.GemUpgrade : statsRow.UpgradeCost;

				Debug.Log ("UpgradeHamster:" + id + " cost:" + gVal + " currency:" + gc.GetName ());
				if (GameSave.GetInstance ().GetCurrency (gc) >= gVal) {
					GamePrepareManager.Instance.UseCurrencyWithLoading (gc, gVal, (bool success) => {
						if (success) {
							GameSave.GetInstance ().UpgradeHamster (id, callback);
							FlurryManager.LogCharacterUpgraded (id, level + 1, gc.GetName ());
						} else {
							callback.Invoke (success);
						}
					});

				} else {
					GamePrepareManager.Instance.PopupController.PopNotEnoughCurrency (gc, gVal);
					callback (false);
				}
			}
		}
	}

	public static bool IsSkillDefined (string id)
	{
		return Enum.IsDefined (typeof(SkillStats.rowIds), id);
	}

	/// <summary>
	/// Returns null for ids that are not skill rows rather than querying the table.
	/// </summary>
	public SkillStatsRow GetSkillStatsRow (string sID)
	{
		if (IsSkillDefined (sID)) {
			return skillStats.GetRow (sID);
		}	
		return null;
	}

	/// <summary>
	/// Same two-digit scheme as hamsters with the sk prefix: 1 becomes sk01, and level 3 of it
	/// becomes sk01_03.
	/// </summary>
	public static string GetSideKickID (int id)
	{
		return "sk" + id.ToString ("00");
	}

	public static string GetSideKickLevelID (int id, int level)
	{
		return GetSideKickID (id) + "_" + level.ToString ("00");
	}

	public static string GetSideKickLevelID (string id, int level)
	{
		return id + "_" + level.ToString ("00");
	}

	public static bool IsSideKickDefined (int id, int level)
	{
		var retId = GetSideKickLevelID (id, level);
		return IsSideKickDefined (retId);
	}

	public static bool IsSideKickDefined (string id, int level)
	{
		var retId = GetSideKickLevelID (id, level);
		return IsSideKickDefined (retId);
	}

	public static bool IsSideKickDefined (string id)
	{
		return Enum.IsDefined (typeof(SideKickStats.rowIds), id);
	}

	/// <summary>
	/// Applies the same level-0 to level-1 promotion as CheckUnlockHamster to the saved sidekick
	/// entries.
	/// </summary>
	public void CheckUnlockSideKick (GameDelegate.BoolDelegate callback)
	{
		var sideKickData = GameSave.GetInstance ().GetSidekickData ();
		var retData = new Dictionary<string, object> ();

		bool changed = false;
		CharState state;
		foreach (var key in sideKickData.Keys) {
			var data = sideKickData [key] as Dictionary<string, object>;
			int level = Convert.ToInt32 (data [GameSave.SUBKEY_LEVEL]);
			if (level == 0) {
				state = GetCharState (key);
				if (state == CharState.SELECTABLE) {
					data [GameSave.SUBKEY_LEVEL] = 1;
					changed = true;
				}
			}
			retData.Add (key, data);
		}
		if (changed) {
			Debug.Log ("CheckUnlockSideKick:" + JSONUtil.Serialize (retData));
			GameSave.GetInstance ().SetSidekickData (retData, callback);
		} else {
			callback (true);
		}
	}

	public SideKickStatsRow GetSelectedSideKickStatsRow ()
	{
		return GetSideKickStatsRow (GameSave.GetInstance ().SelectedSidekick);
	}

	public SideKickStatsRow GetSideKickStatsRow (int sID)
	{
		return GetSideKickStatsRow (GetSideKickID (sID));
	}

	/// <summary>
	/// As with hamsters, an unowned sidekick resolves to its level-1 row.
	/// </summary>
	public SideKickStatsRow GetSideKickStatsRow (string sID)
	{
		var level = Mathf.Max (1, GameSave.GetInstance ().GetSidekickLevel (sID));
		if (IsSideKickDefined (sID, level)) {
			string retId = GetSideKickLevelID (sID, level);
			return sidekickStats.GetRow (retId);
		}
		return null;
	}

	/// <summary>
	/// Same gap-free scan as GetHamsterStatsRowList; its result is what ShowSideKickPopup hands to
	/// the popup.
	/// </summary>
	public SideKickStatsRow[] GetSideKickStatsRowList ()
	{
		List<SideKickStatsRow> ret = new List<SideKickStatsRow> ();
		for (int i = 1; IsSideKickDefined (i, 1); i++) {
			var row = GetSideKickStatsRow (i);
			if (row != null) {
				ret.Add (row);
			} else {
				return null;
			}
		}
		return ret.ToArray ();
	}

	/// <summary>
	/// Follows the same purchase-or-upgrade rules as UpgradeHamster. The returned bool is false on
	/// every path, so the outcome reaches the caller only through callback.
	/// </summary>
	public bool UpgradeSideKick (string id, bool useGem, GameDelegate.BoolDelegate callback)
	{
		int level = GameSave.GetInstance ().GetSidekickLevel (id);
		Debug.Log ("UpgradeSideKick level:" + level);
		if (level == 0) {
			var iRow = GamePrepareManager.Instance.CharacterManager.priceStats.GetRow (id);
			GameCurrency gc = useGem ? GameCurrency.GEM : iRow.CostType.ParseTo<GameCurrency> ();
			int gVal = useGem ? iRow.Gem : iRow.CostVal;
			Debug.Log ("UpgradeHamster:" + id + " cost:" + gVal + " currency:" + gc.GetName ());
			if (GameSave.GetInstance ().GetCurrency (gc) >= gVal) {
				GamePrepareManager.Instance.UseCurrencyWithLoading (gc, gVal, (bool success) => {
					Debug.Log ("UpgradeSideKick UseCurrencyWithLoading:" + success);
					if (success) {
						GameSave.GetInstance ().UpgradeSidekick (id, callback);
						FlurryManager.LogSidekickPurchased (id, gc.GetName ());
					} else {
						callback.Invoke (success);
					}
				});
			} else {
				GamePrepareManager.Instance.PopupController.PopNotEnoughCurrency (gc, gVal);
				callback (false);
			}		
		} else {
			if (IsSideKickDefined (id, level + 1)) {
				string retId = GetSideKickLevelID (id, level);
				var statsRow = GamePrepareManager.Instance.CharacterManager.sidekickStats.GetRow (retId);
				GameCurrency gc = useGem ? GameCurrency.GEM : statsRow.CostType.ParseTo<GameCurrency> ();
				int gVal = useGem ? statsRow.GemUpgrade : statsRow.UpgradeCost;

				Debug.Log ("UpgradeHamster:" + id + " cost:" + gVal + " currency:" + gc.GetName ());
				if (GameSave.GetInstance ().GetCurrency (gc) >= gVal) {
					GamePrepareManager.Instance.UseCurrencyWithLoading (gc, gVal, (bool success) => {
						if (success) {
							GameSave.GetInstance ().UpgradeSidekick (id, callback);
							FlurryManager.LogSidekickUpgraded (id, level + 1, gc.GetName ());
						} else {
							callback.Invoke (success);
						}
					});
				} else {
					GamePrepareManager.Instance.PopupController.PopNotEnoughCurrency (gc, gVal);
					callback (false);
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Queues the hamster popup behind any that are open. When it starts closing, hamster data is
	/// saved and then callback runs.
	/// </summary>
	internal void ShowHamsterPopup (Action callback = null)
	{
		var data = new Hashtable ();
		data.Add (GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Hamster);
		data.Add (GamePopup.POPUP_KEY.SHOW_BANNER, true);
		GamePrepareManager.Instance.PopupController.AddToQueue (data, (targetId, state, returnVal) => {
			if (state == GamePopup.PopupState.Closing) {
				GameSave.GetInstance ().SaveHamsterData ();
				if (callback != null) {
					callback.Invoke ();
				}
			}
		});
	}

	/// <summary>
	/// Refreshes the sidekick rows and opens the popup at once rather than queuing it, keeping its
	/// id. The tutorial key is added only when requested, and sidekick data is saved as the popup
	/// closes.
	/// </summary>
	internal void ShowSideKickPopup (bool tutorial = false, Action callback = null)
	{
		sidekickDataList = GetSideKickStatsRowList ();
		var data = new Hashtable ();
		data.Add (GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.SideKick);
		data.Add (GamePopup.POPUP_KEY.SHOW_BANNER, true);
		data.Add (GamePopup.POPUP_KEY.SIDEKICK_DATA, sidekickDataList);
		if (tutorial) {
			data.Add (GamePopup.POPUP_KEY.TUTORIAL, true);
		}
		selectPopupId = GamePrepareManager.Instance.PopupController.PopImmediate (data, (targetId, state, returnVal) => {
			if (state == GamePopup.PopupState.Closing) {
				GameSave.GetInstance ().SaveSidekickData ();
				if (callback != null) {
					callback.Invoke ();
				}
			}
		});
	}

	public void CloseSideKickPopup ()
	{
		GamePrepareManager.Instance.PopupController.CloseByID (selectPopupId);
	}

	#region SideKickPopup
	private void OnSelectSideKick (int intValue)
	{
	}

	/// <summary>
	/// Forwards the selection only when the last popup shown is of the sidekick type, because the
	/// cast assumes selectPopupId names that popup.
	/// </summary>
	public void ShowSideKickUpgradePopup (int intValue)
	{
		GamePopup.PopupType popupType = GamePrepareManager.Instance.PopupController.GetLastPopupType ();
		if (popupType == GamePopup.PopupType.SideKick) {
			var sidekickPopup = (GamePopup.SideKickPopup)GamePrepareManager.Instance.PopupController.GetPopupByID (selectPopupId);
			sidekickPopup.SelectSideKick (intValue);
		}
	}
	#endregion
}
