/*
 * This popup offers a chest or pack with up to a fixed number of icons and labels and one open
 * button. The button stays unclickable until ActiveOpenButton runs. For the Chest type, the button
 * shows a countdown to the chest's free time. When that ends, it waits for the chest's ad
 * placement to be ready, preloading it if needed, before enabling the button. Other pack types
 * enable it at once. A release on the button sends index 0 to the callback.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;

namespace GamePopup
{
	public class ChestPopup : MessagePopup
	{
		[SerializeField]
		private UIButtonStruct openChestBtn;
		[SerializeField]
		private UISprite[] iconSpriteList;
		[SerializeField]
		private UILabel[] iconLableList;

		private string openBtnName;

		private DateTime freeChestTime;
		private string chestID;
		private Tween chestTween;

		[SerializeField]
		private PopupType popupType = PopupType.Chest;

		/// <summary>
		/// Any serialized type other than the four chest and pack types is reported as Chest.
		/// </summary>
		public override PopupType GetPopupType()
		{
			if(popupType != PopupType.Chest && 
				popupType != PopupType.HamsterPack && 
				popupType != PopupType.SideKickPack &&
				popupType != PopupType.ConsumablePack
				){
				return PopupType.Chest;
			}
			return popupType;
		}
		protected override void OnEnable()
		{
			base.OnEnable ();
			if(openChestBtn != null && openChestBtn.listener != null){
				openChestBtn.onPress += BtnOnPress;
			}
		}
		protected override void OnDisable()
		{
			base.OnDisable ();
			if(openChestBtn != null && openChestBtn.listener != null){
				openChestBtn.onPress -= BtnOnPress;
			}
		}
		/// <summary>
		/// The button label comes from BTN_LABLE or, failing that, the first entry of a
		/// BTN_LABLE_LIST that has exactly two entries. The Chest type requires CHEST_ID in the
		/// data.
		/// </summary>
		public override void SetPopupData (int pId, Hashtable pPopupData, PopupController pController,PopupCallback pCallback)
		{
			base.SetPopupData (pId, pPopupData, pController, pCallback);
			if(pPopupData.ContainsKey(POPUP_KEY.ICON_LIST)){
				SetupIcons((string)pPopupData[POPUP_KEY.ICON_LIST]);
			}
			if(pPopupData.ContainsKey(POPUP_KEY.LABLE_LIST)){
				SetupIconLabels((string)pPopupData[POPUP_KEY.LABLE_LIST]);
			}
			if(pPopupData.ContainsKey(POPUP_KEY.BTN_LABLE)){
				openBtnName = (string)pPopupData[POPUP_KEY.BTN_LABLE];
			}
			else if(pPopupData.ContainsKey(POPUP_KEY.BTN_LABLE_LIST)){
				string btnString = (string)pPopupData[POPUP_KEY.BTN_LABLE_LIST];
				string[] btnLabels = btnString.Split(',');
				if(btnLabels != null && btnLabels.Length == 2){
					openBtnName = btnLabels[0];
				}
			}
			if(openChestBtn != null){
				openChestBtn.index = 0;
				openChestBtn.Collider.enabled = false;
			}
			if(popupType == PopupType.Chest){
				this.chestID = (string)pPopupData[POPUP_KEY.CHEST_ID];
				openChestBtn.lb_name.pivot = UIWidget.Pivot.Left;
				this.freeChestTime = GamePrepareManager.Instance.ChestManager.ChestTime(chestID);
				// Whole seconds until the free time; zero or less skips the countdown.
				int timeDelay = (int)(freeChestTime - DateTime.UtcNow).TotalSeconds;
				if(timeDelay > 0){
					// The tween is kept so that OnDestroy kills it; until then its update handler
					// writes the countdown.
					chestTween = DOVirtual.DelayedCall(timeDelay, HandleChestExpired).OnUpdate(HandleOnChestTimeUpdate);
				}else{
					HandleChestExpired();
				}
			}else{
				ActiveOpenButton();
			}
		}
		/// <summary>
		/// Slots beyond the key count are hidden. The localized font is applied only when a
		/// translation was found, meaning the lookup returned something other than the key itself;
		/// otherwise the raw key text shows in the label's current font.
		/// </summary>
		private void SetupIconLabels(string str)
		{
			string[] labelKeys = str.Split(',');
			if(labelKeys.Length <= 0){
				return ;
			}
			for(int i=0; i<iconLableList.Length; i++){
				if(labelKeys.Length > i){
					iconLableList[i].gameObject.SetActive(true);
					string val = Localization.Get(labelKeys[i]);
					if(val != labelKeys[i]){
						iconLableList[i].bitmapFont = Localization.GetFont();
					}
					iconLableList[i].text = val;
				}else{
					iconLableList[i].gameObject.SetActive(false);
				}
			}

		}
		/// <summary>
		/// Icons fill the slots in order; unused slots are hidden.
		/// </summary>
		private void SetupIcons(string str){
			string[] spriteNames = str.Split(',');
			if(spriteNames.Length <= 0){
				return ;
			}
			for(int i=0; i<iconSpriteList.Length; i++){
				if(spriteNames.Length > i){
					iconSpriteList[i].gameObject.SetActive(true);
					iconSpriteList[i].spriteName = spriteNames[i];
					iconSpriteList[i].MakePixelPerfect();
				}else{
					iconSpriteList[i].gameObject.SetActive(false);
				}
			}
		}
		public override void Close()
		{
			base.Close();
		}
		private void OnDestroy()
		{
			if(chestTween != null){
				chestTween.Kill(false);
			}
		}

		private void BtnOnPress(int intValue, bool pressed)
		{
			if(pressed){
				AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.BACK);
			}else if(callback != null){
				callback(id, PopupState.EventTrigged,intValue);
			}
		}
		/// <summary>
		/// Formats the remaining seconds as minutes and seconds; for example, 125 seconds shows
		/// "&lt;AD_C&gt; 02:05".
		/// </summary>
		private void HandleOnChestTimeUpdate()
		{
			int time = (int)(freeChestTime - DateTime.UtcNow).TotalSeconds;
			openChestBtn.lb_name.text = "<AD_C> "+(time/60).ToString("00")+":"+(time%60).ToString("00");
		}
		/// <summary>
		/// Returns without enabling the button when there is no chest id. If the ad is not ready,
		/// it registers a one-shot preload callback that removes itself and enables the button
		/// whatever the state passed in, then starts the preload.
		/// </summary>
		private void HandleChestExpired()
		{
			if(chestID.IsNullOrEmpty()){
				return;
			}

			Google2u.FreeChestStatsRow chestData = GamePrepareManager.Instance.ChestManager.GetFreeChestStatsRow(chestID);
			if(AdManager.Instance.IsPlacementAdReady(chestData.placementid)){
				ActiveOpenButton();
			}else{
				AdManager.Instance.AddPreloadCallback(chestData.placementid, (bool state)=>{
					AdManager.Instance.RemovePreloadCallback(chestData.placementid);
					ActiveOpenButton();
				});
				AdManager.Instance.PreloadEvent(chestData.placementid);
			}
		}
		/// <summary>
		/// The left pivot used for the countdown is reset to centre for the final label.
		/// </summary>
		private void ActiveOpenButton()
		{
			openChestBtn.lb_name.pivot = UIWidget.Pivot.Center;
			openChestBtn.lb_name.SetTextAndLocalizeFont(openBtnName);
			openChestBtn.Collider.enabled = true;
		}
	}
}
