/*
 * Locks the close and share buttons, resets the animated score, coin and exp counters to zero and
 * stores their target values from the popup data. EndPop then runs a coroutine that counts each
 * value up in turn, reveals the unlocked character icons and finally unlocks the buttons. Score,
 * coin, exp and numOfPpl are fields shared between those two steps, and a key missing from the
 * data leaves its field at an earlier value. Share and double-reward releases report to the
 * callback with values 1 and 2. DoubleReward is a separate public entry that runs the coin and exp
 * counts again and shows the x2 labels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GamePopup
{
    // Current Purpose: Result of a round

    public class ResultPopup : BasicPopup
    {
        public PulsateNumber lb_score;
        public UILabel lb_levelBonus;
        public PulsateNumber lb_coin;
        public PulsateNumber lb_exp;

        public UISprite[] pplIcons; 

        public UIEventListener btn_share;
        public UISprite sp_close;
        public UISprite sp_share;

        public UISprite sp_expIcon;


        public UIEventListener btn_doubleReward;
        public UISprite sp_doubleReward;

        public UIGrid grid_btns;

        public UILabel lb_coin_x2;
        public UILabel lb_exp_x2;

        /// <summary>
        /// These sprite names are swapped onto the close, share and double-reward buttons to show
        /// them as locked or unlocked.
        /// </summary>
        public string disableSpName;
        public string enableSpName;

        Dictionary<string, object> scoreMultiple;

        int score;
        int coin;
        int exp;

        int numOfPpl;

        protected override void OnEnable()
        {
            base.OnEnable();
            btn_share.onPress += HandleOnPressShare;
            btn_doubleReward.onPress += HandleOnPressDoubleReward;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            btn_share.onPress -= HandleOnPressShare;
            btn_doubleReward.onPress -= HandleOnPressDoubleReward;
        }

        #region implemented abstract members of BasicPopup

        public override PopupType GetPopupType()
        {
            return PopupType.Result;
        }

        public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
        {
            base.SetPopupData(pId, pPopupData, pController, pCallback);
            // The buttons stay unusable while the counters animate; IEnumeratorResultAnimation
            // enables them again at its end.
            this.btn_close.GetComponent<Collider>().enabled = false;
            this.btn_share.GetComponent<Collider>().enabled = false;

            sp_close.spriteName = disableSpName;
            sp_share.spriteName = disableSpName;

            if (pPopupData.ContainsKey(POPUP_KEY.SCORE))
            {
                lb_score.CurrentNum = 0;
                score = (int)pPopupData[POPUP_KEY.SCORE];

            }

            if (pPopupData.ContainsKey(POPUP_KEY.SCORE_BONUS))
            {
                scoreMultiple = pPopupData[POPUP_KEY.SCORE_BONUS] as Dictionary<string,object>;
                
                
                // RANK is a multiplier turned into a percentage gain. For example, 1.25 gives 1.25
                // * 100 - 100 = 25, which is shown through the LV_BONUS_RESULT format.
                int multiple = Mathf.RoundToInt( (float)System.Convert.ToDouble(scoreMultiple["RANK"]) * 100f - 100 );
                lb_levelBonus.text = string.Format(Localization.Get("LV_BONUS_RESULT"),multiple.ToString());
            }

            if (pPopupData.ContainsKey(POPUP_KEY.COIN))
            {
                lb_coin.CurrentNum = 0;
                coin = (int)pPopupData[POPUP_KEY.COIN];

            }

            if (pPopupData.ContainsKey(POPUP_KEY.EXP))
            {
                lb_exp.CurrentNum = 0;
                exp = (int)pPopupData[POPUP_KEY.EXP];
            }

            if (pPopupData.ContainsKey(POPUP_KEY.EXP_BONUS))
            {
                Dictionary<string, object> pairs = pPopupData[POPUP_KEY.EXP_BONUS] as Dictionary<string, object>;
                object extra;
                if (pairs.TryGetValue("EXTRAEXP", out extra))
                {
                    // EXTRAEXP is any boxed number (a float in a run, a whole number read back from the
                    // save's record). Example: exp 200 with extra 0.5 gives 300; fractions are truncated.
                    exp = (int)(exp * (1+System.Convert.ToSingle(extra)));
                }
            }

            // The double-reward button appears only when DOUBLE is present, and it starts locked
            // like the others. The grid is repositioned so the visible buttons are laid out again.
            if (pPopupData.ContainsKey(POPUP_KEY.DOUBLE))
            {

                btn_doubleReward.gameObject.SetActive(true);
                btn_doubleReward.GetComponent<Collider>().enabled = false;
                sp_doubleReward.spriteName = disableSpName;
                grid_btns.repositionNow = true;
            }
            else
            {
                btn_doubleReward.gameObject.SetActive(false);
            }

            if (pPopupData.ContainsKey(POPUP_KEY.PPL_UNLOCK))
            {
                Dictionary<string, object> pairs = pPopupData[POPUP_KEY.PPL_UNLOCK] as Dictionary<string, object>;

                // numOfPpl counts every unlocked key, even beyond the icon array's length; the
                // reveal loop in the coroutine is bounded by both values.
                numOfPpl = pairs.Count;
                int i = 0;
                foreach (string key in pairs.Keys)
                {
                    if (i < pplIcons.Length)
                    {
                        // The sprite name is the character's skin plus "_icon", so skin "hero"
                        // gives "hero_icon". Icons are hidden here and shown one by one during the
                        // result animation.
                        pplIcons[i].spriteName = GamePrepareManager.Instance.CollectionManager.GetPeopleStatsRow(key).Skin + "_icon";

                        pplIcons[i].enabled = false;
                        i++;
                    }
                }
                // Icons beyond this round's unlocks stay hidden.
                for (; i < pplIcons.Length; i++)
                {
                    pplIcons[i].enabled = false;
                }
            }
            else
            {
                numOfPpl = 0;
                for (int i = 0; i < pplIcons.Length; i++)
                {
                    pplIcons[i].enabled = false;
                }
            }
        }

        /// <summary>
        /// The count-up starts from EndPop rather than from SetPopupData, so every value set there
        /// is in place before the animation begins.
        /// </summary>
        public override void EndPop()
        {
            base.EndPop();
            StartCoroutine(IEnumeratorResultAnimation());
        }

        #endregion

        /// <summary>
        /// Calls Add again on the coin and exp counters with the same stored amounts over 0.5
        /// seconds, and shows both x2 labels.
        /// </summary>
        public void DoubleReward()
        {
            lb_exp_x2.enabled = true;
            lb_coin_x2.enabled = true;
            lb_coin.Add(coin, 0.5f);
            lb_exp.Add(exp, 0.5f);
        }

        /// <summary>
        /// The steps are staggered: 0.1 s, score, 0.4 s, coin, 0.4 s, exp, 0.4 s, then 0.1 s per
        /// revealed icon, then 0.5 s before the buttons unlock. With two icons the total is
        /// 0.1+0.4+0.4+0.4+0.2+0.5 = 2.0 seconds.
        /// </summary>
        IEnumerator IEnumeratorResultAnimation()
        {

            yield return new WaitForSeconds(0.1f);
            lb_score.Add(score,0.5f);

            yield return new WaitForSeconds(0.4f);
            lb_coin.Add(coin, 0.5f);

            yield return new WaitForSeconds(0.4f);
            lb_exp.Add(exp, 0.5f);

            yield return new WaitForSeconds(0.4f);
            for (int i = 0; i < numOfPpl && i < pplIcons.Length; i++)
            {
                yield return new WaitForSeconds(0.1f);
                pplIcons[i].enabled = true;
            }

            yield return new WaitForSeconds(0.5f);

            this.btn_close.GetComponent<Collider>().enabled = true;
            sp_close.spriteName = enableSpName;
            this.btn_share.GetComponent<Collider>().enabled = true;
            sp_share.spriteName = enableSpName;

            // This runs whether or not the double-reward button is active.
            btn_doubleReward.GetComponent<Collider>().enabled = true;
            sp_doubleReward.spriteName = enableSpName;

        }

        /// <summary>
        /// Release sends value 2, then locks the button and swaps in the disabled sprite, so it
        /// cannot be pressed again until its collider is enabled again.
        /// </summary>
        void HandleOnPressDoubleReward(GameObject go, bool state)
        {
            if (state)
            {
                AudioManager.PlayInGameSFX(BaseData.INGAME_SFX.UI_BUTTON_CLICK);
            }
            else
            {
                if (callback != null)
                {
                    callback(id, PopupState.EventTrigged, 2);
                    
                }
                btn_doubleReward.GetComponent<Collider>().enabled = false;
                sp_doubleReward.spriteName = disableSpName;
            }

        }

        /// <summary>
        /// Release sends value 1. Unlike double reward, share stays enabled for further presses.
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

    }
}
