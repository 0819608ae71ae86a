/*
 * A credits popup skips the scale-in animation. It starts its alpha tween when the pop ends and
 * hides that tween's object before closing through the controller.
 */
using UnityEngine;
using System.Collections;

namespace GamePopup
{
	public class CreditsPopup : BasicPopup
	{

		public GameObject tweenPositionGO;
		public GameObject tweenAlphaGO;
		public TweenPosition tweenPosition;
		public TweenAlpha tweenAlpha;

		public override PopupType GetPopupType()
		{
			return PopupType.Credits;
		}
		public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
		{
			base.SetPopupData (pId, pPopupData, pController, pCallback);
		}

		public override void EndPop()
		{
			base.EndPop ();
			tweenAlphaGO.SetActive(true);
			tweenAlpha.enabled = true;
		}
		/// <summary>
		/// Closing always goes through the controller, so this popup needs one from SetPopupData.
		/// </summary>
		protected override void HandleOnPressClose(GameObject go, bool state)
		{
			if(state){
				AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.BACK);
			}else{
				tweenAlphaGO.SetActive(false);
				controller.CloseByID(id);
			}
		}
		/// <summary>
		/// No scaling runs; the completion callback is invoked immediately.
		/// </summary>
		public override void PoppingAnimation(float startVal, float endVal, float time, float delayTime = 0f, GameDelegate.VoidDelegate callback = null)
		{
			if(callback != null){
				callback();
			}
		}
	}
}
