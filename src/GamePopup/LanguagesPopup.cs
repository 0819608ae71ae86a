/*
 * Presents one button per language and highlights the selected one. SetPopupData applies the
 * highlight only when SELECTED_INDEX is supplied. Releasing a button re-highlights it and reports
 * its index through the callback. Buttons at or beyond languageNum are hidden.
 */
using System.Collections;
using UnityEngine;
using static GameGlobal;

namespace GamePopup
{
    public class LanguagesPopup : BasicPopup
    {
        [SerializeField]
        private int languageNum = 4;
        public UIButton[] btn_Languages;
        public UILabel[] btn_LanguageFlags;
        public string spNameOn;
        public string spNameOff;

        public override PopupType GetPopupType()
        {
            return PopupType.Languages;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            foreach (var item in btn_Languages)
            {
                item.GetComponent<UIEventListener>().onPress += HandleOnPressOption;
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            foreach (var item in btn_Languages)
            {
                item.GetComponent<UIEventListener>().onPress -= HandleOnPressOption;
            }
        }

        /// <summary>
        /// Press-down plays the click sound. On release, each button whose object is the released
        /// one is highlighted, and its index is passed to the callback as the return value.
        /// </summary>
        private void HandleOnPressOption(GameObject go, bool state)
        {
            if (state)
                AudioManager.PlayInGameSFX((int)AudioEnum.Audio.ButtonClick);
            else
            {
                for (var i = 0; i < btn_Languages.Length; i++)
                {
                    if (btn_Languages[i].gameObject == go)
                    {
                        SetButtonStates(i);

                        callback(id, PopupState.EventTrigged, i);
                    }
                }
            }
        }

        public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
        {
            base.SetPopupData(pId, pPopupData, pController, pCallback);
            // Without SELECTED_INDEX, SetButtonStates is not called, so the labels and visibility
            // stay as set in the scene.
            if (pPopupData.ContainsKey(POPUP_KEY.SELECTED_INDEX))
            {
                int selected = (int)pPopupData[POPUP_KEY.SELECTED_INDEX];
                SetButtonStates(selected);
            }
        }

        public void SetButtonStates(int selected)
        {
            for (int i = 0; i < btn_Languages.Length; i++)
            {
                if (i < languageNum)
                {
                    // The label text is the LANGUAGE localization entry for index i.
                    btn_LanguageFlags[i].text = Localization.Get("LANGUAGE", i);
                    btn_Languages[i].gameObject.SetActive(true);
                    if (i == selected)
                    {
                        SetButtonState(i, true);
                    }
                    else
                    {
                        SetButtonState(i, false);
                    }
                }
                else
                {
                    btn_Languages[i].gameObject.SetActive(false);
                }
            }
        }

        private void SetButtonState(int idx, bool state)
        {
            btn_Languages[idx].normalSprite = state ? spNameOn : spNameOff;
        }
    }
}
