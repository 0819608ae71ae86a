/*
 * Shows a rank result made of a level bonus percentage and coin and gem amounts, and passes a
 * share press on to the popup's callback. SetPopupData fills each label only when its key is
 * present, so a missing key leaves the label's earlier text in place. The share listener is
 * attached in OnEnable and removed in OnDisable, so it only responds while the popup is active.
 */
using UnityEngine;
using System.Collections;

namespace GamePopup
{
    public class RankPopup : BasicPopup
    {
        public UILabel lb_levelBonus;
        public UILabel lb_coin;
        public UILabel lb_gem;

        public UIButton btn_share;

        protected override void OnEnable()
        {
            base.OnEnable();
            btn_share.GetComponent<UIEventListener>().onPress += HandleOnPressShare;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            btn_share.GetComponent<UIEventListener>().onPress -= HandleOnPressShare;

        }

        /// <summary>
        /// Press-down plays the click sound. Release reports EventTrigged with value 1 to the
        /// callback, if one was set.
        /// </summary>
        void HandleOnPressShare(GameObject go, bool state)
        {
            if (state)
            {
                AudioManager.PlayInGameSFX(BaseData.INGAME_SFX.UI_BUTTON_CLICK);
            }
            else
            {
                if (callback != null)
                {
                    callback(id, PopupState.EventTrigged, 1);
                }
            }

        }

 

        #region implemented abstract members of BasicPopup

        public override PopupType GetPopupType()
        {
            return PopupType.Rank;
        }

        public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
        {
            base.SetPopupData(pId, pPopupData, pController, pCallback);
            
            
            if (pPopupData.ContainsKey(POPUP_KEY.SCORE_BONUS))
            {
                // The bonus is unboxed as an int and shown with a percent sign, so 15 becomes
                // "15%".
                lb_levelBonus.text = ((int)pPopupData[POPUP_KEY.SCORE_BONUS]).ToString() + "%";
            }
            
            
            if (pPopupData.ContainsKey(POPUP_KEY.COIN))
            {
                // N0 adds group separators and no decimals, so 12345 shows as 12,345 under an
                // English culture; the gem label below uses the same format.
                lb_coin.text = ((int)pPopupData[POPUP_KEY.COIN]).ToString("N0");
            }
            
            if (pPopupData.ContainsKey(POPUP_KEY.GEM))
            {
                lb_gem.text = ((int)pPopupData[POPUP_KEY.GEM]).ToString("N0");
            }
        }
        #endregion
        
    }
}
