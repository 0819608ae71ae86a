/*
 * Manages free chests. Each chest row holds a cooldown in minutes, a list of item ids and matching
 * drop rates, and the saved next-open time decides whether a chest is available. Opening a chest
 * picks a weighted item, pushes the next time forward by the cooldown, grants the item and logs
 * it. LoadChestAd puts opening behind a rewarded ad, registering the ad handlers before starting
 * it. GetGameDataStats must run first so the table reference is set.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using Google2u;

public class ChestManager : MonoBehaviour
{
	[SerializeField]
	private FreeChestStats freeChestStats;

	public FreeChestStatsRow GetFreeChestStatsRow (string id)
	{
		return freeChestStats.GetRow (id);
	}

	public FreeChestStatsRow GetFreeChestStatsRow (FreeChestStats.rowIds id)
	{
		return freeChestStats.GetRow (id);
	}

	public void GetGameDataStats ()
	{
		if (freeChestStats == null)
			freeChestStats = gameObject.GetComponent <FreeChestStats>();
	}

	/// <summary>
	/// Rates and Items are parallel lists: the index ChooseWithRates picks from the rates selects
	/// the item id at the same position.
	/// </summary>
	public string PickRandomChestStatsRow (FreeChestStatsRow chestRow)
	{
		List<int> dropProb = chestRow.Rates;
		int idx = GameTools.ChooseWithRates (dropProb.ToArray ());
		return chestRow.Items [idx];
	}

	#region ///Cheset

	/// <summary>
	/// Sets the next-open time to now, so the chest is available at once.
	/// </summary>
	public void UnlockFreeChest (string chestId)
	{
		GameSave.GetInstance ().SetNextFreeChestTime (chestId, DateTime.UtcNow);
	}

	public DateTime ChestTime (string chestId)
	{
		FreeChestStatsRow chestRow = freeChestStats.GetRow (chestId);
		return GameSave.GetInstance ().NextFreeChestTime (chestId, chestRow.minutes);
	}

	/// <summary>
	/// Seconds until the chest opens, cut toward zero by the cast (90.7 gives 90), and negative
	/// once that time has passed.
	/// </summary>
	public int ChestTimeLeft (string chestId)
	{
		return (int)(ChestTime (chestId) - DateTime.UtcNow).TotalSeconds;
	}

	/// <summary>
	/// The cooldown restarts from now before the item is granted. Consumable rewards log one event
	/// per unit, so a QTY of 3 logs three times.
	/// </summary>
	public PackageItemStatsRow OpenFreeChest (string chestId)
	{
		FreeChestStatsRow chestRow = freeChestStats.GetRow (chestId);
		string itemId = PickRandomChestStatsRow (chestRow);
		PackageItemStatsRow reward = GamePrepareManager.Instance.IAPManager.packageItemStats.GetRow (itemId);

		GameSave.GetInstance ().SetNextFreeChestTime (chestId, DateTime.UtcNow.AddMinutes (chestRow.minutes));
		IAPManager.ReceiveItem (reward.Type, reward.SubType, reward.QTY);
		if (reward.Type == "Consumable") {
			for (int i = 0; i < reward.QTY; i++) {
				FlurryManager.LogConsumableChestClaimed (reward.SubType);
			}
		}

		return reward;
	}

	/// <summary>
	/// When offline it only shows a message. The reward handler opens the chest only if the ad
	/// reports a reward, and removes itself either way. The stop handler removes itself and
	/// preloads the placement. Closing the loading popup stops the ad event.
	/// </summary>
	public void LoadChestAd (string chestId, Action callback)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			GamePrepareManager.Instance.PopupController.PopMsg ("NO_INTERNET"); 
			return;
		}
		var chestRow = GetFreeChestStatsRow (chestId);
		Singleton <AdManager>.Instance.AddRewardCallback (chestRow.placementid, (bool rewarded) => {
			GamePrepareManager.Instance.PopupController.CloseLoading ();
			if (rewarded) {
				FlurryManager.LogFreeChestClaimed();
				var reward = OpenFreeChest (chestId);
				GamePrepareManager.Instance.PopupController.ReceiveFreeChestPopup (reward);
				callback.Invoke ();
			}
			Singleton <AdManager>.Instance.RemoveRewardCallback (chestRow.placementid);
		});
		Singleton <AdManager>.Instance.AddStopCallback (chestRow.placementid, () => {
			GamePrepareManager.Instance.PopupController.CloseLoading ();
			Singleton <AdManager>.Instance.RemoveStopCallback (chestRow.placementid);
			Singleton <AdManager>.Instance.PreloadEvent (chestRow.placementid);
		});

		GamePrepareManager.Instance.PopupController.PopAdLoading ((int id, GamePopup.PopupState state, int returnVal) => {
			if (state == GamePopup.PopupState.Closing) {
				Singleton <AdManager>.Instance.StopEvent (chestRow.placementid);
			}
		});
		Singleton <AdManager>.Instance.StartEvent (chestRow.placementid);
	}

	#endregion
}
