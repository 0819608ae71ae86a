/*
 * Purchase dialog whose two buttons, for regular and gem purchase, are hooked on enable and
 * unhooked on disable. Both handlers are empty virtual methods, so clicking does nothing unless a
 * subclass overrides them.
 */
using System.Collections;
using UnityEngine;
using static GameGlobal;

namespace GamePopup
{
    public class PurchasePopup : BasicPopup
    {
        public UISprite sp_pic;
        public UILabel lb_desc;
        public UILabel lb_price;
        public UIButton btn_purchase;
        public UILabel lb_gem_price;
        public UIButton btn_gem_purchase;

        public override PopupType GetPopupType(){
			return PopupType.Purchase;
		}

        protected override void OnEnable()
        {
            base.OnEnable();
            EventDelegate.Add(btn_purchase.onClick, HandleOnClickPurchase);
            EventDelegate.Add(btn_gem_purchase.onClick, HandleOnClickGemPurchase);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            EventDelegate.Remove(btn_purchase.onClick, HandleOnClickPurchase);
            EventDelegate.Remove(btn_gem_purchase.onClick, HandleOnClickGemPurchase);
        }

        public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
        {
            // Only the base setup runs. None of this class's labels or sprites are filled here.
            base.SetPopupData(pId, pPopupData, pController, pCallback);
        }

        /// <summary>
        /// Runs when btn_purchase is clicked, and has no body in this class.
        /// </summary>
        protected virtual void HandleOnClickPurchase()
        {
        }

        protected virtual void HandleOnClickGemPurchase()
        {
        }
    }
}
