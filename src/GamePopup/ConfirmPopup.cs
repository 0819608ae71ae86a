/*
 * A confirm popup adds an OK button to the message popup. A release on OK sends EventTrigged with
 * value 1 through the callback. The button text comes from BTN_LABLE, used as given, or else the
 * localized CONFIRM text. HIDE_CLOSE hides the close button.
 */
using UnityEngine;
using System.Collections;

namespace GamePopup
{
	public class ConfirmPopup : MessagePopup
	{
		public UIEventListener btn_ok;
		public UILabel lb_ok;
		public override PopupType GetPopupType()
		{
			return PopupType.Confirm;
		}
		protected override void OnEnable()
		{
			base.OnEnable ();
			btn_ok.onPress += OnPressOK;
		}
		protected override void OnDisable()
		{
			base.OnDisable ();
			btn_ok.onPress -= OnPressOK;
		}
		public override void SetPopupData (int pId, Hashtable pPopupData, PopupController pController,PopupCallback pCallback)
		{
			base.SetPopupData (pId, pPopupData, pController, pCallback);
			if(pPopupData.ContainsKey(POPUP_KEY.BTN_LABLE)){
				this.lb_ok.text = (string)pPopupData[POPUP_KEY.BTN_LABLE];
			}
			else{
				this.lb_ok.text = Localization.Get("CONFIRM");
			}
			if(pPopupData.ContainsKey(POPUP_KEY.HIDE_CLOSE)){
				btn_close.gameObject.SetActive(false);
			}
		}
		/// <summary>
		/// A press only plays the sound; the callback fires on release.
		/// </summary>
		protected virtual void OnPressOK(GameObject go, bool state)
		{
			if(state){
				AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.NEXT);
			}else if(callback != null){
				callback(id, PopupState.EventTrigged , 1);
			}
		}
	}
}
