/*
 * Shows a title and a message, each taken as a localization key from the popup data and localized
 * before display.
 */
using System.Collections;
using UnityEngine;
using static GameGlobal;

namespace GamePopup
{
    public class MessagePopup : BasicPopup
    {
        public UILabel lb_title;
        public UILabel lb_msg;

        public override PopupType GetPopupType()
        {
            return PopupType.Message;
        }

        public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
        {
            base.SetPopupData(pId, pPopupData, pController, pCallback);
            // Each part is optional. A missing label or a missing key leaves that text unchanged.
            if (lb_title != null && pPopupData.ContainsKey(POPUP_KEY.TITLE))
            {
                lb_title.text = ((string)pPopupData[POPUP_KEY.TITLE]).Localize();
            }
            if (lb_msg != null && pPopupData.ContainsKey(POPUP_KEY.MSG))
            {
                lb_msg.text = ((string)pPopupData[POPUP_KEY.MSG]).Localize();
            }
        }
    }
}
