/*
 * Shows the current mission with its description, renew price and reward. While the mission is
 * complete, it shows a complete button in place of close and renew. Renew and complete each show a
 * loading popup while the mission manager finishes the request. On success, RenewMission fades a
 * cover sprite in, and at full cover it notifies the callback, reloads the mission and labels it
 * new. It then fades the cover out. `canRenew` blocks further renew clicks until that fade-out
 * ends.
 */
using System.Collections;
using UnityEngine;
using static GameGlobal;

namespace GamePopup
{
    public class MissionPopup : BasicPopup
    {
        [SerializeField]
        Mission currentMission;
        [SerializeField]
        private UILabel lb_missionDesc;
        [SerializeField]
        private UIButton btn_renew;
        [SerializeField]
        private UIButton btn_complete;
        [SerializeField]
        private UILabel lb_reload;
        [SerializeField]
        private UILabel lb_price;
        [SerializeField]
        private UILabel lb_rewardVal;
        [SerializeField]
        private UISprite sp_currency;
        [SerializeField]
        private UISprite sp_fade;
        [SerializeField]
        private UILabel lb_new;

        private bool complete;
        private bool canRenew = true;

        public override PopupType GetPopupType()
        {
            return PopupType.Mission;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            EventDelegate.Add(btn_renew.onClick, OnClickRenew);
            EventDelegate.Add(btn_complete.onClick, OnClickComplete);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            EventDelegate.Remove(btn_renew.onClick, OnClickRenew);
            EventDelegate.Remove(btn_complete.onClick, OnClickComplete);
        }

        public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
        {
            base.SetPopupData(pId, pPopupData, pController, pCallback);
            complete = GameSave.GetInstance().MissionComplete;
            UpdateMission();
        }

        void UpdateMission()
        {
            currentMission = GamePrepareManager.Instance.MissionManager.GetCurrentMission();
            // The localized description is a format string, and the mission value fills its
            // placeholder.
            lb_missionDesc.text = string.Format(currentMission.desc.Localize(), currentMission.value);

            btn_close.gameObject.SetActive(!complete);
            btn_complete.gameObject.SetActive(complete);
            btn_renew.gameObject.SetActive(!complete);
            if (complete)
            {
                lb_new.enabled = true;
                lb_new.bitmapFont = Localization.GetFont();
                lb_new.text = Localization.Get("COMPLETE");
            }
            lb_price.text = GamePrepareManager.GetPriceString(currentMission.refreshCurrency, currentMission.refreshCost);
            lb_rewardVal.text = GamePrepareManager.GetPriceString(currentMission.reward.type.GetName(), currentMission.reward.value);
            // The currency icon sits left of the reward label by the label width plus 5 units, and
            // 6 units lower, so it follows the label's length.
            sp_currency.cachedTransform.localPosition = lb_rewardVal.cachedTransform.localPosition + (Vector3.left * (lb_rewardVal.width + 5f)) + Vector3.down * 6;
        }

        protected virtual void OnClickRenew()
        {
            // canRenew is false during a RenewMission fade, so a second renew cannot start
            // mid-animation.
            if (!canRenew)
                return;

            AudioManager.PlayInGameSFX((int)AudioEnum.Audio.ButtonClick);
            var id = controller.PopLoading();
            GamePrepareManager.Instance.MissionManager.RenewMission(
                delegate (bool success) {
                    if (success)
                    {
                        GameSave.GetInstance().MissionComplete = false;
                        complete = false;
                        RenewMission();
                    }
                    // The loading popup closes whether or not the request succeeded. Only success
                    // clears the saved complete flag.
                    controller.CloseByID(id);
                });

        }

        /// <summary>
        /// This shares the renew flow, but it does not check canRenew.
        /// </summary>
        protected virtual void OnClickComplete()
        {
            AudioManager.PlayInGameSFX((int)AudioEnum.Audio.CollectReward);
            var id = controller.PopLoading();
            GamePrepareManager.Instance.MissionManager.CompleteCurrentMission(
                delegate (bool success) {
                    if (success)
                    {
                        GameSave.GetInstance().MissionComplete = false;
                        complete = false;
                        RenewMission();
                    }
                    controller.CloseByID(id);
                });
        }

        private void RenewMission()
        {
            canRenew = false;
            // The mission text is swapped only at full cover, so the old and new missions never
            // show unmasked during the change.
            StartCoroutine(IEnumeratorFade(0, 1, 0.2f, delegate ()
            {
                callback(id, PopupState.EventTrigged, 1);
                UpdateMission();
                lb_new.enabled = true;
                lb_new.bitmapFont = Localization.GetFont();
                lb_new.text = Localization.Get("NEW_MISSION");
                StartCoroutine(IEnumeratorFade(1, 0, 0.2f, delegate ()
                {
                    canRenew = true;
                }));
            }));
        }

        /// <summary>
        /// t advances by deltaTime divided by time, and Lerp clamps t, so the last frame lands
        /// exactly on endVal. For example, a time of 0.2 gives a rate of 5, which is about 12
        /// frames at 60 fps. The callback runs after that last frame.
        /// </summary>
        IEnumerator IEnumeratorFade(float startVal, float endVal, float time, GameDelegate.VoidDelegate callback)
        {
            var c = Color.white;
            c.a = startVal;
            float t = 0.0f;
            float rate = 1.0f / time;
            while (t < 1.0f)
            {
                t += Time.deltaTime * rate;
                c.a = Mathf.Lerp(startVal, endVal, t);
                sp_fade.color = c;
                yield return null;
            }
            if (callback != null)
            {
                callback();
            }
        }
    }
}
