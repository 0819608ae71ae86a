/*
 * This message popup adds a row of icons and a list of buttons, built from comma-separated strings
 * in the popup data. After the base setup, SetPopupData builds the icons from an optional atlas,
 * falling back to iconAtlas. It then lays out the buttons and decides whether the close button
 * shows. Each button reports its position index through the popup callback as an EventTrigged
 * state. Disappear detaches those handlers before the base destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GamePopup
{
	public class AdvMessagePopup :MessagePopup
	{
		public UIGrid iconContainer;
		public UIAtlas iconAtlas;

		public UIButtonStruct buttonPrefab;
		public List<UIButtonStruct> buttonList;
		public UIGrid btnGrid;

		public override PopupType GetPopupType()
		{
			return PopupType.Advance;
		}
		/// <summary>
		/// A press plays the sound; the release sends the button's index to the callback.
		/// </summary>
		private void BtnOnPress(int intValue, bool pressed)
		{
			if(pressed){
				AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.BACK);
			}else if(callback != null){
				callback(id, PopupState.EventTrigged,intValue);
			}
		}
		public override void SetPopupData (int pId, Hashtable pPopupData, PopupController pController,PopupCallback pCallback)
		{
			base.SetPopupData (pId, pPopupData, pController, pCallback);

			if(pPopupData.ContainsKey(POPUP_KEY.ICON_LIST)){
				if(pPopupData.ContainsKey(POPUP_KEY.ICON_ATLAS)){
					SetupIcons((string)pPopupData[POPUP_KEY.ICON_LIST], (UIAtlas)pPopupData[POPUP_KEY.ICON_ATLAS]);
				}else{
					SetupIcons((string)pPopupData[POPUP_KEY.ICON_LIST], iconAtlas);
				}
			}
			if(pPopupData.ContainsKey(POPUP_KEY.BTN_LABLE_LIST)){
				SetupBtns((string)pPopupData[POPUP_KEY.BTN_LABLE_LIST]);
			}

			// The close button is shown unless HIDE_CLOSE is present (its value is never read) or
			// TIMED_CLOSE keeps it hidden until its delay ends.
			btn_close.gameObject.SetActive(!pPopupData.ContainsKey(POPUP_KEY.HIDE_CLOSE) && !pPopupData.ContainsKey(POPUP_KEY.TIMED_CLOSE));
		}
		public override void Disappear()
		{
			// The handlers are detached from every listed button before the base destroys the
			// popup.
			for(int i=0; i<buttonList.Count; i++){
				buttonList[i].onPress -= BtnOnPress;
			}
			base.Disappear ();
		}

		/// <summary>
		/// Hides all existing buttons, then reuses them by position, creating and subscribing new
		/// ones from the prefab when the list is too short. An empty key keeps its slot hidden
		/// without shifting the others: "OK,,CANCEL" hides button 1, and CANCEL still reports index
		/// 2. Buttons past the last key stay hidden.
		/// </summary>
		private void SetupBtns(string str)
		{
			string[] labelKeys = str.Split(',');
			foreach(UIButtonStruct uiButton in buttonList)
			{
				uiButton.gameObject.SetActive(false);
			}
			for(int i=0; i<labelKeys.Length; i++){
				UIButtonStruct uiButton;
				if(buttonList.Count <= i){
					uiButton = GameObject.Instantiate(buttonPrefab);
                    uiButton.transform.SetParent(btnGrid.transform);
                    uiButton.transform.localScale = Vector3.one;
					
					buttonList.Add(uiButton);
					uiButton.onPress += BtnOnPress;
				}else{
					uiButton = buttonList[i];
				}
				uiButton.gameObject.SetActive(!labelKeys[i].IsNullOrEmpty());

				uiButton.btn_main.enabled = true;

				uiButton.index = i;
				uiButton.lb_name.text = Localization.Get(labelKeys[i]);
			}

			btnGrid.repositionNow = true;
		}
		/// <summary>
		/// Each name adds a new sprite to the grid, scaled to fit one cell along its longer side.
		/// For example, a 60x120 sprite in an 80x80 cell becomes 40x80.
		/// </summary>
		private void SetupIcons(string str, UIAtlas atlas)
		{
			string[] spriteNames = str.Split(',');
			if(spriteNames.Length <= 0){
				return ;
			}
			for(int i=0; i<spriteNames.Length; i++){
				UISprite sprite = NGUITools.AddSprite (iconContainer.gameObject, atlas, spriteNames[i]);
				sprite.MakePixelPerfect();
				if(sprite.height > sprite.width){
					sprite.width = (int)((float)(sprite.width) * iconContainer.cellHeight / sprite.height);
					sprite.height = (int)iconContainer.cellHeight;
				}else{
					sprite.height = (int)((float)(sprite.height) * iconContainer.cellWidth / sprite.width);
					sprite.width =  (int)iconContainer.cellWidth;
				}
			}
			iconContainer.repositionNow = true;
		}

		/// <summary>
		/// Returns null for an index past the end of the button list.
		/// </summary>
		public UIButtonStruct GetButton(int index)
		{
			if(buttonList.Count > index){
				return buttonList[index];
			}
			return null;
		}
	}
}
