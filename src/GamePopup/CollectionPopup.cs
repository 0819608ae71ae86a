/*
 * This popup shows a horizontally scrolling grid of collection rows, one cell per
 * CollectionStatsRow from the DATA_LIST entry. Cells are created once and reused when
 * UpdateCellData refreshes them. Each cell is filled from the collection manager's people data and
 * the saved reward flag. Clicking a cell forwards its index through the callback, and
 * GetCollection maps that index back to its row. Left and right arrows are shown or hidden from
 * the scroll position after each drag and when the pop ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GamePopup
{
	public class CollectionPopup :BasicPopup
	{	
		public UIPanel[] subPanels;
		public UIGrid uiGrid;
		public CollectionTableCell cellPefabs;
		public UIScrollView scrollView;
		public UISprite sp_leftArrow;
		public UISprite sp_rightArrow;

		List<CollectionTableCell> cellList;
		[SerializeField]
		private Google2u.CollectionStatsRow[] collectionDataList;

		public override PopupType GetPopupType()
		{
			return PopupType.Collection;
		}
		protected override void OnEnable()
		{
			base.OnEnable ();
			scrollView.onDragFinished = OnDragFinished;
		}
		protected override void OnDisable()
		{
			base.OnDisable ();
		}
		/// <summary>
		/// Worked through: with content bounds 2000 wide, the right arrow shows while the view has
		/// moved left less than 1118. The left arrow shows once it has moved more than 20 left.
		/// </summary>
		private void OnDragFinished()
		{
			if(-scrollView.transform.localPosition.x < (scrollView.bounds.size.x - 862 - 20)){
				sp_rightArrow.enabled = true;
			}else{
				sp_rightArrow.enabled = false;
			}
			if(scrollView.transform.localPosition.x < -20){
				sp_leftArrow.enabled = true;
			}else{
				sp_leftArrow.enabled = false;
			}
		}
		/// <summary>
		/// Sub-panels are stacked just above the popup: depth 10 with two sub-panels gives them 11
		/// and 12.
		/// </summary>
		public override void SetPopupDepth(int depth)
		{
			base.SetPopupDepth (depth);
			for(int i=0; i<subPanels.Length; i++){
				subPanels[i].depth = depth + i + 1;
			}
		}
		public override void SetPopupData (int pId, Hashtable pPopupData, PopupController pController,PopupCallback pCallback)
		{
			base.SetPopupData (pId, pPopupData, pController, pCallback);
			SetupCellData((Google2u.CollectionStatsRow[])pPopupData[POPUP_KEY.DATA_LIST]);
		}
		/// <summary>
		/// The arrows are refreshed before the view is moved by SetDragAmount.
		/// </summary>
		public override void EndPop()
		{
			base.EndPop ();
			OnDragFinished();
			scrollView.SetDragAmount(-900, 0, false);
		}
		/// <summary>
		/// Starting a fresh cell list means this first fill instantiates every cell; later
		/// UpdateCellData calls reuse them.
		/// </summary>
		private void SetupCellData(Google2u.CollectionStatsRow[] cDataList)
		{
			this.collectionDataList = cDataList;
			cellList = new List<CollectionTableCell>();

			UpdateCellData();
		}
		public void UpdateCellData()
		{
			Transform parent = uiGrid.transform;
			for(int i=0; i<collectionDataList.Length; i++){
				CollectionTableCell cell;
				if(i < cellList.Count){
					cell = cellList[i];
				}else{
					cell = GameObject.Instantiate(cellPefabs);
					cell.cachedTransform.parent = parent;
					cell.cachedTransform.localScale = Vector3.one;
					cell.OnClickSelect = HandleSelectCollection;
					cellList.Add(cell);
				}
				SetupCell(cell, i, collectionDataList[i]);
			}
			uiGrid.repositionNow = true;
		}
		/// <summary>
		/// TARGETS is a comma-separated list of character ids; the people rows and collect flags
		/// are fetched for the same ids, so they line up by index.
		/// </summary>
		private void SetupCell(CollectionTableCell cell, int idx, Google2u.CollectionStatsRow data)
		{
			string[] characterIDs = data.TARGETS.Split(',');
			cell.SetupCell(idx, GamePrepareManager.GetPriceString(data.REWARD_TYPE, data.REWARD_VAL), 
				GamePrepareManager.Instance.CollectionManager.GetPeopleStatsRows(characterIDs), 
				GamePrepareManager.Instance.CollectionManager.GetPeopleCollectFlags(characterIDs),
			               GameSave.GetInstance().GetCollectionRewardFlag(data.ID));
		}

		/// <summary>
		/// The value sent is the cell index, which GetCollection turns back into its data row.
		/// </summary>
		private void HandleSelectCollection(int intValue)
		{
			AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.NEXT);
			if(callback != null){
				callback(id, PopupState.EventTrigged,intValue);
			}
		}

		internal Google2u.CollectionStatsRow GetCollection (int intValue)
		{
			return collectionDataList[intValue];
		}
	}
}
