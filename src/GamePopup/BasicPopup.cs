/*
 * This is the base popup. It reports its lifecycle to a PopupCallback as a PopupState with the
 * popup's id: InQueue from SetPopupData, Popping from StartPop, OnTop and Covered as it moves in
 * the stack, Closing from Close, and Disappear just before it destroys itself. With a controller,
 * the popup is reparented under the controller's holder and its close button closes through the
 * controller. The optional TIMED_CLOSE delay keeps the close button hidden until a DOTween delayed
 * call shows it. The call is killed if the popup is disabled or DisableClose is used first.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

namespace GamePopup
{
	public class BasicPopup : MonoBehaviour
	{
		public PopupCallback callback;
		public int id;
		public PopupController controller;
		public Transform cachedTransform;
		public Transform animationTarget;

		[SerializeField]
		private bool canClose = true;
		private Hashtable popupData;

		[SerializeField]
		protected UIPanel popupPanel;
		public UIEventListener btn_close;

		/// <summary>
		/// The TIMED_CLOSE delayed call, kept so it can be killed before it fires.
		/// </summary>
		private Tween tween;

		protected bool isOnTop;

		public bool CanClose{
			get{
				return canClose;
			}
		}

		public virtual PopupType GetPopupType()
		{
			return PopupType.Basic;
		}
		public virtual void SetPopupDepth(int depth)
		{
			popupPanel.depth = depth;
		}
		protected virtual void OnEnable()
		{
			if(btn_close != null){
				btn_close.onPress += HandleOnPressClose;
			}
		}
		protected virtual void OnDisable()
		{
			if(tween != null && tween.IsComplete() != true){
				tween.Kill(false);
			}
			if(btn_close != null){
				btn_close.onPress -= HandleOnPressClose;
			}
		}
		/// <summary>
		/// TIMED_CLOSE must hold an int, read as seconds; for example, 5 keeps the close button
		/// hidden for five seconds. The InQueue callback fires before the data is read.
		/// </summary>
		public virtual void SetPopupData(int pId, Hashtable pPopupData, PopupController pController,PopupCallback pCallback)
		{
			this.id = pId;
			this.callback = pCallback;
			if(pController != null){
				controller = pController;
				cachedTransform.parent = pController.PopupHolder;
			}
			if(callback != null){
				callback(id, PopupState.InQueue, 0);
			}
			if(pPopupData.ContainsKey(POPUP_KEY.TIMED_CLOSE)){
				btn_close.gameObject.SetActive(false);
				int time = (int)pPopupData[POPUP_KEY.TIMED_CLOSE];
				tween = DOVirtual.DelayedCall(time, ShowCloseButton);
			}
			this.popupData = pPopupData;
		}
		private void ShowCloseButton()
		{
			btn_close.gameObject.SetActive(true);
		}
		public virtual void StartPop()
		{
			AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.MAX);
			this.gameObject.SetActive(true);
			if(callback != null){
				callback(id, PopupState.Popping, 0);
			}
		}
		public virtual void EndPop()
		{

		}
		public virtual void BecomeTop()
		{
			isOnTop = true;
			if(callback != null){
				callback(id, PopupState.OnTop, 0);
			}
		}
		public virtual void Covered()
		{
			isOnTop = false;
			if(callback != null){
				callback(id, PopupState.Covered, 0);
			}
		}
		public virtual void Close()
		{
            OnSceneDebug.Log("BasicPopup.Close()");
			AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.MIN);
			if(callback != null){
				callback(id, PopupState.Closing, 0);
			}
		}
		/// <summary>
		/// The callback runs before Destroy, so listeners still see a live object.
		/// </summary>
		public virtual void Disappear()
		{
			if(callback != null){
				callback(id, PopupState.Disappear, 0);
			}
			Destroy(this.gameObject);
		}
		/// <summary>
		/// A press plays the sound; the release closes the popup through the controller if there is
		/// one, or calls Close directly otherwise.
		/// </summary>
		protected virtual void HandleOnPressClose(GameObject go, bool state)
		{
			if(state){
				AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.BACK);
			}else if(controller != null){
				controller.CloseByID(id);
			}else{
				Close();
			}
		}

		/// <summary>
		/// With a delay, the target is hidden until the tween starts, so it does not sit at its
		/// start scale during the wait. SetUpdate(true) runs the scale tween independently of
		/// Unity's time scale.
		/// </summary>
		public virtual void PoppingAnimation(float startVal, float endVal, float time, float delayTime = 0f, GameDelegate.VoidDelegate callback = null)
		{
			if(delayTime != 0){
				animationTarget.gameObject.SetActive(false);
			}
			animationTarget.localScale = (startVal * Vector3.one);
			animationTarget.DOScale((endVal * Vector3.one), time).SetDelay(delayTime).SetUpdate(true)
				.OnStart(()=>{
					animationTarget.gameObject.SetActive(true);
				}).OnComplete(()=>{
					if(callback != null){
						callback();
					}
				});
		}
		/// <summary>
		/// Kills any pending timed reveal before hiding the button, so the delayed call cannot show
		/// it again.
		/// </summary>
		internal void DisableClose()
		{
			if(tween != null && tween.IsComplete() != true){
				tween.Kill(false);
			}
			btn_close.gameObject.SetActive(false);
		}
    }
}
