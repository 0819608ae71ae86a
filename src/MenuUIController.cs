/*
 * Runs the main menu scene. InitController fills the account, character, leaderboard, upgrade and
 * chest boards from GameSave and GamePrepareManager data, and each board's button events are
 * routed to handlers that open popups, buy upgrades or consumables, or start a run. The view
 * switches between Leaderboard and Upgrade only through UpdateMenuBoards, and the Escape key backs
 * out of tips, popups or the Upgrade view before it offers to quit. ShowTips starts a chain of
 * optional steps: tips, daily bonus, a rating request, an automatic chest offer and then more
 * games. Each later step runs only when the step before it shows nothing. Subscriptions come in
 * two groups, one added in OnEnable and one through ReportSet, and OnDisable removes both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Google2u;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// A MonoBehaviour whose serialized boards and arrays must be assigned in the scene. Shared
/// services are reached through GamePrepareManager.Instance and GameSave.GetInstance() rather than
/// held in fields.
/// </summary>
public class MenuUIController : MonoBehaviour
{
    /// <summary>
    /// Read only in Awake, where its orthographic size is raised on screens narrower than
    /// minScreenScale.
    /// </summary>
    [SerializeField] private Camera uiCamera;
    /// <summary>
    /// Scaled in Awake by the same factor as the camera size, so the background keeps covering the
    /// enlarged view.
    /// </summary>
    [SerializeField] private GameObject screenBG;
    /// <summary>
    /// When this board is active, Escape advances it before any other Escape handling is tried.
    /// </summary>
    public TipsBoard tipsBoard;
    public AccountBorad board_ac;
    public MenuButtonBorad board_btn;
    public CharacterBoard board_char;
    public LeaderBoard board_leader;
    public UpgradeBoard board_upgrade;
    public ChestBoard board_chest;
    public SideMenuBoard board_sideMenu;
    /// <summary>
    /// Width-to-height ratio below which Awake enlarges the camera and background. With the default
    /// 1.5, a 4:3 screen (ratio about 1.333) gets a factor of 1 + 0.167 = 1.167.
    /// </summary>
    [SerializeField] private float minScreenScale = 1.5f;
    [SerializeField] private GameObject dimBackground;

    /// <summary>
    /// Read-only access to the dim overlay object for code outside this class.
    /// </summary>
    public GameObject DimBackground
    {
        get { return dimBackground; }
    }

    [SerializeField] private UIButton btn_debugCheat;

    /// <summary>
    /// Button order for upgrades. SetupUpgradeBoard fills upgradesList in this order, so button
    /// index i maps to upgradesBtnSeq[i] and to upgradesList[i].
    /// </summary>
    [SerializeField] private UpgradesType[] upgradesBtnSeq;
    /// <summary>
    /// Rebuilt by SetupUpgradeBoard and ProcessBuy. StartInGame hands it to PrepareNewInGame, so it
    /// must hold the current levels when a run starts.
    /// </summary>
    [SerializeField] private Upgrades[] upgradesList;
    /// <summary>
    /// Button order for consumables. UpdateConsumables uses Array.IndexOf on it to find a button
    /// index, and UpdateConsumable writes saved state through it.
    /// </summary>
    [SerializeField] private ConsumablesType[] consumablesBtnSeq;
    /// <summary>
    /// Filled in the same order as consumablesBtnSeq. Its entries carry the cost and currency that
    /// ProcessBuy checks.
    /// </summary>
    [SerializeField] private Consumables[] consumablesList;
    /// <summary>
    /// Current menu view. It is written only in UpdateMenuBoards and read by Update, the button
    /// handlers and the settings handler to decide what a key or button does.
    /// </summary>
    [SerializeField] private MenuState state;
    /// <summary>
    /// Index into upgradesList when selectUpgrades is true, and into consumablesList otherwise.
    /// Every click handler and ProcessBuy reads the two fields together.
    /// </summary>
    private int currentSelectIdx;
    private bool selectUpgrades;
    /// <summary>
    /// While true, the next switch to Leaderboard shows all boards from scratch instead of hiding
    /// the upgrade board first. InitController sets it back to true.
    /// </summary>
    private bool playStartAnimation = true;
    /// <summary>
    /// Set when a start begins and cleared only if the consumable purchase fails, so repeated Play
    /// taps cannot load the scene twice.
    /// </summary>
    private bool startingInGame;

    /// <summary>
    /// Guard flag for ReportSet. OnDisable clears it.
    /// </summary>
    protected bool isSet;

    public enum MenuState
    {
        Leaderboard,
        Upgrade
    }

    /// <summary>
    /// Static event raised after the language popup stores a new language. Because it is static,
    /// OnDisable does not remove its subscribers, and they are shared by every instance.
    /// </summary>
    public static GameDelegate.VoidDelegate OnLanguageChange; //when change language

    /// <summary>
    /// Adds the four subscriptions that OnDisable removes. Call it only through ReportSet, because
    /// a second call would subscribe again and each handler would then run twice per event.
    /// </summary>
    protected void Set()
    {
        OnSceneDebug.Log("MenuUIController.Set ()");
        board_ac.onClickAdd += Board_Ac_OnClickAdd;
        board_btn.OnClickButton += HandleOnClickButtonInButtonBorad;

        board_leader.OnClickButton += HandleOnClickButtonInLeaderBorad;

        GameSave.GetInstance().OnAllTimeHighesScoreChange += HandleOnAllTimeHighesScoreChange;
    }

    /// <summary>
    /// Subscribes the Set handlers only once until OnDisable removes them, no matter how many times
    /// InitController runs.
    /// </summary>
    protected void ReportSet()
    {
        if (isSet)
        {
            return;
        }

        isSet = true;
        Set();
    }


    private void Awake()
    {
        // Both sides are cast to float so the division is not truncated. For example, 1024/768
        // gives 1.333 rather than 1.
        var screenScale = (float) Screen.width/(float) Screen.height;

        // Only screens narrower than the threshold are changed. Wider screens keep the camera size
        // and background scale set in the scene.
        if (screenScale < minScreenScale)
        {
            uiCamera.orthographicSize = 1 + (minScreenScale - screenScale); //new UI camera will need a new orthographicSize
            screenBG.transform.localScale = Vector3.one*(1 + (minScreenScale - screenScale)); //background image scale adjustment
        }

        // While the fan page is not marked liked, the leaderboard shows the reward hint sprite.
        if (!GameSave.GetInstance().LikedFansPage)
        {
            board_leader.ShowFacebookCoinRewardHintSprite();
        }

        // Grants the gem reward when the page is marked liked but the reward flag is still clear.
        // The flag is set before the currency is added, so a later Awake skips this branch.
        if (GameSave.GetInstance().LikedFansPage && !GameSave.GetInstance().LikedFansPageRewardGiven)
        {
            GameSave.GetInstance().LikedFansPageRewardGiven = true;

            GameSave.AddCurrency(GameCurrency.GEM, General.LikeFacebookFanPageGemReward);
        }

        // Calls ProcessAddHeart only while stamina is below GameTimeManager.MaxHeart.
        if(GameSave.GetInstance().Stamina < GameTimeManager.MaxHeart)
        {
				GameTimeManager.ProcessAddHeart();
        }
    }



    /// <summary>
    /// Latch that lets the fan-page redirect and its delayed reward run at most once for each
    /// controller instance.
    /// </summary>
    private bool redirectToFacebookPage;
    /// <summary>
    /// StartInGame does nothing until this is true. ShowDailyBonus and the play-tips callback set
    /// it.
    /// </summary>
    private bool readyToStart;

    /// <summary>
    /// These five subscriptions follow the component's enabled state directly. The other group
    /// waits for InitController through ReportSet.
    /// </summary>
    private void OnEnable()
    {
        board_chest.callback += OnSelectChest;
        board_upgrade.OnClickUpgrades += HandleOnClickUpgradesBtn;
        board_upgrade.OnClickConsumables += HandleOnClickConsumablesBtn;
        board_upgrade.OnClickConsumablesChest += HandleOnClickConsumablesChest;
        board_sideMenu.OnClickButton += Board_SideMenu_OnClickButton;
    }

    /// <summary>
    /// Also removes the Set subscriptions and clears isSet, so the next InitController adds them
    /// again.
    /// </summary>
    private void OnDisable()
    {
        board_chest.callback -= OnSelectChest;
        board_upgrade.OnClickUpgrades -= HandleOnClickUpgradesBtn;
        board_upgrade.OnClickConsumables -= HandleOnClickConsumablesBtn;
        board_upgrade.OnClickConsumablesChest -= HandleOnClickConsumablesChest;
        board_sideMenu.OnClickButton -= Board_SideMenu_OnClickButton;

        board_ac.onClickAdd -= Board_Ac_OnClickAdd;
        board_btn.OnClickButton -= HandleOnClickButtonInButtonBorad;
        board_leader.OnClickButton -= HandleOnClickButtonInLeaderBorad;
        GameSave.GetInstance().OnAllTimeHighesScoreChange -= HandleOnAllTimeHighesScoreChange;
        isSet = false;

    }

    /// <summary>
    /// Polls Escape every frame and handles only the first case that applies: visible tips, then an
    /// empty popup stack, then the top popup, then a running more-games event.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (tipsBoard.gameObject.activeSelf)
            {
                tipsBoard.HandleOnClickNext();
            }
            else if (GamePrepareManager.Instance.PopupController.NumOfPopupInScene() == 0 && GamePrepareManager.Instance.PopupController.NumOfPopupInQueue() == 0)
            {
                if (state == MenuState.Leaderboard)
                {

					
                    var exitParams = new Hashtable();
                    exitParams.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Advance);
                    exitParams.Add(GamePopup.POPUP_KEY.MSG, "EXIT_MSG");
                    exitParams.Add(GamePopup.POPUP_KEY.BTN_LABLE_LIST, "EXIT_YES,EXIT_NO");
                    exitParams.Add(GamePopup.POPUP_KEY.HIDE_CLOSE, true);
                    exitParams.Add(GamePopup.POPUP_KEY.ICON_LIST, "UI_QuitGame");

                    // PopImmediate shows the exit prompt at once instead of queuing it. The return
                    // value is the index of the tapped label in BTN_LABLE_LIST.
                    GamePrepareManager.Instance.PopupController.PopImmediate(
                        exitParams,
                        (popId, pState, pReturnVal) =>
                        {
                            if (pState == GamePopup.PopupState.EventTrigged)
                            {
                                if (pReturnVal == 0) //quit
                                {
                                    Application.Quit();
                                }
                                else if (pReturnVal == 1) //cancle
                                {
                                    GamePrepareManager.Instance.PopupController.CloseByID(popId);
                                }
                            }
                        });
                }
                else if (state == MenuState.Upgrade)
                {
                    // Escape in the Upgrade view returns to the Leaderboard view and puts the
                    // button board back in its leaderboard mode.
                    UpdateMenuBoards(MenuState.Leaderboard);
                    board_btn.ChangeMode(false);
                }
            }
            else if (GamePrepareManager.Instance.PopupController.GetLastPopupType() != GamePopup.PopupType.Basic) //loading不關
            {
                // The top popup is closed only after the menu tutorial has reached END, so Escape
                // cannot dismiss popups that belong to the tutorial.
                if (GameSave.GetInstance().MenuTutorialProcess == GameSave.MenuTutorialState.END)
                {
                    GamePrepareManager.Instance.PopupController.CloseTopPopup();
                }
            }
            else if (showingMoregames)
            {
                AdManager.Instance.StopEvent("moregames");
            }
        }
    }


    /// <summary>
    /// Starts a run: it shows a loading popup, spends one stamina, buys the temporary consumables
    /// and then loads the "Loading" scene.
    /// </summary>
    private void StartInGame()
    {

        // Returns early if a start is already running or the menu is not ready yet. startingInGame
        // is set before the popup opens, so a second tap in the same frame is ignored.
        if (startingInGame || !readyToStart) return;
        startingInGame = true;

        GamePrepareManager.Instance.PopupController.PopLoading(
                (popId, pState, pReturnVal) =>
            {
                // The stamina is taken and the consumables bought only once the loading popup is
                // on top. The scene loads only when that purchase reports success; on failure the
                // loading popup closes and Play can be tapped again.
                if (pState == GamePopup.PopupState.OnTop)
                {
                    GameSave.GetInstance().UseStamina(1,
                        (staminaValue, sucess) =>
                        {
                            GameSave.GetInstance().PurchaseTempConsumables(
                                (purchased) =>
                                    {
                                        if (purchased)
                                        {
                                            // Stops this component's coroutines, such as a pending
                                            // WaitToProcessBonus or the reward delay, before the
                                            // scene changes.
                                            StopAllCoroutines();
                                            // The lists passed here are the ones built by
                                            // SetupUpgradeBoard and refreshed by ProcessBuy.
                                            GamePrepareManager.Instance.PrepareNewInGame(upgradesList, consumablesList);
                                            AdManager.Instance.PreloadEvent("retry");
                                            // Preloads the retry event first, then loads the
                                            // scene.
                                            SceneManager.LoadScene("Loading");
                                        }
                                        else
                                        {
                                            GamePrepareManager.Instance.PopupController.CloseByID(popId);
                                            startingInGame = false;
                                        }
                                    });
                        });
                }
            });
    }

    /// <summary>
    /// Logs the tap and then checks network reachability before anything else. With no network it
    /// shows a message and never opens a loading popup.
    /// </summary>
    private void LoginFB()
    {
        FlurryManager.LogLoginFBTapped();
        
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GamePrepareManager.Instance.PopupController.PopMsg("NO_INTERNET");
        }
        else
        {
            // Clears the UploadScoreCancelled flag before a new login attempt.
            GameSave.GetInstance().UploadScoreCancelled = false;
            // The loading popup's id is kept so that the login callback can close that exact
            // popup, whatever the result.
            var id = GamePrepareManager.Instance.PopupController.PopLoading(null);

            FBManager.Login(
                intValue =>
                {
                    GamePrepareManager.Instance.PopupController.CloseByID(id);
                    // Casts the integer result to FBLoginState. A value other than the three
                    // handled states only closes the loading popup.
                    switch ((FBManager.FBLoginState)intValue)
                    {
                        case FBManager.FBLoginState.Login:
                        {
                            board_leader.ShowScorePanel();
                            break;
                        }
                        case FBManager.FBLoginState.NoNetwork:
                        {
                            GamePrepareManager.Instance.PopupController.PopMsg(Localization.Get("NO_INTERNET", true));
                            break;
                        }
                        case FBManager.FBLoginState.Error:
                        {
                            GamePrepareManager.Instance.PopupController.PopMsg(Localization.Get("FB_LOGIN_ERROR", true));
                            break;
                        }
                    }
                    // Runs after every login result, including errors. The query callback changes
                    // the board only when scores come back.
                    SetupLeaderBoardScore();
                });
        }
    }

    /// <summary>
    /// Queues a confirm popup about the fan page. Any triggered event closes it, but only a return
    /// value of 1 performs the redirect.
    /// </summary>
    private void WhenFacebookFanPageNotLiked()
    {
        var goToPageParams = new Hashtable();
        goToPageParams.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Confirm);
        goToPageParams.Add(GamePopup.POPUP_KEY.MSG, "FACEBOOK_PAGE");
        goToPageParams.Add(GamePopup.POPUP_KEY.BTN_LABLE, "OK");

        GamePrepareManager.Instance.PopupController.AddToQueue(goToPageParams,
            (id, state, returnVal) =>
            {
                if (state == GamePopup.PopupState.EventTrigged)
                {
                    if (returnVal == 1)
                    {
                        if (!redirectToFacebookPage)
                        {
                            // The latch and the saved liked flag are set before the redirect, so
                            // later taps open the page directly through the NEWS and FBPage
                            // handlers.
                            redirectToFacebookPage = true;
                            GameSave.GetInstance().LikedFansPage = true;
                            Debug.Log("[FacebookChk] Redirect to Facebook Page Confirmed");
                            TwitchyUnityNativeIntegration.RedirectToFacebookFanPage(General.FacebookFanPageURL, General.FacebookFanPageIOSCustomURL);

                            // The reward is granted by the coroutine after about one second, and
                            // the hint sprite is hidden at once.
                            StartCoroutine(WFFPNL_WaitAddCoin());
                            board_leader.HideFacebookCoinRewardHintSprite();
                        }
                    }
                    GamePrepareManager.Instance.PopupController.CloseByID(id);
                }
                else if(state == GamePopup.PopupState.Closing)
                {
                }
            });
    }

    /// <summary>
    /// Waits by adding Time.deltaTime until the total reaches 1, about 60 frames at 60 fps. It then
    /// marks the reward as given and adds currency from the "likeFB" cost row.
    /// </summary>
    IEnumerator WFFPNL_WaitAddCoin()
    {
        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime;
            yield return null;
        }
        GameSave.GetInstance().LikedFansPageRewardGiven = true;
        GameCostStatsRow row = GameCostStats.Instance.GetRow("likeFB");
        // The currency type comes from the row's CostType text, and the amount added is the row's
        // CostVal.
        GameCurrency currency = EnumExtensions.ParseTo<GameCurrency>(row.CostType);
        var byGem = GameSave.GetInstance().GetCurrency(currency) >= row.CostVal;
        GameSave.AddCurrency(currency, row.CostVal);
    }
    

    /// <summary>
    /// Subscribes through ReportSet and then waits for two asynchronous unlock checks. The boards
    /// are set up only when both checks report success; if either fails, nothing else happens.
    /// </summary>
    public void InitController()
    {
        ReportSet();

        GamePrepareManager.Instance.CharacterManager.CheckUnlockHamster(checkHsSuccess =>
        {
            if (checkHsSuccess)
            {
                GamePrepareManager.Instance.CharacterManager.CheckUnlockSideKick(checkSkSuccess =>
                {
                    if (checkSkSuccess)
                    {
                        // Resets the flag so that the UpdateMenuBoards call below shows every
                        // board from scratch.
                        playStartAnimation = true;

                        SetupAccountBorad();
                        SetupCharacterBoard();
                        SetupLeaderBoard();
                        // SetupUpgradeBoard must run before any switch to the Upgrade view,
                        // because that view indexes upgradesList and consumablesList.
                        SetupUpgradeBoard();

                        // During the menu tutorial the chest board is skipped here, and
                        // ShowMenuTips sets it up once the tips finish.
                        if (GameSave.GetInstance().MenuTutorialProcess == GameSave.MenuTutorialState.END)
                        {
                            if (GamePrepareManager.Instance.IAPManager.IsInitialized())
                            {
                                SetupChestBoard();
                            }
                            else
                            {
                                // When IAP is not ready yet, the chest board waits for
                                // onReadyCallback. That handler removes itself after its first
                                // call.
                                GamePrepareManager.Instance.IAPManager.onReadyCallback += IAPManager_OnReadyCallback;
                            }
                        }

                        UpdateMenuBoards(MenuState.Leaderboard);

                        SetupMoreGames();
                    }
                });
            }
        });
    }

    /// <summary>
    /// Sets readyToStart first, so Play works from this point on. When a bonus is due, the chain
    /// stops at the daily bonus popup and the rating and chest steps do not run.
    /// </summary>
    public void ShowDailyBonus()
    {
        readyToStart = true;
        if (GamePrepareManager.Instance.DailyBonusManager.IsNeedToProcessBonus())
        {
            StartCoroutine(WaitToProcessBonus(0.1f));
        }
        else
        {
            ShowRateGame();
        }
    }

    void ShowRateGame()
    {
        // Asks for a rating only while the player has not rated and more than two play days have
        // passed since the last ask. For example, with LastAskRateDay 4 the prompt needs
        // NumOfPlayDay 7 or more.
        if (!GameSave.GetInstance().IsPlayerRated && GameSave.GetInstance().NumOfPlayDay > GameSave.GetInstance().LastAskRateDay + 2)
        {
            // The ask day is saved before the popup appears, so closing the popup without rating
            // still starts a new three-day wait.
            GameSave.GetInstance().LastAskRateDay = GameSave.GetInstance().NumOfPlayDay;

            // Uses the Rating popup when the "rating" ad placement is ready, and falls back to a
            // plain Confirm popup otherwise.
            if (AdManager.Instance.IsPlacementAdReady("rating"))
            {
                var param = new Hashtable();
                param.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Rating);
                GamePrepareManager.Instance.PopupController.AddToQueue(param,
                    (id, state, returnVal) =>
                    {
                        if (state == GamePopup.PopupState.EventTrigged)
                        {
                            // Only a return value of 5 opens the store page. Any triggered event
                            // marks the player as rated, logs it and closes the popup.
                            if (returnVal == 5)
                            {
                                Application.OpenURL("http://play.google.com/store/apps/details?id=" + Application.identifier);
                            }
                            FlurryManager.LogRatingConfirm(GameSave.GetInstance().NumOfPlayDay);
                            GameSave.GetInstance().IsPlayerRated = true;
                            GamePrepareManager.Instance.PopupController.CloseByID(id);
                        }
                        else if (state == GamePopup.PopupState.Closing)
                        {
                            FlurryManager.LogRatingExit();
                        }
                    });
            }
            else
            {
                var confirmParam = new Hashtable();
                confirmParam.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Confirm);
                confirmParam.Add(GamePopup.POPUP_KEY.MSG, "RATE");
                confirmParam.Add(GamePopup.POPUP_KEY.BTN_LABLE, "OK");
                GamePrepareManager.Instance.PopupController.AddToQueue(confirmParam,
                    (id, state, returnVal) =>
                    {
                        // In the fallback popup, any triggered event opens the store page and
                        // marks the player as rated.
                        if (state == GamePopup.PopupState.EventTrigged)
                        {
                            Application.OpenURL("http://play.google.com/store/apps/details?id=" + Application.identifier);

                            FlurryManager.LogRatingConfirm(GameSave.GetInstance().NumOfPlayDay);
                            GameSave.GetInstance().IsPlayerRated = true;
                            GamePrepareManager.Instance.PopupController.CloseByID(id);
                        }
                        else if (state == GamePopup.PopupState.Closing)
                        {
                            FlurryManager.LogRatingExit();
                        }
                    });
            }
        }
        else
        {
            AutoShowChest();
        }
    }

    /// <summary>
    /// Offers a chest only when ShouldPopChest is true and SetupChestBoard has already filled the
    /// package list. Otherwise it moves on to the more-games step.
    /// </summary>
    void AutoShowChest()
    {
        if (GameTimeManager.Instance.ShouldPopChest() && specialIapPackageList != null)
        {
            int maxPackageIndex = (specialIapPackageList.Length + 1);
            // Random.Range with int arguments excludes the maximum, so id runs from 0 to Length.
            // With 3 packages, id is 0 to 3, and 3 matches no package, so OnSelectChest shows
            // nothing.
            int id = UnityEngine.Random.Range(0, maxPackageIndex);

            if (id == 0)
            {
                DateTime nextFreeChestTime = GamePrepareManager.Instance.ChestManager.ChestTime("free_chest");
                // Seconds left until the "free_chest" time, truncated to int, so 90.7 becomes 90.
                // A result of zero or less means the time has already passed.
                int countdownToNextChest = (int)(nextFreeChestTime - DateTime.UtcNow).TotalSeconds;

                if (countdownToNextChest > 0)
                {
                    // When index 0 was drawn but that countdown is still running, the draw is
                    // repeated over 1 to Length, so package 0 is not offered.
                    id = UnityEngine.Random.Range(1, maxPackageIndex);
                }
            }

            // Passes click false, which skips the tap analytics and records the offer as automatic
            // in userClick.
            OnSelectChest(id, false);
        }
        else
        {
            AutoShowMoreGames();
        }
    }

    /// <summary>
    /// Shows more games at most once per play day and only after more than three plays.
    /// LastShowMoreGames is updated first, so a failed show still counts for that day.
    /// </summary>
    void AutoShowMoreGames()
    {
        if (GameSave.GetInstance().NumOfPlayDay != GameSave.GetInstance().LastShowMoreGames 
                && GameSave.GetInstance().PlayCount > 3)
        {
            GameSave.GetInstance().LastShowMoreGames = GameSave.GetInstance().NumOfPlayDay;
            ShowMoreGames();
        }
    }

    /// <summary>
    /// Chooses one of three paths. A started in-game tutorial goes to the play tips, an unfinished
    /// menu tutorial goes to the menu tips, and otherwise the daily bonus chain runs and the Play
    /// button starts its tween.
    /// </summary>
    public void ShowTips()
    {
        OnSceneDebug.Log("menuUIController.ShowTips() InGameTutorialProcess=" + GameSave.GetInstance().InGameTutorialProcess);
        if (GameSave.GetInstance().InGameTutorialProcess == GameSave.InGameTutState.STARTED)
        {
            ShowPlayTips();
        }
        else if (GameSave.GetInstance().MenuTutorialProcess != GameSave.MenuTutorialState.END)
        {
            ShowMenuTips();
        }
        else
        {
            ShowDailyBonus();
            board_btn.StartTweenBtn();
        }
    }

    /// <summary>
    /// When the tips finish, readyToStart is set directly, the menu tutorial moves to PLAY_BTN and
    /// a run starts without a Play tap. StartInGame still applies its own guard against a second
    /// start.
    /// </summary>
    public void ShowPlayTips()
    {
        tipsBoard.ShowPlayTips(() =>
        {
            readyToStart = true;
            GameSave.GetInstance().MenuTutorialProcess = GameSave.MenuTutorialState.PLAY_BTN;
            StartInGame();
        });
    }

    /// <summary>
    /// Sets up the chest board after the menu tips, because InitController skips it until the
    /// tutorial has reached END. It then continues with the daily bonus chain.
    /// </summary>
    public void ShowMenuTips()
    {
        tipsBoard.ShowMenuTips(() =>
        {
            if (GamePrepareManager.Instance.IAPManager.IsInitialized())
            {
                SetupChestBoard();
            }
            else
            {
                GamePrepareManager.Instance.IAPManager.onReadyCallback += IAPManager_OnReadyCallback;
            }
            ShowDailyBonus();
        });
    }

    /// <summary>
    /// Checks again after the delay and skips the popup if a DailyBonus popup is already queued.
    /// Calls that overlap within the delay therefore queue at most one.
    /// </summary>
    IEnumerator WaitToProcessBonus(float time)
    {
        yield return new WaitForSeconds(time);

        if (GamePrepareManager.Instance.DailyBonusManager.IsNeedToProcessBonus() && !GamePrepareManager.Instance.PopupController.CheckPopupInQueue(GamePopup.PopupType.DailyBonus))
        {
            var param = new Hashtable();
            param.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.DailyBonus);
            // The popup receives the bonus rows, the count already collected and the current play
            // day. ProcessGetDailyBonus runs only on a triggered event.
            param.Add(GamePopup.POPUP_KEY.DAILYBONUSD_ATA, GamePrepareManager.Instance.DailyBonusManager.GetDailyBonusStatsRows());
            param.Add(GamePopup.POPUP_KEY.BONUS_GOT, GameSave.GetInstance().BonusGotCount);
            param.Add(GamePopup.POPUP_KEY.BONUS_GIVE, GameSave.GetInstance().NumOfPlayDay);
            param.Add(GamePopup.POPUP_KEY.SHOW_BANNER, true);

            GamePrepareManager.Instance.PopupController.AddToQueue(param,
                (id, state, returnVal) =>
                {
                    if (state == GamePopup.PopupState.EventTrigged)
                        GamePrepareManager.Instance.DailyBonusManager.ProcessGetDailyBonus();
                });
        }
    }

    /// <summary>
    /// The exp bar maximum is the Exp value from the stats row of the player's current rank.
    /// </summary>
    private void SetupAccountBorad()
    {
        board_ac.Setup();
        var rank = GameSave.GetInstance().PlayerRank;
        UpdateExp(rank, GameSave.GetInstance().PlayerExp, GamePrepareManager.Instance.PlayerDataManager.GetRankStatsRow(rank).Exp);
    }

    public void UpdateAccountBoardd()
    {
    }

    /// <summary>
    /// Public pass-through, so code outside this class can refresh the exp bar without holding
    /// board_ac.
    /// </summary>
    public void UpdateExp(int rank, int exp, int maxExp)
    {
        board_ac.UpdateExp(rank, exp, maxExp);
    }

    /// <summary>
    /// Shows the selected hamster skin. An empty sidekick id clears the sidekick slot, and a
    /// sidekick is shown only when its saved level is above 0.
    /// </summary>
    private void SetupCharacterBoard()
    {
        var hamsterStat = GamePrepareManager.Instance.CharacterManager.GetHamsterStatsRow(GameSave.GetInstance().SelectedHamster);
        board_char.ChangeHamster(hamsterStat.Skin);


        if (!GameSave.GetInstance().SelectedSidekick.IsNullOrEmpty())
        {
            var sideKickStat = GamePrepareManager.Instance.CharacterManager.GetSideKickStatsRow(GameSave.GetInstance().SelectedSidekick);
            board_char.ChangeSideKick(sideKickStat.Skin, GameSave.GetInstance().GetSidekickLevel(sideKickStat.SideKickID) > 0);
        }
        else
        {
            board_char.ChangeSideKick(string.Empty, false);
        }
        
        // Uses plain assignment rather than +=, so running the setup again replaces the click
        // handlers instead of stacking them.
        board_char.onClickHamster = OnClickHamster;
        board_char.onClickSideKick = OnClickSideKick;
    }

    /// <summary>
    /// Pass-throughs that let other code change the shown skins without reaching into board_char.
    /// </summary>
    public void ChangeHamster(string skinID)
    {
        board_char.ChangeHamster(skinID);
    }

    public void ChangeSidekick(string skinID, bool show)
    {
        board_char.ChangeSideKick(skinID, show);
    }

    private void SetupLeaderBoard()
    {
        // "N0" formats the number with group separators and no decimals, for example 1234567 as
        // "1,234,567" in an en-US culture.
        board_leader.LocalScore = GameSave.GetInstance().HighestGameScoreAllTime.ToString("N0");
    }

    /// <summary>
    /// Keeps the local score in step with GameSave, using the same format as
    /// SetupLeaderBoardScore's setup.
    /// </summary>
    private void HandleOnAllTimeHighesScoreChange(int intValue)
    {
        board_leader.LocalScore = intValue.ToString("N0");
    }

    //这个是外部给的Score
    public void SetupLeaderBoardScore()
    {
        // Queries remote scores. A failed query leaves the board as it was, so scoresReady stays
        // in whatever state the board had before.
        FBManager.QueryScores(
             (isSuccessful, scorelist) =>
            {
                if (isSuccessful)
                {
                    board_leader.SetupScores(scorelist);
                }
            });
    }


    /// <summary>
    /// Builds both lists in button order from PowerupsManager and selects upgrade 0. upgradesBtnSeq
    /// must have at least one entry, because index 0 is read right afterwards.
    /// </summary>
    private void SetupUpgradeBoard()
    {
        //setup upgrades button
        upgradesList = new Upgrades[upgradesBtnSeq.Length];
        for (var i = 0; i < upgradesBtnSeq.Length; i++)
        {
            upgradesList[i] = GamePrepareManager.Instance.PowerupsManager.GetUpgrades(upgradesBtnSeq[i]);
        }
        board_upgrade.SetUpgradesButtons(upgradesList);

        //setup consumables button
        consumablesList = new Consumables[consumablesBtnSeq.Length];
        for (var i = 0; i < consumablesBtnSeq.Length; i++)
        {
            consumablesList[i] = GamePrepareManager.Instance.PowerupsManager.GetConsumables(consumablesBtnSeq[i]);
        }
        board_upgrade.SetConsumablesButtons(consumablesList);
        // The consumable chest button gets the saved time for "chest_items", the same id that
        // HandleOnClickConsumablesChest refreshes.
        board_upgrade.SetupConsumableChest(GamePrepareManager.Instance.ChestManager.ChestTime("chest_items"));

        currentSelectIdx = 0;
        selectUpgrades = true;
        board_upgrade.SelectItem(true, currentSelectIdx);
        // The second argument is true when a level above the current one is defined. For example,
        // an upgrade at level 2 asks whether level 3 exists.
        board_leader.PresetInfo(upgradesList[currentSelectIdx],
            GamePrepareManager.Instance.PowerupsManager.IsUpgradesDefined(upgradesList[currentSelectIdx].type,
                upgradesList[currentSelectIdx].level + 1));
    }

    public void UpdateConsumables(ConsumablesType type)
    {
        // Maps a type to its button index. A type missing from consumablesBtnSeq gives -1 and is
        // ignored.
        int idx = Array.IndexOf(consumablesBtnSeq, type);
        if (idx != -1)
        {
            board_upgrade.UpdateConsumablesButton(consumablesList[idx], idx);
        }

    }

    /// <summary>
    /// Records the view first, so any handler that reads state sees the new view while the board
    /// animations are still running.
    /// </summary>
    public void UpdateMenuBoards(MenuState pState)
    {
        state = pState;
        switch (state)
        {
            case MenuState.Leaderboard:
                {
                    // The first switch shows every board at once and clears the flag. Later
                    // switches hide the upgrade board first and restore the leaderboard layout in
                    // the hide callback.
                    if (playStartAnimation)
                    {
                        playStartAnimation = false;
                        board_ac.ShowBoard(null);
                        board_btn.ShowBoard(null);
                        board_char.ShowBoard(null);
                        board_leader.ShowBoard(() => { }); board_chest.ShowBoard(null);
                        board_btn.ChangeMode(false);
                        // When logged in, the board shows the score panel and fetches scores only
                        // if they are not ready yet. Otherwise it shows the login panel.
                        if (FBManager.IsLoggedIn())
                        {
                            board_leader.ShowScorePanel();
                            if (!board_leader.scoresReady)
                            {
                                SetupLeaderBoardScore();
                            }
                        }
                        else
                        {
                            board_leader.ShowLoginPanel();
                        }
                    }
                    else
                    {
                        // Everything inside this callback runs only after the upgrade board has
                        // finished hiding.
                        board_upgrade.HideBoard(() =>
                        {
                            board_btn.ChangeMode(false);
                            board_char.ShowBoard(() => { });
                            board_chest.ShowBoard(null);
                            if (FBManager.IsLoggedIn())
                            {
                                board_leader.ShowScorePanel();
                                if (!board_leader.scoresReady)
                                {
                                    SetupLeaderBoardScore();
                                }
                            }
                            else
                            {
                                board_leader.ShowLoginPanel();
                            }
                        });    
                    }

                    break;
                }
            case MenuState.Upgrade:
                {
                    // Temporary purchases are worked out before the buttons refresh, so the
                    // buttons reflect the temp-buy flags.
                    TempPurchaseConsumables();
                    board_upgrade.UpdateAllConsumablesButton();
                    board_chest.HideBoard(null);
                        board_char.HideBoard(() => {});
                        board_upgrade.ShowBoard(null);
                        // The info panel shows whichever item is currently selected, an upgrade or
                        // a consumable, using currentSelectIdx.
                        if (selectUpgrades)
                        {
                            board_leader.ShowUpgradesContent(upgradesList[currentSelectIdx],
                                GamePrepareManager.Instance.PowerupsManager.IsUpgradesDefined(
                                    upgradesList[currentSelectIdx].type, upgradesList[currentSelectIdx].level + 1));
                        }
                        else
                        {
                            board_leader.ShowConsumablesContent(consumablesList[currentSelectIdx], true);
                        }
                        board_btn.ChangeMode(true);

                    break;
                }
        }
    }

    /// <summary>
    /// Handles the Buy button for the current selection. Upgrades are bought with currency. A
    /// consumable is switched off if active, switched on if one is already owned, and bought
    /// otherwise.
    /// </summary>
    private void ProcessBuy()
    {
        if (selectUpgrades)
        {
            // Checks the cost against the held currency before spending. A cost above the balance
            // only shows the not-enough popup.
            if (upgradesList[currentSelectIdx].upgradeCost > GameSave.GetInstance().GetCurrency(upgradesList[currentSelectIdx].currency))
            {
                GamePrepareManager.Instance.PopupController.PopNotEnoughCurrency(upgradesList[currentSelectIdx].currency, upgradesList[currentSelectIdx].upgradeCost);
            }
            else
            {
                // The index and type are captured before the async purchase, because
                // currentSelectIdx may change while the callbacks are waiting.
                var targetIdx = currentSelectIdx;
                var targetType = upgradesList[currentSelectIdx].type;
                GamePrepareManager.Instance.UseCurrencyWithLoading(upgradesList[currentSelectIdx].currency, upgradesList[currentSelectIdx].upgradeCost,
                (success) =>
                {
                    if (success)
                    {
                        GamePrepareManager.Instance.PowerupsManager.PurchaseUpgrades(targetType,
                            upgradeSuccess =>
                            {
                                if (upgradeSuccess)
                                {
                                    FlurryManager.LogPowerupUpgraded(Enum.GetName(typeof (UpgradesType), targetType), GameSave.GetInstance().GetUpgradesLevel(targetType, true));
                                    // Reads the entry again from PowerupsManager after a
                                    // successful purchase, so its level and cost show the new
                                    // state.
                                    upgradesList[targetIdx] = GamePrepareManager.Instance.PowerupsManager.GetUpgrades(targetType);
                                    board_upgrade.UpdateUpgradesButtons(upgradesList[targetIdx], targetIdx);
                                    board_leader.ShowUpgradesContent(upgradesList[targetIdx],
                                        GamePrepareManager.Instance.PowerupsManager.IsUpgradesDefined(
                                            targetType,
                                            upgradesList[targetIdx].level + 1));
                                }
                            });
                    }
                });
            }
        }
        else
        {
            var type = consumablesList[currentSelectIdx].type;
            var state = GameSave.GetInstance().GetConsumablesState(type);
            // An active consumable is switched off and its saved state is written right away.
            if (state) //cancel
            {
                GameSave.GetInstance().SetConsumablesState(type, false, true);
                FlurryManager.LogConsumableActive(type.GetName(), "cancel");
                UpdateConsumable(currentSelectIdx, false);
                board_leader.ShowConsumablesContent(consumablesList[currentSelectIdx], true);
            }
            else
            {
                // With at least one owned, the consumable is switched on without spending any
                // currency.
                var hasCount = GameSave.GetInstance().GetConsumableQty(type, true);
                if (hasCount > 0)
                {
                    board_leader.ShowConsumablesContent(consumablesList[currentSelectIdx], true);
                    UpdateConsumable(currentSelectIdx, true);
                    FlurryManager.LogConsumableActive(type.GetName(), "existed");
                }
                else if (GameSave.GetInstance().GetCurrency(consumablesList[currentSelectIdx].currency) <
                         consumablesList[currentSelectIdx].cost)
                {
                    board_leader.ShowConsumablesContent(consumablesList[currentSelectIdx], true);
                    UpdateConsumable(currentSelectIdx, false);
                    GamePrepareManager.Instance.PopupController.PopNotEnoughCurrency(consumablesList[currentSelectIdx].currency, consumablesList[currentSelectIdx].cost);
                }
                else
                {
                    // Keeps the index in a local variable for the asynchronous callbacks, the same
                    // way the upgrade path does.
                    var targetIdx = currentSelectIdx;
                    GamePrepareManager.Instance.UseCurrencyWithLoading(
                        consumablesList[currentSelectIdx].currency, consumablesList[currentSelectIdx].cost, (success) =>
                        {
                            if (success)
                            {
                                GamePrepareManager.Instance.PowerupsManager.PurchaseConsumables(type,
                                    upgradeSuccess =>
                                    {
                                        if (upgradeSuccess)
                                        {
                                            // The state is saved as active only after both the
                                            // currency spend and the purchase report success.
                                            GameSave.GetInstance().SetConsumablesState(type, true, true);
                                            UpdateConsumable(targetIdx, true);
                                            board_leader.ShowConsumablesContent(consumablesList[targetIdx], true);
                                            FlurryManager.LogConsumableActive(type.GetName(), "purchase");
                                        }
                                    });
                            }
                        });
                }
            }
        }
    }

    /// <summary>
    /// Runs only when GetConsumablesStates() is nonzero and no temporary spend has been recorded
    /// yet. It adds up the cost of each active consumable that has none owned.
    /// </summary>
    public void TempPurchaseConsumables()
    {
        // Example: two such consumables cost 100 coins and 5 gems. With 80 coins held, all flags
        // are reset; otherwise TempUsedCoins becomes 100 and TempUsedGems becomes 5.
        if (GameSave.GetInstance().GetConsumablesStates() != 0
            && GameSave.GetInstance().TempUsedCoins == 0
            && GameSave.GetInstance().TempUsedGems == 0)
        {
            int temppurchaseCoins = 0, temppurchaseGems = 0;
            var allconsumablesType = Enum.GetValues(typeof(ConsumablesType));
            foreach (ConsumablesType type in allconsumablesType)
            {
                if (GameSave.GetInstance().GetConsumablesState(type)
                        && GameSave.GetInstance().GetConsumableQty(type, true) < 1)
                {
                    Consumables consumables = GamePrepareManager.Instance.PowerupsManager.GetConsumables(type);
                    if (consumables.currency == GameCurrency.COIN)
                        temppurchaseCoins += consumables.cost;
                    else if (consumables.currency == GameCurrency.GEM)
                        temppurchaseGems += consumables.cost;
                    // The temp-buy flag is set for each type during the loop, before affordability
                    // is known, and is cleared below if either total cannot be paid.
                    GameSave.GetInstance().SetConsumableTempBuy(type, true);
                }
            }

            // A shortfall in either currency resets every temp-buy flag, so no partial set of
            // consumables is bought.
            if (GameSave.GetInstance().Coins < temppurchaseCoins
                || GameSave.GetInstance().Gems < temppurchaseGems)
            {
                GameSave.GetInstance().ResetConsumablesTempBuy();
            }
            else
            { 
                //first time use temp consumables, we need to record the used temp amount right now
                //to purchase them all in this inGame, and pay back the temp amount in one time when the inGame end.
                GameSave.GetInstance().TempUsedCoins = temppurchaseCoins;
                GameSave.GetInstance().TempUsedGems = temppurchaseGems;
            }
        }
    }

    /// <summary>
    /// Updates the button state and the saved state for idx, makes it the current consumable
    /// selection and refreshes the info panel.
    /// </summary>
    private void UpdateConsumable(int idx, bool state)
    {
        Debug.Log("UpdateConsumable :" + Enum.GetName(typeof (ConsumablesType), consumablesBtnSeq[idx]) + " state:" + state);
        board_upgrade.UpdateConsumablesButtonState(idx, state);
        GameSave.GetInstance().SetConsumablesState(consumablesBtnSeq[idx], state, true);

        this.currentSelectIdx = idx;
        selectUpgrades = false;
        Debug.Log("ShowConsumablesContent :" + Enum.GetName(typeof (ConsumablesType), consumablesList[idx].type) + " state:" + state);
        board_leader.ShowConsumablesContent(consumablesList[idx], true);
    }

    /// <summary>
    /// Loads the SPECIAL packages whose cost types match the filter into specialIapPackageList.
    /// AutoShowChest and OnSelectChest do nothing while that list is still null.
    /// </summary>
    public void SetupChestBoard(bool reload = false)
    {
        specialIapPackageList = GamePrepareManager.Instance.IAPManager.GetPackageStatsRowList(
                "AD|IAP", IAPManager.PackageType.SPECIAL);
        board_chest.SetupChest(specialIapPackageList, reload);
    }

    /// <summary>
    /// When the ad is not ready, the button is hidden and a preload callback is registered. On the
    /// first successful preload the callback shows the button and removes itself.
    /// </summary>
    public void SetupMoreGames()
    {
        if (AdManager.Instance.IsPlacementAdReady("moregames"))
        {
            board_sideMenu.ActiveButton(SideMenuBoard.SideMenuButtonName.MoreGames, true);
            board_sideMenu.ResetFrame();
        }
        else
        {
            board_sideMenu.ActiveButton(SideMenuBoard.SideMenuButtonName.MoreGames, false);
            board_sideMenu.ResetFrame();
            AdManager.Instance.AddPreloadCallback("moregames", success =>
            {
                if (success)
                {
                    board_sideMenu.ActiveButton(SideMenuBoard.SideMenuButtonName.MoreGames, true);
                    board_sideMenu.ResetFrame();
                    AdManager.Instance.RemovePreloadCallback("moregames");
                }
            });
            AdManager.Instance.PreloadEvent("moregames");
        }
    }

    /// <summary>
    /// True from the more-games start callback until the loading popup closes. Update reads it to
    /// stop the event on Escape.
    /// </summary>
    private bool showingMoregames;
    /// <summary>
    /// Opens an ad loading popup and starts the event with the saved language in lower case. The
    /// start callback blocks closing the popup, and the stop callback closes it.
    /// </summary>
    private void ShowMoreGames()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GamePrepareManager.Instance.PopupController.PopMsg("NO_INTERNET");
        }
        else
        {
            var popupid = GamePrepareManager.Instance.PopupController.PopAdLoading((id, pstate, returnVal) =>
            {
                // When the loading popup closes, the flag is cleared and the next preload is
                // requested.
                if (pstate == GamePopup.PopupState.Closing)
                {
                    showingMoregames = false;
                    AdManager.Instance.PreloadEvent("moregames");
                }
            });

            var eventData = new Dictionary<string, object>();
            eventData.Add("locale", GameSave.GetInstance().SelectedLanguage.ToLower());
            AdManager.Instance.StartEvent("moregames", eventData);

            AdManager.Instance.AddStartCallback("moregames",
                success =>
                {
                    showingMoregames = true;
                    var popup = GamePrepareManager.Instance.PopupController.GetPopupByID(popupid);
                    if (popup != null)
                    {
                        popup.DisableClose();
                    }
                    AdManager.Instance.RemoveStartCallback("moregames");
                });
            AdManager.Instance.AddStopCallback("moregames", () =>
            {
                AdManager.Instance.RemoveStopCallback("moregames");
                GamePrepareManager.Instance.PopupController.CloseLoading();
            });
        }
    }

    /// <summary>
    /// Called by board_chest for taps. It closes the side menu if open and passes click true.
    /// </summary>
    private void OnSelectChest(int intValue)
    {
        if (board_sideMenu.IsOpen)
        {
            board_sideMenu.OnClickClose();
        }
        OnSelectChest(intValue, true);
    }

    PackageStatsRow[] specialIapPackageList;
    /// <summary>
    /// Ignores indices outside specialIapPackageList. CostType "IAP" queues a purchase popup, "AD"
    /// shows a chest popup at once, and any other value does nothing.
    /// </summary>
    private void OnSelectChest(int intValue, bool click)
    {
        if (specialIapPackageList != null && intValue < specialIapPackageList.Length)
        {
            var package = specialIapPackageList[intValue];

            if (package.CostType == "IAP")
            {
                // iap process
                if (click)
                {
                    // The tap is logged by package kind only when the user tapped. Automatic
                    // offers skip these logs.
                    if (package.Popup == "HamsterPack")
                    {
                        FlurryManager.LogHamsterPackTapped(package.StoreId);
                    }
                    else if (package.Popup == "SideKickPack")
                    {
                        FlurryManager.LogSidekickPackTapped(package.StoreId);
                    }
                    else if (package.Popup == "ConsumablePack")
                    {
                        FlurryManager.LogConsumablePackTapped(package.StoreId);
                    }
                }

                // Saved so that HandleIapAction can log whether the purchase began with a user
                // tap.
                userClick = click;
                var chestParams = new Hashtable();
                // The package row's Popup text is parsed into the PopupType that decides which
                // popup appears.
                chestParams.Add(GamePopup.POPUP_KEY.TYPE, package.Popup.ParseTo<GamePopup.PopupType>());
                chestParams.Add(GamePopup.POPUP_KEY.TITLE, package.Title);
                chestParams.Add(GamePopup.POPUP_KEY.MSG, package.Title + "_MSG");
                chestParams.Add(GamePopup.POPUP_KEY.BTN_LABLE, package.PriceString);
                chestParams.Add(GamePopup.POPUP_KEY.ICON_LIST, package.Icon.CutLeft(','));
                chestParams.Add(GamePopup.POPUP_KEY.LABLE_LIST, package.IconLable);

                GamePrepareManager.Instance.PopupController.AddToQueue(chestParams,
                    (popId, pState, pReturnVal) =>
                    {
                        if (pState == GamePopup.PopupState.EventTrigged)
                        {
                            // Return value 0 starts the purchase. The package is remembered and
                            // HandleIapAction subscribes before Purchase is called, so the result
                            // is not missed. Any triggered event closes the popup.
                            if (pReturnVal == 0)
                            {
                                GamePrepareManager.Instance.PopupController.PopLoading(null);
                                selectedIapPackage = package;
                                GamePrepareManager.Instance.IAPManager.iapCallback += HandleIapAction;
                                GamePrepareManager.Instance.IAPManager.Purchase(package.StoreId, true);
                            }
                            GamePrepareManager.Instance.PopupController.CloseByID(popId);
                        }
                    }
                );
            }
            else if (package.CostType == "AD")
            {
                if (click)
                {
                    FlurryManager.LogFreeChestTapped();
                }
                // ad process

                var chestParams = new Hashtable();
                chestParams.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Chest);
                chestParams.Add(GamePopup.POPUP_KEY.TITLE, package.Title);
                chestParams.Add(GamePopup.POPUP_KEY.MSG, package.Title + "_MSG");
                chestParams.Add(GamePopup.POPUP_KEY.CHEST_ID, package.StoreId);
                chestParams.Add(GamePopup.POPUP_KEY.BTN_LABLE, package.PriceString);
                chestParams.Add(GamePopup.POPUP_KEY.ICON_LIST, package.Icon.CutLeft(','));

                var popupID = GamePrepareManager.Instance.PopupController.PopImmediate(chestParams,
                    (popId, pState, returnVal) =>
                    {
                        if (pState == GamePopup.PopupState.EventTrigged)
                        {
                            GamePrepareManager.Instance.PopupController.CloseByID(popId);

                            // After the chest ad loads, SetupChestBoard reloads the package list
                            // and the chest board.
                            GamePrepareManager.Instance.ChestManager.LoadChestAd("free_chest", () =>
                            {
                                SetupChestBoard();
                            });
                        }
                        else if (pState == GamePopup.PopupState.Closing)
                        {
                            chestPopup = null;
                        }
                    });

                // The popup is kept in chestPopup and cleared again by the Closing branch above.
                chestPopup = (GamePopup.ChestPopup)GamePrepareManager.Instance.PopupController.GetPopupByID(popupID);
            }
        }

        
    }

    /// <summary>
    /// Set just before a purchase. It is cleared when the result popup reports any state, or at
    /// once when the purchase fails.
    /// </summary>
    PackageStatsRow selectedIapPackage;
    /// <summary>
    /// Closes the loading popup, then shows either a result popup or an error message. It always
    /// unsubscribes at the end, so each purchase subscribes exactly once.
    /// </summary>
    void HandleIapAction(bool success, string msg)
    {
        GamePrepareManager.Instance.PopupController.CloseLoading();
        Debug.Log("HandleIapAction:" + msg);
        if (success)
        {

            var param = new Hashtable();
            param.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Advance);
            param.Add(GamePopup.POPUP_KEY.MSG, msg);
            param.Add(GamePopup.POPUP_KEY.HIDE_CLOSE, true);
            param.Add(GamePopup.POPUP_KEY.BTN_LABLE_LIST, "CONFIRM");

            // Icons and purchase logs are added only while a package is remembered.
            if(selectedIapPackage != null)
            {
                param.Add(GamePopup.POPUP_KEY.ICON_ATLAS, board_chest.IconAtlas);
                param.Add(GamePopup.POPUP_KEY.ICON_LIST, selectedIapPackage.Icon.GetSplited(0, ','));
                
                if (selectedIapPackage.Popup == "HamsterPack")
                {
                    FlurryManager.LogHamsterPackPurchased(selectedIapPackage.StoreId, userClick);
                }
                else if (selectedIapPackage.Popup == "SideKickPack")
                {
                    FlurryManager.LogSidekickPackPurchased(selectedIapPackage.StoreId, userClick);
                }
                else if (selectedIapPackage.Popup == "ConsumablePack")
                {
                    FlurryManager.LogConsumablePackPurchased(selectedIapPackage.StoreId, userClick);
                }
            }

            GamePrepareManager.Instance.PopupController.AddToQueue(param, 
                (popId, pState, pReturnVal) =>
                {
                    if (pState == GamePopup.PopupState.EventTrigged )
                    {
                        // On confirm the chest board is rebuilt with reload true.
                        SetupChestBoard(true);
                        GamePrepareManager.Instance.PopupController.CloseByID(popId);
                    }
                    selectedIapPackage = null;
                });
        }
        else
        {
            selectedIapPackage = null;
            GamePrepareManager.Instance.PopupController.PopMsg(msg);
        }

        GamePrepareManager.Instance.IAPManager.iapCallback -= HandleIapAction;
    }

    /// <summary>
    /// One-shot handler. It sets up the chest board and then unsubscribes itself.
    /// </summary>
    void IAPManager_OnReadyCallback()
    {
        SetupChestBoard();
        GamePrepareManager.Instance.IAPManager.onReadyCallback -= IAPManager_OnReadyCallback;
    }

    /// <summary>
    /// Closes any open side menu and chest board first. The chest board is reloaded when the
    /// character popup's callback runs.
    /// </summary>
    void OnClickHamster()
    {
        if (board_sideMenu.IsOpen)
        {
            board_sideMenu.OnClickClose();
        }

        if (board_chest.IsOpen)
        {
            board_chest.OnClickClose();
        }
        GamePrepareManager.Instance.CharacterManager.ShowHamsterPopup(() =>
        {
            FlurryManager.LogEnterCharacterPage();
            SetupChestBoard(true);
        });
    }

    void OnClickSideKick()
    {
        if (board_sideMenu.IsOpen)
        {
            board_sideMenu.OnClickClose();
        }

        if (board_chest.IsOpen)
        {
            board_chest.OnClickClose();
        }
        GamePrepareManager.Instance.CharacterManager.ShowSideKickPopup(false, () =>
        {
            FlurryManager.LogEnterSidekickPage();
            SetupChestBoard(true);
        });
    }

    /// <summary>
    /// Closes the side menu and chest board, then opens the shop for the given package type.
    /// </summary>
    void Board_Ac_OnClickAdd(IAPManager.PackageType pType)
    {
        if (board_sideMenu.IsOpen)
        {
            board_sideMenu.OnClickClose();
        }

        if (board_chest.IsOpen)
        {
            board_chest.OnClickClose();
        }
        GamePrepareManager.Instance.PopupController.PopShop(pType);
    }

    /// <summary>
    /// Applies the saved setting that matches the tapped option. Only triggered events are handled.
    /// </summary>
    private void HandleOnClickSettingOption(int id, GamePopup.PopupState pState, int returnVal)
    {
        if (pState == GamePopup.PopupState.EventTrigged)
        {
            Debug.Log("HandleOnClickSettingOption EventTrigged:" + returnVal);
            switch ((GamePopup.OptionPopup.OptionBtnIndex)returnVal)
                {
                    case GamePopup.OptionPopup.OptionBtnIndex.Music:
                        // Music plays or stops according to the saved Music setting. SFX is
                        // switched by copying the saved SFX setting.
                        if (GameSave.GetInstance().GetGameSettingState(GameGlobal.SettingOption.Music))
                            AudioManager.PlayMuisc();
                        else
                            AudioManager.StopMuisc();
                        break;
                    case GamePopup.OptionPopup.OptionBtnIndex.SFX:
                        AudioManager.PlaySFX = GameSave.GetInstance().GetGameSettingState(GameGlobal.SettingOption.SFX);
                        break;
                    case GamePopup.OptionPopup.OptionBtnIndex.ControlSwitch:
                        break;
                    case GamePopup.OptionPopup.OptionBtnIndex.FBLogout:
                        // The login and score panels change only in the Leaderboard view. In the
                        // Upgrade view the leaderboard panel is left as it is.
                        if (state == MenuState.Leaderboard)
                        {
                            board_leader.ShowLoginPanel();
                        }
                        break;
                    case GamePopup.OptionPopup.OptionBtnIndex.FBLogin:
                        if (state == MenuState.Leaderboard)
                        {
                            board_leader.ShowScorePanel();
                            if (!board_leader.scoresReady)
                            {
                                SetupLeaderBoardScore();
                            }
                        }
                        break;
                    case GamePopup.OptionPopup.OptionBtnIndex.Opening:
                        var openhintparam = new Hashtable();
                        openhintparam.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Confirm);
                        openhintparam.Add(GamePopup.POPUP_KEY.MSG, "LOAD_OPENING");
                        openhintparam.Add(GamePopup.POPUP_KEY.BTN_LABLE, "Yes");
                        GamePrepareManager.Instance.PopupController.PopImmediate(openhintparam, (popId, ps, pReturnVal) =>
                        {
                            if (ps == GamePopup.PopupState.EventTrigged)
                            {
                            }
                        });
                        break;
                    case GamePopup.OptionPopup.OptionBtnIndex.Notification:

                        break;
                    case GamePopup.OptionPopup.OptionBtnIndex.Crdits:
                        var creditParams = new Hashtable();
                        creditParams.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Credits);
                        GamePrepareManager.Instance.PopupController.PopImmediate(creditParams, (popId, ps, pReturnVal) => { });
                        break;
                    case GamePopup.OptionPopup.OptionBtnIndex.Languages:
                        FlurryManager.LogLanguageBtn();
                        var param = new Hashtable();
                        param.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Languages);
                        param.Add(GamePopup.POPUP_KEY.SELECTED_INDEX, GameSave.GetInstance().LanguagesIndex);
                        GamePrepareManager.Instance.PopupController.PopImmediate(param, (popId, ps, pReturnVal) =>
                        {
                            if (ps == GamePopup.PopupState.EventTrigged)
                            {
                                // The returned index selects from Localization.knownLanguages and
                                // is saved as LanguagesIndex. OnLanguageChange is raised only
                                // after the new language is set and saved.
                                Localization.language = Localization.knownLanguages[pReturnVal];
                                GameSave.GetInstance().LanguagesIndex = pReturnVal;
                                GameSave.GetInstance().SaveGameSetting();
                                FlurryManager.LogLanguageChange(GameSave.GetInstance().SelectedLanguage);
                                if (OnLanguageChange != null)
                                {
                                    OnLanguageChange();
                                }
                            }
                        });
                        break;
                    case GamePopup.OptionPopup.OptionBtnIndex.GPlugSignOut:
                        break;
                    case GamePopup.OptionPopup.OptionBtnIndex.GPlugSignIn:
                        break;
                }
        }
        else if(pState == GamePopup.PopupState.Closing)
        {

        }
    }

    /// <summary>
    /// Closes the side menu and chest board first, then treats intValue as a LeaderBoard.ButtonID.
    /// </summary>
    private void HandleOnClickButtonInLeaderBorad(int intValue)
    {
        OnSceneDebug.Log("MenuUIController.HandleOnClickButtonInLeaderBorad () intValue=" + intValue);

        if (board_sideMenu.IsOpen)
        {
            board_sideMenu.OnClickClose();
        }

        if (board_chest.IsOpen)
        {
            board_chest.OnClickClose();
        }

        switch ((LeaderBoard.ButtonID)intValue)
        {
            case LeaderBoard.ButtonID.DAILYBONUS:
                {
                    FlurryManager.LogDailybonusBtn();
                    var param = new Hashtable();
                    param.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.DailyBonus);
                    param.Add(GamePopup.POPUP_KEY.DAILYBONUSD_ATA,
                        GamePrepareManager.Instance.DailyBonusManager.GetDailyBonusStatsRows());
                    param.Add(GamePopup.POPUP_KEY.BONUS_GOT, GameSave.GetInstance().BonusGotCount);
                    param.Add(GamePopup.POPUP_KEY.BONUS_GIVE, GameSave.GetInstance().NumOfPlayDay);
                    param.Add(GamePopup.POPUP_KEY.SHOW_BANNER, true);

                    // Unlike the queued daily bonus in WaitToProcessBonus, this popup opens at
                    // once whenever the button is tapped.
                    GamePrepareManager.Instance.PopupController.PopImmediate(param,
                    (id, state, returnVal) =>
                    {
                        if (state == GamePopup.PopupState.EventTrigged)
                        {
                            GamePrepareManager.Instance.DailyBonusManager.ProcessGetDailyBonus();
                        }
                    });
                    break;
                }
            case LeaderBoard.ButtonID.COLLECTION:
                {
                    FlurryManager.LogCollectionTapped();
                    var param = new Hashtable();
                    param.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Collection);
                    param.Add(GamePopup.POPUP_KEY.DATA_LIST,
                        GamePrepareManager.Instance.CollectionManager.GetAllCollectionStatsRow());
                    param.Add(GamePopup.POPUP_KEY.SHOW_BANNER, true);
                    GamePrepareManager.Instance.PopupController.PopImmediate(param,
                    (id, pState, returnVal) =>
                    {
                        if (pState == GamePopup.PopupState.EventTrigged)
                        {
                            // Casts the popup to CollectionPopup and uses the return value to pick
                            // a collection. The cells are refreshed once the reward callback runs.
                            var popup = (GamePopup.CollectionPopup) GamePrepareManager.Instance.PopupController.GetPopupByID(id);
                            CollectionStatsRow colData = popup.GetCollection(returnVal);
                            GamePrepareManager.Instance.CollectionManager.GetCollectionReward(colData, boolValue =>
                            {
                                FlurryManager.LogCollectionClaimed(colData.NAME);
                                popup.UpdateCellData();
                            });
                        }
                    });
                    break;
                }
            case LeaderBoard.ButtonID.SETTING:
                {
                    FlurryManager.LogSettingBtn();

                    var param = new Hashtable();
                    param.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Option);
                    param.Add(GamePopup.POPUP_KEY.SHOW_BANNER, true);
                    // HandleOnClickSettingOption receives every event from the option popup.
                    GamePrepareManager.Instance.PopupController.PopImmediate(param, HandleOnClickSettingOption);
                    break;
                }
            case LeaderBoard.ButtonID.NEWS:
                {
                    // When the page is marked liked, it opens directly in the browser; otherwise
                    // the confirm popup is queued.
                    if (GameSave.GetInstance().LikedFansPage)
                    {
                        string facebookUrl = "https://touch.facebook.com/" + FBManager.app_name;
                        Application.OpenURL(facebookUrl);
                    }
                    else
                    {
                        WhenFacebookFanPageNotLiked();
                    }
                    break;
                }
            case LeaderBoard.ButtonID.LOGIN:
                LoginFB();
                break;
            case LeaderBoard.ButtonID.BUY:
                ProcessBuy();
                break;
            case LeaderBoard.ButtonID.RELOAD:
                // Runs UpdateMenuBoards again with the current view, which refreshes its boards
                // without changing state.
                UpdateMenuBoards(state);
                break;
            case LeaderBoard.ButtonID.G_PLUS:
                break;
            case LeaderBoard.ButtonID.G_PLAY:
                break;
            case LeaderBoard.ButtonID.ADD_FRIEND:
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    GamePrepareManager.Instance.PopupController.PopMsg("NO_INTERNET");
                }
                else
                {
                    // Sends a request with the list of friends already invited. Only a non-empty
                    // result is added to the saved list.
                    FBManager.SendAppRequest(GameSave.GetInstance().InvitedFriendList,
                        values =>
                        {
                            if (values.Length > 0)
                            {
                                GameSave.GetInstance().AddInvitedFriends(values);
                            }
                        }
                        );
                }
                break;
        }
    }

    /// <summary>
    /// intValue is the button index, so it selects upgradesList[intValue] and marks the selection
    /// as an upgrade.
    /// </summary>
    private void HandleOnClickUpgradesBtn(int intValue)
    {
        AudioManager.PlayInGameSFX(AudioManager.SFXClips.BUTTON_CLICK);
        this.currentSelectIdx = intValue;
        selectUpgrades = true;
        FlurryManager.LogPowerupTapped(upgradesList[currentSelectIdx].type.GetName(), upgradesList[currentSelectIdx].level);
        board_leader.ShowUpgradesContent(upgradesList[currentSelectIdx],
            GamePrepareManager.Instance.PowerupsManager.IsUpgradesDefined(upgradesList[currentSelectIdx].type,
                upgradesList[currentSelectIdx].level + 1));
    }

    /// <summary>
    /// The chest popup currently shown, set after PopImmediate and cleared when that popup closes.
    /// </summary>
    GamePopup.ChestPopup chestPopup;
    private bool userClick;

    /// <summary>
    /// Closes the side menu and chest board first, then treats intValue as a
    /// MenuButtonBorad.ButtonID.
    /// </summary>
    private void HandleOnClickButtonInButtonBorad(int intValue)
    {
        if (board_sideMenu.IsOpen)
        {
            board_sideMenu.OnClickClose();
        }

        if (board_chest.IsOpen)
        {
            board_chest.OnClickClose();
        }

        switch ((MenuButtonBorad.ButtonID)intValue)
        {
            case MenuButtonBorad.ButtonID.START:
                OnSceneDebug.Log("Start Clicked");
                Debug.Log("Start Clicked");

                // Checks stamina before StartInGame, which then applies its own start and ready
                // guards.
                if (GameSave.GetInstance().Stamina > 0)
                {
                    StartInGame();
                }
                else
                {
                    FlurryManager.LogNoStamina();
                    GamePrepareManager.Instance.PopupController.PopMsg("SYS_MSG_NO_ENERGY");
                }
                break;
            case MenuButtonBorad.ButtonID.NEXT:
                // NEXT works only from Leaderboard and BACK only from Upgrade, so neither reruns
                // the view already shown.
                if (state == MenuState.Leaderboard)
                {
                    UpdateMenuBoards(MenuState.Upgrade);
                }
                break;
            case MenuButtonBorad.ButtonID.MISSION:
                FlurryManager.LogMissionTapped();
                var param = new Hashtable();
                param.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Mission);
                param.Add(GamePopup.POPUP_KEY.SHOW_BANNER, true);
                // The Mission popup is queued with an empty callback, so its events have no effect
                // here.
                GamePrepareManager.Instance.PopupController.AddToQueue(param, (targetId, state, returnVal) => { });
                break;
            case MenuButtonBorad.ButtonID.FREEGEM:
                break;
            case MenuButtonBorad.ButtonID.BACK:
                if (state == MenuState.Upgrade)
                {
                    UpdateMenuBoards(MenuState.Leaderboard);
                }
                break;
        }
    }

    /// <summary>
    /// Selects consumablesList[intValue] and shows its info. Nothing changes until Buy is tapped.
    /// </summary>
    private void HandleOnClickConsumablesBtn(int intValue)
    {
        selectUpgrades = false;
        currentSelectIdx = intValue;
        AudioManager.PlayInGameSFX(AudioManager.SFXClips.BUTTON_CLICK);
        FlurryManager.LogConsumableTapped(consumablesList[currentSelectIdx].type.GetName());
        board_leader.ShowConsumablesContent(consumablesList[intValue], true);
    }

    /// <summary>
    /// Uses the chest_items package row. After its ad loads, the consumable chest timer is
    /// refreshed from that StoreId's chest time.
    /// </summary>
    private void HandleOnClickConsumablesChest()
    {
        var package = GamePrepareManager.Instance.IAPManager.GetPackageStatRow(PackageStats.rowIds.chest_items);
        var chestParams = new Hashtable();
        chestParams.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Chest);
        chestParams.Add(GamePopup.POPUP_KEY.TITLE, package.Title);
        chestParams.Add(GamePopup.POPUP_KEY.MSG, package.Title + "_MSG");
        chestParams.Add(GamePopup.POPUP_KEY.CHEST_ID, package.StoreId);
        chestParams.Add(GamePopup.POPUP_KEY.BTN_LABLE, package.PriceString);
        chestParams.Add(GamePopup.POPUP_KEY.ICON_LIST, package.Icon.CutLeft(','));
        var popupID = GamePrepareManager.Instance.PopupController.PopImmediate(chestParams,
                    (popId, pState, returnVal) =>
                    {
                        if (pState == GamePopup.PopupState.EventTrigged)
                        {
                            GamePrepareManager.Instance.PopupController.CloseByID(popId);

                            GamePrepareManager.Instance.ChestManager.LoadChestAd(package.StoreId, () =>
                            {
                                board_upgrade.SetupConsumableChest(GamePrepareManager.Instance.ChestManager.ChestTime(package.StoreId));
                            });
                        }
                        else if (pState == GamePopup.PopupState.Closing)
                        {
                            chestPopup = null;
                        }
                    });

        chestPopup = (GamePopup.ChestPopup)GamePrepareManager.Instance.PopupController.GetPopupByID(popupID);
    }

    /// <summary>
    /// Called by the side menu itself, so only the chest board is closed before the switch.
    /// </summary>
    private void Board_SideMenu_OnClickButton(SideMenuBoard.SideMenuButtonName btnName)
    {
        if (board_chest.IsOpen)
        {
            board_chest.OnClickClose();
        }

        switch(btnName)
        {
            case SideMenuBoard.SideMenuButtonName.MoreGames:
                ShowMoreGames();
                break;
            case SideMenuBoard.SideMenuButtonName.DailyBonuns:
                {
                    FlurryManager.LogDailybonusBtn();
                    var param = new Hashtable();
                    param.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.DailyBonus);
                    param.Add(GamePopup.POPUP_KEY.DAILYBONUSD_ATA,
                        GamePrepareManager.Instance.DailyBonusManager.GetDailyBonusStatsRows());
                    param.Add(GamePopup.POPUP_KEY.BONUS_GOT, GameSave.GetInstance().BonusGotCount);
                    param.Add(GamePopup.POPUP_KEY.BONUS_GIVE, GameSave.GetInstance().NumOfPlayDay);
                    param.Add(GamePopup.POPUP_KEY.SHOW_BANNER, true);

                    GamePrepareManager.Instance.PopupController.PopImmediate(param,
                    (id, state, returnVal) =>
                    {
                        if (state == GamePopup.PopupState.EventTrigged)
                        {
                            GamePrepareManager.Instance.DailyBonusManager.ProcessGetDailyBonus();
                        }
                    });
                    break;
                }
            case SideMenuBoard.SideMenuButtonName.Collection:
                {
                    FlurryManager.LogCollectionTapped();
                    var param = new Hashtable();
                    param.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Collection);
                    param.Add(GamePopup.POPUP_KEY.DATA_LIST,
                        GamePrepareManager.Instance.CollectionManager.GetAllCollectionStatsRow());
                    param.Add(GamePopup.POPUP_KEY.SHOW_BANNER, true);
                    GamePrepareManager.Instance.PopupController.PopImmediate(param, (id, pState, returnVal) =>
                    {
                        if (pState == GamePopup.PopupState.EventTrigged)
                        {
                            var popup = (GamePopup.CollectionPopup)GamePrepareManager.Instance.PopupController.GetPopupByID(id);
                            CollectionStatsRow colData = popup.GetCollection(returnVal);
                            GamePrepareManager.Instance.CollectionManager.GetCollectionReward(colData, boolValue =>
                            {
                                FlurryManager.LogCollectionClaimed(colData.NAME);
                                popup.UpdateCellData();
                            });
                        }
                    });
                    break;
                }
            case SideMenuBoard.SideMenuButtonName.FBPage:
                {
                    if (GameSave.GetInstance().LikedFansPage)
                    {
                        string facebookUrl = "https://touch.facebook.com/" + FBManager.app_name;
                        Application.OpenURL(facebookUrl);
                    }
                    else
                    {
                        WhenFacebookFanPageNotLiked();
                    }
                    break;
                }
            case SideMenuBoard.SideMenuButtonName.Setting:
                {
                    FlurryManager.LogSettingBtn();

                    var param = new Hashtable();
                    param.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Option);
                    param.Add(GamePopup.POPUP_KEY.SHOW_BANNER, true);
                    GamePrepareManager.Instance.PopupController.PopImmediate(param, HandleOnClickSettingOption);
                    break;
                }
            default:
                // A button name without a case here throws ArgumentOutOfRangeException.
                throw new ArgumentOutOfRangeException();
        }
    }
}
