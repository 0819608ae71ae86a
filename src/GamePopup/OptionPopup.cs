/*
 * Settings popup. OptionBtnIndex maps each button's position in btn_Options to an action: the
 * music, SFX, control and notification toggles, Facebook login and logout, purchase restore,
 * replaying the opening scene, and forwarding credits and languages to the caller. OnEnable hooks
 * the buttons and the static language-change event, and OnDisable unhooks them. The event
 * re-applies the smaller Japanese label size while the popup is active. Toggles flip the saved
 * setting, redraw the button sprite from the returned state, and report the option index through
 * the callback.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using static GameGlobal;

namespace GamePopup
{
    public class OptionPopup : BasicPopup
    {
        public UIPanel[] subPanels;
        public UIButton[] btn_Options;
        public UIEventListener screenBtn;

        public UILabel[] JPLabelToScale;

        [SerializeField]
        private int labelSize_original;
        [SerializeField]
        private int labelSize_smaller;

        [SerializeField]
        private GameObject restoreLable;
        [SerializeField]
        private UITable uiTable;

        public string spNameOn;
        public string spNameOff;

        /// <summary>
        /// Each value is the button's index in btn_Options, so the array order in the scene must
        /// match this enum.
        /// </summary>
        public enum OptionBtnIndex
        {
            Music = 0,
            SFX = 1,
            ControlSwitch = 2,
            Crdits = 3,
            Opening = 4,
            Languages = 5,
            Restore = 6,
            FBLogout = 7,
            FBLogin = 8,
            GPlugSignOut = 9,
            GPlugSignIn = 10,
            Notification = 11,
        }

        public override PopupType GetPopupType()
        {
            return PopupType.Option;
        }

        public override void SetPopupDepth(int depth)
        {
            base.SetPopupDepth(depth);
            for (var i = 0; i < subPanels.Length; i++)
            {
                subPanels[i].depth = depth + i + 1;
            }
        }

        private void SetFontSizeForDifferentLanaguages()
        {
            // For JA, the labels in JPLabelToScale use the smaller size. Any other language
            // restores the original size.
            if (Localization.language == "JA")
            {
                OnSceneDebug.Log("optionPopup.SetFontSizeForDifferentLanaguages() [JP] with JPLabelToScale.Length=" + JPLabelToScale.Length);
                foreach (var label in JPLabelToScale)
                {
                    OnSceneDebug.Log("optionPopup.SetFontSizeForDifferentLanaguages() [Set JP]");
                    label.fontSize = labelSize_smaller;
                }
            }
            else
            {
                foreach (var label in JPLabelToScale)
                {
                    label.fontSize = labelSize_original;
                }
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            foreach (var item in btn_Options)
            {
                item.GetComponent<UIEventListener>().onPress += HandleOnPressOption;
            }
            SetFontSizeForDifferentLanaguages();
            // OnLanguageChange is static, so it is removed in OnDisable to stop a disabled popup
            // from reacting.
            MenuUIController.OnLanguageChange += OnLanguageChange;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            foreach (var item in btn_Options)
            {
                item.GetComponent<UIEventListener>().onPress -= HandleOnPressOption;
            }
            MenuUIController.OnLanguageChange -= OnLanguageChange;
        }

        void PlayOpening()
        {
            SceneManager.LoadScene("Opening");
        }

        private void HandleOnPressOption(GameObject go, bool state)
        {
            if (state)
                AudioManager.PlayInGameSFX((int)AudioEnum.Audio.ButtonClick);
            else
            {
                for (var i = 0; i < btn_Options.Length; i++)
                {
                    if (btn_Options[i].gameObject == go)
                    {
                        // The button's array index is cast straight to the enum.
                        OnClickSettingOption((OptionBtnIndex)i);
                    }
                }
            }
        }

        void OnClickSettingOption(OptionBtnIndex option)
        {
            // FBLogin and GPlugSignIn have no case, and GPlugSignOut breaks at once, so pressing
            // those buttons does nothing here.
            switch (option)
            {
                case OptionBtnIndex.Music:
                    // SwitchGameSettingState returns the new state, and that value picks the on or
                    // off sprite.
                    SetButtonState((int)OptionBtnIndex.Music, GameSave.GetInstance().SwitchGameSettingState(SettingOption.Music));
                    callback(id, PopupState.EventTrigged, (int)OptionBtnIndex.Music);
                    break;

                case OptionBtnIndex.SFX:
                    SetButtonState((int)OptionBtnIndex.SFX, GameSave.GetInstance().SwitchGameSettingState(SettingOption.SFX));
                    callback(id, PopupState.EventTrigged, (int)OptionBtnIndex.SFX);
                    break;

                case OptionBtnIndex.ControlSwitch:
                    SetButtonState((int)OptionBtnIndex.ControlSwitch, GameSave.GetInstance().SwitchGameSettingState(SettingOption.ControlSwitch));
                    callback(id, PopupState.EventTrigged, (int)OptionBtnIndex.ControlSwitch);
                    break;

                case OptionBtnIndex.FBLogout:
                    // One button handles both directions. With no network it only shows a message.
                    // When logged in it logs out. Otherwise it starts a login.
                    if (Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        GamePrepareManager.Instance.PopupController.PopMsg("NO_INTERNET");
                    }
                    else
                    {
                        if (FBManager.IsLoggedIn())
                        {
                            FBManager.Logout();
                            // The Facebook button (FBLogout) shows the login state.
                            SetButtonState((int)OptionBtnIndex.FBLogout, false);
                            callback(id, PopupState.EventTrigged, (int)OptionBtnIndex.FBLogout);
                        }
                        else
                        {
                            GameSave.GetInstance().UploadScoreCancelled = false;
                            var loadingId = GamePrepareManager.Instance.PopupController.PopLoading();
                            FBManager.Login(
                                delegate (int intValue)
                                {
                                    // The loading popup is closed before any result message
                                    // appears. The button is set on only for the Login result.
                                    GamePrepareManager.Instance.PopupController.CloseByID(loadingId);
                                    switch ((FBManager.FBLoginState)intValue)
                                    {
                                        case FBManager.FBLoginState.Login:
                                            break;
                                        case FBManager.FBLoginState.NoNetwork:
                                            GamePrepareManager.Instance.PopupController.PopMsg(Localization.Get("NO_INTERNET"));
                                            break;
                                        case FBManager.FBLoginState.Error:
                                            GamePrepareManager.Instance.PopupController.PopMsg(Localization.Get("FB_LOGIN_ERROR"));
                                            break;
                                    }
                                    GamePrepareManager.Instance.PopupController.CloseByID(loadingId);
                                    SetButtonState((int)OptionBtnIndex.FBLogout, intValue == (int)FBManager.FBLoginState.Login);
                                    // The login result is reported with the FBLogin index, even
                                    // though the FBLogout button was pressed.
                                    callback(id, PopupState.EventTrigged, (int)OptionBtnIndex.FBLogin);
                                });
                        }
                    }
                    break;

                case OptionBtnIndex.Opening:
                    Hashtable popupData = new Hashtable();
                    popupData.Add(POPUP_KEY.TYPE, PopupType.Confirm);
                    popupData.Add(POPUP_KEY.MSG, "LOAD_OPENING");
                    popupData.Add(POPUP_KEY.BTN_LABLE, "Yes");

                    // The opening scene loads only when the confirm popup reports EventTrigged.
                    GamePrepareManager.Instance.PopupController.PopImmediate(popupData,
                        delegate (int popId, PopupState ps, int pReturnVal)
                        {
                            if (ps == PopupState.EventTrigged)
                            {
                                PlayOpening();
                            }
                        });
                    break;

                case OptionBtnIndex.Notification:
                    // Notification state is shown on its own button, index 11.
                    SetButtonState((int)OptionBtnIndex.Notification, GameSave.GetInstance().SwitchGameSettingState(SettingOption.Notification));
                    callback(id, PopupState.EventTrigged, (int)OptionBtnIndex.Notification);
                    break;

                case OptionBtnIndex.Crdits:
                    // Credits and languages are only reported through the callback, and the caller
                    // acts on them.
                    callback(id, PopupState.EventTrigged, (int)OptionBtnIndex.Crdits);
                    break;

                case OptionBtnIndex.Languages:
                    {
                        callback(id, PopupState.EventTrigged, (int)OptionBtnIndex.Languages);
                        break;
                    }

                case OptionBtnIndex.GPlugSignOut:
                    break;

                case OptionBtnIndex.Restore:
                    // The loading popup closes whether or not the restore succeeds. Only success
                    // refreshes the chest board.
                    GamePrepareManager.Instance.PopupController.PopLoading();
                    GamePrepareManager.Instance.IAPManager.RestorePurchases(
                        delegate (bool success)
                        {
                            if (success)
                            {
                                GamePrepareManager.Instance.MenuUIController.SetupChestBoard(true);
                            }
                            GamePrepareManager.Instance.PopupController.CloseLoading();
                        });
                    break;
            }
        }

        public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
        {
            base.SetPopupData(pId, pPopupData, pController, pCallback);
            // On Android the restore row is hidden, and the table is repositioned to close the
            // gap.
            if (Application.platform == RuntimePlatform.Android)
            {
                restoreLable.SetActive(false);
                uiTable.Reposition();
            }
            SetButtonStates();
        }

        /// <summary>
        /// Only the music, SFX and control sprites are set from the save here. The Facebook and
        /// notification buttons keep their current sprites.
        /// </summary>
        public void SetButtonStates()
        {
            SetButtonState((int)OptionBtnIndex.Music, GameSave.GetInstance().GetGameSettingState(SettingOption.Music));
            SetButtonState((int)OptionBtnIndex.SFX, GameSave.GetInstance().GetGameSettingState(SettingOption.SFX));
            SetButtonState((int)OptionBtnIndex.ControlSwitch, GameSave.GetInstance().GetGameSettingState(SettingOption.ControlSwitch));
        }

        private void SetButtonState(int idx, bool state)
        {
            btn_Options[idx].normalSprite = state ? spNameOn : spNameOff;
        }

        private void OnLanguageChange()
        {
            OnSceneDebug.Log("optionPopup.OnLanaguageChange() with Localtization.language=" + Localization.language);
            SetFontSizeForDifferentLanaguages();
        }
    }
}
