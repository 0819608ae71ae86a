/*
 * Adds a star rating prompt on top of MessagePopup. Tapping a star fills the stars below it,
 * switches the message to a thanks text and unlocks OK; releasing OK sends the chosen rating
 * through the callback. OnEnable gives each star button its list index and caches its UIToggle,
 * and OnDisable unhooks the buttons and clears that cache, so the toggle list only holds entries
 * while the popup is enabled. OK starts with its collider off and stays unusable until a star is
 * pressed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GamePopup
{

    public class RatingPopup : MessagePopup
    {
        public UIButtonStruct btn_ok;
        public List<UIButtonStruct> starList;
        List<UIToggle> starToggleList;

        int lastSelect;

        protected override void OnEnable()
        {
            btn_ok.Collider.enabled = false;
            btn_ok.index = 0;
            if (btn_ok != null)
            {
                btn_ok.onPress += Handle_OnPressOK;
            }
            starToggleList = new List<UIToggle>();
            for (int i = 0; i < starList.Count; i++)
            {
                starList[i].index = i;
                starList[i].onPress += Handle_OnPress;

                starToggleList.Add(starList[i].gameObject.GetComponent<UIToggle>());
            }
            base.OnEnable();
        }

        protected override void OnDisable()
        {
            if (btn_ok != null)
            {
                btn_ok.onPress -= Handle_OnPressOK;
            }
            for (int i = 0; i < starList.Count; i++)
            {
                starList[i].onPress -= Handle_OnPress;
            }
            starToggleList.Clear();
            base.OnDisable();
        }
        private void Handle_OnPressOK(int intValue, bool pressed)
        {
            if (pressed)
            {
                AudioManager.PlayInGameSFX(BaseData.INGAME_SFX.UI_BUTTON_CONFIRM);
            }
            else
            {
                if (callback != null)
                {
                    callback(id, PopupState.EventTrigged, lastSelect);
                }
            }

        }

        /// <summary>
        /// This acts on press-down only. Pressing index 2 (the third star) stores lastSelect 3,
        /// turns toggles 0 and 1 on and turns every later toggle off.
        /// </summary>
        private void Handle_OnPress(int intValue, bool pressed)
        {
            if (pressed)
            {
                lb_msg.text = Localization.Get("THANK_YOU");
                btn_ok.Collider.enabled = true;
                // Restores OK's normal sprite now that there is a rating to send.
                btn_ok.sp_bg.spriteName = btn_ok.btn_main.normalSprite;
                lastSelect = intValue + 1;
                for (int i = 0; i < starToggleList.Count; i++)
                {
                    starToggleList[i].value = i < intValue ? true : false;
                }
            }
            
        }

        #region implemented abstract members of BasicPopup

        public override PopupType GetPopupType()
        {
            return PopupType.Rating;
        }

        public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
        {
            base.SetPopupData(pId, pPopupData, pController, pCallback);
            lb_msg.text = Localization.Get("RATE");
        }

        #endregion
    }
}
