/*
 * Manages a stack of NGUI popups, each made from the prefab registered for its popup type. Each
 * popup gets a rising id and stays in popupDict from creation until it closes. popupInScene lists
 * the shown ids from bottom to top, and waitingQueue holds ids that are shown one at a time once
 * the screen is empty. PopImmediate pushes a popup over the current one at once, while AddToQueue
 * leaves it to ProcessNextPopup. Closing drops the id, hands top status and the shared dim
 * background's depth to the popup below, and then pulls the next queued popup.
 */
namespace GamePopup
{
    using GAMEENUM;
    using GameManager;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class PopupController : MonoBehaviour
    {
        [SerializeField]
        private Transform popupHolder;
        /// <summary>
        /// InitController indexes these by popup type into popupPrefabIdxDict. When a second prefab
        /// has a type already seen, the error is logged and that prefab is ignored, so the first
        /// one of each type wins.
        /// </summary>
        public BasicPopup[] popupPrefabs;
        private Dictionary<PopupType, int> popupPrefabIdxDict;

        /// <summary>
        /// Id of the current loading popup, or -1 when none is tracked. Ids start at 1, so
        /// CloseLoading tests for a value above 0.
        /// </summary>
        private int lastLoadingId = -1;

        /// <summary>
        /// GetNewPopupID pre-increments this, so the first id is 1 and ids keep rising while the
        /// counter stays within int range.
        /// </summary>
        private int lastPopID = 0;
        /// <summary>
        /// Holds every popup created and not yet closed, whether it is shown or queued. The two
        /// lists below store only keys into this dictionary.
        /// </summary>
        public Dictionary<int, BasicPopup> popupDict;
        private bool isInitialized;
        /// <summary>
        /// Ids that were created but not yet shown, in arrival order; index 0 is shown next.
        /// </summary>
        public List<int> waitingQueue;
        /// <summary>
        /// Ids currently on screen; the last entry is the top popup.
        /// </summary>
        public List<int> popupInScene;

        private int GetNewPopupID()
        {
            return ++this.lastPopID;
        }

        /// <summary>
        /// PopOnTop calls this after pushing the new id, so the popup below it is second from the
        /// end. The first popup gets 10+10 = 20 and each next one 10 above the popup below it, so
        /// a popup closed lower in the stack leaves no two at one depth. The gap of 10 leaves room
        /// for the dim background at depth - 1.
        /// </summary>
        private int GetNewPopupDepth()
        {
            return ((this.popupInScene.Count > 1 ? this.popupDict[this.popupInScene[this.popupInScene.Count - 2]].GetComponent<UIPanel>().depth : 10) + 10);
        }

        public int NumOfPopupInScene()
        {
            // The null checks cover calls made before InitController has created the lists.
            return ((this.popupInScene != null) ? this.popupInScene.Count : 0);
        }

        public int NumOfPopupInQueue()
        {
            return ((this.waitingQueue != null) ? this.waitingQueue.Count : 0);
        }

        public Transform PopupHolder
        {
            get
            {
                // If no holder was assigned in the inspector, one is created on first access as a
                // child of whatever NGUI camera is current at that moment.
                if (popupHolder == null)
                {
                    popupHolder = NGUITools.AddChild(UICamera.current.gameObject).transform;
                    popupHolder.name = "PopupHolder";
                }
                return this.popupHolder;
            }
        }

        #region init

        public void InitController()
        {
            // This returns early without setting isInitialized when the prefab array is empty, so
            // later calls try again and the dictionaries and lists stay unset.
            if (this.isInitialized) return;
            if (this.popupPrefabs.Length < 1) return;

            this.popupPrefabIdxDict = new Dictionary<PopupType, int>();
            for (var i = 0; i < this.popupPrefabs.Length; i++)
            {
                if (this.popupPrefabIdxDict.ContainsKey(this.popupPrefabs[i].GetPopupType()))
                {
                    Debug.LogError("popup type duplicated in popupPrefabs:" + this.popupPrefabs[i].GetPopupType().GetName());
                }
                else
                {
                    this.popupPrefabIdxDict.Add(this.popupPrefabs[i].GetPopupType(), i);
                }
            }
            this.popupDict = new Dictionary<int, BasicPopup>();
            this.waitingQueue = new List<int>();
            this.popupInScene = new List<int>();

            this.isInitialized = true;
        }
        #endregion init


        /// <summary>
        /// The clicked object is ignored: a close click always targets the top of the stack, and
        /// the popup's CanClose decides whether it closes.
        /// </summary>
        protected virtual void HandleOnClickClose(GameObject go)
        {
            BasicPopup popup = this.GetLastPopup();
            if (!popup.CanClose) return;
            this.CloseTopPopup();
        }

        #region popup show up and dimbackground

        private void ShowDimBackground(int popupID)
        {
            // Only the first shown popup switches the dim background on. For later popups it is
            // already active, and only its depth moves.
            if (this.popupInScene.Count == 1)
            {
                GamePrepareManager.Instance.MenuUIController.DimBackground.SetActive(true);
            }

            BasicPopup popup = this.popupDict[popupID];
            // The dim panel goes one depth below this popup, so it covers the popups beneath; for
            // example, a popup at depth 30 puts the dim at 29.
            GamePrepareManager.Instance.MenuUIController.DimBackground.GetComponent<UIPanel>().depth = popup.GetComponent<UIPanel>().depth - 1;
        }

        private void ShowBanner(int id)
        {
        }

        private void HideDimBackground()
        {
            // Turned off only when no popup is shown and none is waiting.
            if (this.popupInScene.Count == 0 && this.waitingQueue.Count == 0)
            {
                GamePrepareManager.Instance.MenuUIController.DimBackground.SetActive(false);
            }
        }

        private void HideBanner()
        {
            if (this.popupInScene.Count == 0 && this.waitingQueue.Count == 0)
            {
            }
        }

        /// <summary>
        /// Called after a close to move the dim background just under the popup that is now on top.
        /// </summary>
        private void ChangeDimBackgroundDepth(int previousLevelPopupID)
        {
            BasicPopup popup = this.popupDict[previousLevelPopupID];
            GamePrepareManager.Instance.MenuUIController.DimBackground.GetComponent<UIPanel>().depth = popup.GetComponent<UIPanel>().depth - 1;
        }
        #endregion popup show up and dimbackground

        /// <summary>
        /// This scans popupDict, so it returns true for a popup of this type whether it is shown or
        /// still waiting.
        /// </summary>
        public bool CheckPopupInQueue(PopupType type)
        {
            foreach (KeyValuePair<int, BasicPopup> item in popupDict)
            {
                if (item.Value.GetPopupType() == type) return true;
            }
            return false;
        }

        #region create popup

        /// <summary>
        /// Instantiates the prefab for the type stored under POPUP_KEY.TYPE, keeps it inactive and
        /// registers it under a new id. It is not stacked here; PopOnTop does that later. A type
        /// with no registered prefab makes the dictionary lookup throw.
        /// </summary>
        private int CreatePopup(Hashtable popupData, PopupCallback callback)
        {
            int id = this.GetNewPopupID();
            PopupType type = (PopupType)popupData[POPUP_KEY.TYPE];
            BasicPopup popup = Instantiate(this.popupPrefabs[this.popupPrefabIdxDict[type]]);
            popup.gameObject.SetActive(false);
            popup.SetPopupData(id, popupData, this, callback);
            this.popupDict.Add(id, popup);
            return id;
        }

        #endregion create popup

        #region PUBLIC INTERFACE

        public int PopImmediate(Hashtable popupData, PopupCallback callback)
        {
            // Initialises on first use, so callers need not call InitController themselves.
            if (!this.isInitialized) InitController();
            int id = CreatePopup(popupData, callback);
            this.PopOnTop(id);
            return id;
        }


        public int AddToQueue(Hashtable popupData, PopupCallback callback)
        {
            if (!this.isInitialized) InitController();

            int id = CreatePopup(popupData, callback);
            // The popup is shown at once only if the screen is empty. Otherwise it waits until
            // every shown popup has closed.
            this.waitingQueue.Add(id);
            this.ProcessNextPopup();
            return id;
        }

        #endregion PUBLIC INTERFACE

        #region helper
        /// <summary>
        /// Logs an analytics event for coin, gem and stamina packages and none for other types. It
        /// then shows the shop at once with a callback that does nothing.
        /// </summary>
        public void PopShop(IAPManager.PackageType type)
        {
            if(type == IAPManager.PackageType.COIN)
            {
                FlurryManager.LogEnterCoinPage();
            }
            else if (type == IAPManager.PackageType.GEM)
            {
                FlurryManager.LogEnterGemPage();
            }
            else if (type == IAPManager.PackageType.STAMINA)
            {
                FlurryManager.LogEnterStaminaPage();
            }
            Hashtable popupData = new Hashtable();
            popupData.Add(POPUP_KEY.TYPE, PopupType.Shop);
            popupData.Add(POPUP_KEY.PACKAGE_TYPE, type);
            popupData.Add(POPUP_KEY.SHOW_BANNER, true);
            this.PopImmediate(popupData, (popId, popState, returnVal) => { });
        }

        public int PopMsg(string msg)
        {
            Hashtable popupData = new Hashtable();
            popupData.Add(POPUP_KEY.TYPE, PopupType.Message);
            popupData.Add(POPUP_KEY.MSG, msg);
            // Returns the id so the caller can close this message later with CloseByID.
            return this.PopImmediate(popupData,null);
        }

        public void ReceiveGems(int val)
        {
            Hashtable popupData = new Hashtable();
            popupData.Add(POPUP_KEY.TYPE, PopupType.Confirm);
            // N0 groups the amount by thousands, for example 12500 becomes "12,500" under a
            // culture that uses commas.
            popupData.Add(POPUP_KEY.MSG, string.Format(Localization.Get("SYS_MSG_RECEIVE_GEMS"), val.ToString("N0")));
            popupData.Add(POPUP_KEY.HIDE_CLOSE, true);
            popupData.Add(POPUP_KEY.BTN_LABLE, "CONFIRM");
            this.PopImmediate(popupData, (popId, pState, pReturnVal) =>
            {
                // The single confirm button closes this popup by its own id. The Closing state
                // needs no action.
                if (pState == PopupState.EventTrigged)
                {
                    this.CloseByID(popId);
                }
                else if (pState == PopupState.Closing)
                {
                }
            });
        }

        public void ReceiveFreeChestPopup(Google2u.PackageItemStatsRow row)
        {
            Hashtable popupData = new Hashtable();
            popupData.Add(POPUP_KEY.TYPE, PopupType.Advance);
            // The template gets the localized subtype as {0} and the row quantity as {1}.
            popupData.Add(POPUP_KEY.MSG, string.Format(Localization.Get("FREECHEST_RECEIVE_MSG"), Localization.Get(row.SubType), row.QTY));
            popupData.Add(POPUP_KEY.BTN_LABLE_LIST, "OK");
            popupData.Add(POPUP_KEY.HIDE_CLOSE, true);
            popupData.Add(POPUP_KEY.ICON_LIST, row.Icon);
            this.PopImmediate(popupData, (popId, pState, pReturnVal) =>
            {
                if (pState == PopupState.EventTrigged)
                {
                    this.CloseByID(popId);
                }
            });
        }

        public int PopLoading(PopupCallback callback = null)
        {
            // Only one loading popup is tracked: any earlier one is closed before the new id
            // replaces lastLoadingId.
            this.CloseLoading();
            var popupData = new Hashtable();
            popupData.Add(POPUP_KEY.TYPE, PopupType.Basic);

            lastLoadingId = PopImmediate(popupData, callback);
            return lastLoadingId;
        }

        public int PopAdLoading(PopupCallback callback = null)
        {
            this.CloseLoading();
            var popupData = new Hashtable();
            popupData.Add(POPUP_KEY.TYPE, PopupType.Basic);
            // Same as PopLoading, but the popup data also carries a TIMED_CLOSE entry of 5 for the
            // popup to act on.
            popupData.Add(POPUP_KEY.TIMED_CLOSE, 5);

            lastLoadingId = PopImmediate(popupData, callback);
            return lastLoadingId;
        }

        public void CloseLoading()
        {
            // The id is cleared even when CloseByID finds nothing to close, for example when that
            // popup was already closed through CloseTopPopup.
            if (lastLoadingId > 0)
            {
                CloseByID(lastLoadingId);
            }
            lastLoadingId = -1;
        }

        public int PopNotEnoughCurrency(GameCurrency type, int val)
        {
            Hashtable popupData = new Hashtable();
            popupData.Add(POPUP_KEY.TYPE, PopupType.Confirm);
            switch (type)
            {
                case GameCurrency.COIN:
                    popupData.Add(POPUP_KEY.MSG, "SYS_MSG_NO_COINS");
                    break;
                case GameCurrency.COUPON:
                    popupData.Add(POPUP_KEY.MSG, "SYS_MSG_NO_COUPON");
                    break;
                case GameCurrency.GEM:
                    popupData.Add(POPUP_KEY.MSG, "SYS_MSG_NO_GEMS");
                    break;
                // Any other currency adds no MSG entry to the popup data.
                default:
                    break;
            }

            return this.PopImmediate(popupData, (id, state, returnVal) =>
            {
                // On the button event the popup closes first. A gem or coin shortage then opens
                // the matching shop, while a coupon shortage only closes.
                if (state == PopupState.EventTrigged)
                {
                    this.CloseByID(id);
                    if (type == GameCurrency.GEM)
                    {
                        this.PopShop(IAPManager.PackageType.GEM);
                    }
                    else if (type == GameCurrency.COIN)
                    {
                        this.PopShop(IAPManager.PackageType.COIN);
                    }
                }
            });
        }

        public void PurchaseSucceed()
        {
            Hashtable popupData = new Hashtable();
            popupData.Add(POPUP_KEY.TYPE, PopupType.Message);
            popupData.Add(POPUP_KEY.MSG, "SYS_MSG_PUR_SUCC");
            this.PopImmediate(popupData, null);
        }
        #endregion helper

        /// <summary>
        /// Order matters here. The old top is marked covered, and then the id is pushed before
        /// GetNewPopupDepth reads the entry below it. ShowDimBackground then sees the new count and
        /// uses the new depth.
        /// </summary>
        private void PopOnTop(int id)
        {
            var popup = this.popupDict[id];
            if (this.popupInScene.Count > 0)
            {
                this.popupDict[this.popupInScene[this.popupInScene.Count - 1]].Covered();
            }
            this.popupInScene.Add(id);
            popup.cachedTransform.localScale = Vector3.one;
            popup.SetPopupDepth(this.GetNewPopupDepth());
            popup.StartPop();
            this.ShowDimBackground(id);
            this.ShowBanner(id);
            // The animation is called with a start of 0 and an end of 1. EndPop and BecomeTop run
            // only in its completion callback, so the popup does not become top until the
            // animation finishes.
            popup.PoppingAnimation(0.0f, 1f, 0.2f, 0.1f, () =>
             {
                 popup.EndPop();
                 popup.BecomeTop();
             });
        }

        private void ProcessNextPopup()
        {
            // Shows at most one queued popup, and only when none is on screen, so queued popups
            // appear one at a time.
            if (this.popupInScene.Count == 0 && this.waitingQueue.Count > 0)
            {
                var popupId = this.waitingQueue[0];
                this.waitingQueue.RemoveAt(0);
                PopOnTop(popupId);
            }
        }

        #region get/find popup

        /// <summary>
        /// Returns null when nothing is shown; queued popups are not counted.
        /// </summary>
        public BasicPopup GetLastPopup()
        {
            if (this.popupInScene.Count > 0)
            {
                var key = this.popupInScene[this.popupInScene.Count - 1];
                return this.popupDict[key];
            }
            return null;
        }

        public PopupType GetLastPopupType()
        {
            var lastPopup = this.GetLastPopup();
            if (lastPopup == null)
            {
                // An empty stack reports Basic, which is also the type used by loading popups.
                return PopupType.Basic;
            }

            return lastPopup.GetPopupType();
        }

        public BasicPopup GetPopupByID(int id)
        {
            if (this.popupDict.ContainsKey(id))
            {
                return this.popupDict[id];
            }
            return null;
        }
        #endregion get/find popup

        #region close popup

        public void CloseTopPopup()
        {

            OnSceneDebug.Log("PopupController.CloseTopPopup()");
            //CHECK FOR EMPTY POPUP STACK
            if (this.popupInScene.Count > 0)
            {
                var key = this.popupInScene[this.popupInScene.Count - 1];
                var popup = this.popupDict[key];
                // The id is removed before the new top is chosen, so the popup below is read as
                // the top.
                this.popupInScene.RemoveAt(this.popupInScene.Count - 1);
                popup.Close();

                if (this.popupInScene.Count > 0)
                {
                    this.popupDict[this.popupInScene[this.popupInScene.Count - 1]].BecomeTop();
                    this.ChangeDimBackgroundDepth(this.popupInScene[this.popupInScene.Count - 1]);
                }
                // The popup leaves popupDict before HideDimBackground runs. It keeps animating to
                // scale 0 and is told to disappear only when that animation ends.
                this.popupDict.Remove(key);
                this.HideDimBackground();
                this.HideBanner();

                popup.PoppingAnimation(1f, 0.0f, 0.2f, 0f, () =>
                 {
                     popup.Disappear();
                 });
            }

            // This runs even on an empty stack, so a call made with nothing shown still starts a
            // waiting popup.
            this.ProcessNextPopup();
        }

        /// <summary>
        /// Closes a popup anywhere in the stack or in the queue. It returns false for ids that are
        /// unknown or already closed.
        /// </summary>
        public bool CloseByID(int id)
        {
            OnSceneDebug.Log("PopupController.CloseByID()");

            if (this.popupDict.ContainsKey(id))
            {
                var popup = this.popupDict[id];
                popup.Close();
                this.popupDict.Remove(id);
                popup.PoppingAnimation(1f, 0.0f, 0.2f, 0f, () =>
                {
                    popup.Disappear();
                });

                // List.Remove returns false when the id is not on screen, and in that case the id
                // is taken out of the queue instead.
                if (!this.popupInScene.Remove(id))
                {
                    this.waitingQueue.Remove(id);
                }

                // BecomeTop is called again even when the closed popup was lower in the stack and
                // the top did not change.
                if (this.popupInScene.Count > 0)
                {
                    this.popupDict[this.popupInScene[this.popupInScene.Count - 1]].BecomeTop();
                    this.ChangeDimBackgroundDepth(this.popupInScene[this.popupInScene.Count - 1]);
                }

                this.HideDimBackground();
                this.HideBanner();
                this.ProcessNextPopup();
                return true;
            }
            return false;
        }

        #endregion close popup


        #region popup animation

        /// <summary>
        /// Scales animationTarget in x and y from startVal to endVal over a given number of
        /// seconds, with z kept at 1. Mathf.Lerp clamps t, so an overshoot in the last frame still
        /// ends at exactly endVal. For example, a time of 0.2 gives a rate of 5, so at 60 fps t
        /// rises by about 0.083 per frame.
        /// </summary>
        IEnumerator UpdatePopupAnimation(BasicPopup target, float startVal, float endVal, float time, GameDelegate.VoidDelegate callback)
        {

            float t = 0.0f;
            float rate = 1.0f / time;
            Vector3 scale = Vector3.one;
            scale.x = startVal;
            scale.y = startVal;
            target.animationTarget.localScale = scale;
            while (t < 1.0f)
            {
                t += Time.deltaTime * rate;
                scale.x = Mathf.Lerp(startVal, endVal, t);
                scale.y = Mathf.Lerp(startVal, endVal, t);
                target.animationTarget.localScale = scale;
                yield return null;
            }
            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>
        /// Hides animationTarget for delayTime seconds, shows it again and then scales it the same
        /// way as UpdatePopupAnimation. If animationTarget is destroyed partway through, the loop
        /// stops but the callback still runs.
        /// </summary>
        IEnumerator UpdatePopupAnimationForPopping(BasicPopup target, float startVal, float endVal, float time, float delayTime, GameDelegate.VoidDelegate callback)
        {
            target.animationTarget.gameObject.SetActive(false);
            float wait = 0f;
            while (wait < delayTime)
            {
                wait += Time.deltaTime;
                yield return null;
            }
            target.animationTarget.gameObject.SetActive(true);

            float t = 0.0f;
            float rate = 1.0f / time;
            Vector3 scale = Vector3.one;
            scale.x = startVal;
            scale.y = startVal;
            target.animationTarget.localScale = scale;
            while (t < 1.0f)
            {
                t += Time.deltaTime * rate;
                scale.x = Mathf.Lerp(startVal, endVal, t);
                scale.y = Mathf.Lerp(startVal, endVal, t);
                if (target.animationTarget != null)
                {
                    target.animationTarget.localScale = scale;
                }
                else
                {
                    break;
                }
                yield return null;
            }
            if (callback != null)
            {
                callback();
            }
        }
        #endregion popup animation
    }
}
