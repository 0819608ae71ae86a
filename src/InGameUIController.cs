/*
 * Drives the in-game HUD: it turns NGUI button presses into button-ID events for whoever
 * subscribes to OnUIButtonStateChange, swapping left and right when switchControl is set, and
 * shows coins, seeds, timer bars, progress, warnings, item prompts and stage or end labels. One
 * shared popup, popupResurrect, serves the pause menu, the exit confirmation and both revive
 * offers, and each call replaces its data and callback. Pausing goes through PauseInGame, and
 * resuming either unpauses InGameManager at once or after a three-second countdown coroutine.
 * Fades, item prompts and label animations each run as coroutines on this component.
 */
using System;
using System.Collections;
using GamePopup;
using UnityEngine;

public class InGameUIController : MonoBehaviour {
    public GameObject uiCameraObject;

    public BackGroundController bgController;

    public Transform coinPoint;
    public PulsateNumber coinNum;
    public PulsateNumber seedNum;

    public TimeLifeBar hpTimerBar;
    public TimeLifeBar kataTimerBar;

    public bool hpBarInFront = true;

    public ItemStateBoard itemStateBoard;

    public UIProgressBar progressBar;

    public UIEventListener btnDashEventListener;
    public UIEventListener btnLeftEventListener;
    public UIEventListener btnRightEventListener;
    public UIEventListener btnScreenEventListener;
    public UIEventListener btnItemEventListener;
    public UIEventListener btnPauseEventListener;

    public GameObject go_item;

    public UISprite sp_itemIcon;
    public UILabel itemLabel;
    public UILabel itemSubLabel;

    public tk2dSprite spFade;
    public Transform uiObjectHolder;

    public bool switchingTimerBar;
    public bool showItem;
    /// <summary>
    /// Set by the item button click and polled each frame by WaitToDisactiveItem, which clears it
    /// once the prompt ends.
    /// </summary>
    private bool useItem;
    /// <summary>
    /// When true, the left and right buttons report each other's IDs and the jump and slide icons
    /// trade roles.
    /// </summary>
    private bool switchControl;

    private GameDelegate.VoidDelegate fadeDelegate;
    /// <summary>
    /// Handle of the running fade, kept so a new FadeIn or FadeOut can stop the old one before
    /// starting.
    /// </summary>
    private Coroutine fadeRoutine;

    public UISprite[] timeDecors;
    public int decorSpace;

    public UISprite jumpIcon;
    public UISprite slideIcon;

    public TweenScale timeIconTweener;
    public TweenScale kataIconTweener;

    public UISprite warningLSprite;
    public UISprite warningRSprite;

    /// <summary>
    /// Guards ShowTimeWarning against repeated calls and also keeps the blinking coroutine alive
    /// while it stays true.
    /// </summary>
    private bool showWarning;

    public UILabel lb_countDown;
    public UILabel lb_gameEnd;
    public UILabel lb_gameStage;

    public String[] endGameLableKeys;

    /// <summary>
    /// Receives a GameGlobal.InGameButtonID cast to int plus the pressed state (true on press,
    /// false on release).
    /// </summary>
    public event GameDelegate.IntBoolDelegate OnUIButtonStateChange;

    /// <summary>
    /// Shared by pause, exit confirmation and revive popups; each use overwrites the previous data
    /// and callback.
    /// </summary>
    public GamePopup.AdvMessagePopup popupResurrect;
    public GameObject loadingPopup;
    private bool showConfirm;
    /// <summary>
    /// Subscriptions here are mirrored exactly in OnDisable, so a disabled HUD gets no presses and
    /// re-enabling does not add a second handler.
    /// </summary>
    void OnEnable()
    {
        btnDashEventListener.onPress += HandleDashButtonOnPress;
        btnLeftEventListener.onPress += HandleLeftButtonOnPress;
        btnRightEventListener.onPress += HandleRightButtonOnPress;
        btnScreenEventListener.onPress += HandleScreenButtonOnPress;
        btnItemEventListener.onClick += HandleOnClickItemButton;
        btnPauseEventListener.onClick += HandleOnClickPauseButton;
    }

    void OnDisable()
    {
        btnDashEventListener.onPress -= HandleDashButtonOnPress;
        btnLeftEventListener.onPress -= HandleLeftButtonOnPress;
        btnRightEventListener.onPress -= HandleRightButtonOnPress;
        btnScreenEventListener.onPress -= HandleScreenButtonOnPress;
        btnItemEventListener.onClick -= HandleOnClickItemButton;
        btnPauseEventListener.onClick -= HandleOnClickPauseButton;
    }

    internal bool GamePaused()
    {
        return paused;
    }

    /// <summary>
    /// Stores the control swap and flips the icons to match; SwitchMode repeats the same flip
    /// choice for non-kata mode.
    /// </summary>
    public void SetSwitchControl(bool state)
    {
        switchControl = state;
        if(switchControl)
        {
         
            jumpIcon.flip = UISprite.Flip.Nothing;
            slideIcon.flip = UISprite.Flip.Both;
        }else
        {
            slideIcon.flip = UISprite.Flip.Nothing;
            jumpIcon.flip = UISprite.Flip.Both;
        }
    }

    /// <summary>
    /// With no subscriber the press is dropped; otherwise the physical left button reports LEFT, or
    /// RIGHT when switchControl is set.
    /// </summary>
    void HandleLeftButtonOnPress(GameObject go, bool state)
    {
        if (OnUIButtonStateChange == null) return;
        if (!switchControl)
        {
            OnUIButtonStateChange((int)GameGlobal.InGameButtonID.LEFT, state);
        }else
        {
            OnUIButtonStateChange((int)GameGlobal.InGameButtonID.RIGHT, state);
        }
    }

    /// <summary>
    /// Mirror of the left handler: reports RIGHT normally and LEFT when switchControl is set.
    /// </summary>
    void HandleRightButtonOnPress(GameObject go, bool state)
    {
        if (OnUIButtonStateChange == null) return;

        if (!switchControl)
        {
            OnUIButtonStateChange((int)GameGlobal.InGameButtonID.RIGHT, state);
        }else
        {
            OnUIButtonStateChange((int)GameGlobal.InGameButtonID.LEFT, state);
        }
    }

    void HandleScreenButtonOnPress(GameObject go, bool state)
    {
        if (OnUIButtonStateChange == null) return;
        OnUIButtonStateChange((int)GameGlobal.InGameButtonID.SCREEN, state);
    }

    void HandleDashButtonOnPress(GameObject go, bool state)
    {
        if (OnUIButtonStateChange == null) return;
        OnUIButtonStateChange((int)GameGlobal.InGameButtonID.DASH, state);
    }

    /// <summary>
    /// Only raises a flag; the item prompt coroutine picks it up on its next frame.
    /// </summary>
    void HandleOnClickItemButton(GameObject go)
    {
        useItem = true;
    }

    void HandleOnClickPauseButton(GameObject go)
    {
        PauseInGame();
    }

    /// <summary>
    /// Stops a pending resume countdown by name first, so pausing during the countdown cancels it
    /// and hides its label. A return value of 0 closes the popup and calls ResumeGame; any other
    /// value unpauses the manager and then ends the game.
    /// </summary>
    public void PauseInGame()
    {
        // Works only because CountDownToResume is started by its string name elsewhere.
        StopCoroutine("CountDownToResume");
        paused = true;
        showConfirm = false;
        InGameManager.Instance.PauseInGame(true);
        lb_countDown.enabled = false;
        //trigger pause UI
        Hashtable pauseData = new Hashtable();
        pauseData.Add(POPUP_KEY.TYPE, PopupType.Advance);
        pauseData.Add(POPUP_KEY.MSG, "GAME_PAUSED");
        pauseData.Add(POPUP_KEY.HIDE_CLOSE, true);
        pauseData.Add(POPUP_KEY.BTN_LABLE_LIST, "<PLAY>,<EXIT>");
        popupResurrect.SetPopupData(0, pauseData, null, (popId, pState, pReturnVal) => {
            if (pState == PopupState.EventTrigged)
            {
                popupResurrect.callback = null;
                popupResurrect.gameObject.SetActive(false);
                if (pReturnVal == 0)
                {
                    popupResurrect.PoppingAnimation(1, 0, 0.2f, 0f, ResumeGame);
                }
                else
                {
                    popupResurrect.PoppingAnimation(1, 0, 0.2f, 0f, () => {
                        // Exit Game
                        InGameManager.Instance.PauseInGame(false);
                        InGameManager.Instance.EndGame(false, false);
                    });
                }
            }
        });
        popupResurrect.gameObject.SetActive(true);
        popupResurrect.PoppingAnimation(0, 1, 0.2f, 0f, null);
    }

    /// <summary>
    /// Same popup pattern as the pause menu, but a return value of 0 goes back to the pause popup
    /// through PauseInGame instead of resuming.
    /// </summary>
    public void ConfirmExitPopup()
    {
        Hashtable ConfimPopupData = new Hashtable();
        ConfimPopupData.Add(POPUP_KEY.TYPE, PopupType.Advance);
        ConfimPopupData.Add(POPUP_KEY.MSG, "EXIT_GAME");
        ConfimPopupData.Add(POPUP_KEY.HIDE_CLOSE, true);
        ConfimPopupData.Add(POPUP_KEY.BTN_LABLE_LIST, "<NO>,<YES>");
        popupResurrect.SetPopupData(0, ConfimPopupData, null, (popId, pState, pReturnVal) => {
            if (pState == PopupState.EventTrigged)
            {
                popupResurrect.callback = null;
                popupResurrect.gameObject.SetActive(false);
                if (pReturnVal == 0)
                {
                    popupResurrect.PoppingAnimation(1, 0, 0.2f, 0f, PauseInGame);
                }
                else
                {
                    popupResurrect.PoppingAnimation(1, 0, 0.2f, 0f, () => {
                        // Exit Game
                        InGameManager.Instance.PauseInGame(false);
                        InGameManager.Instance.EndGame(false, false);
                    });
                }
            }
        });
        popupResurrect.gameObject.SetActive(true);
        popupResurrect.PoppingAnimation(0, 1, 0.2f, 0f, null);

    }

    /// <summary>
    /// Callback target for the pause popup: hides the popup and resumes with a countdown.
    /// </summary>
    public void ResumeGame()
    {
        popupResurrect.gameObject.SetActive(false);
        ResumeGame(true);
    }

    /// <summary>
    /// The countdown is skipped and the manager unpaused immediately when countDown is false or
    /// currentTimeLife is zero or below.
    /// </summary>
    public void ResumeGame(bool countDown)
    {
        paused = false;
        if (countDown && InGameManager.Instance.currentTimeLife > 0)
        {
            // Started by name so PauseInGame can stop it with StopCoroutine("CountDownToResume").
            StartCoroutine("CountDownToResume");
        }
        else
        {
            InGameManager.Instance.PauseInGame(false);
        }
    }

    bool paused;
    internal void SetDashButtonVisible(bool canDashStart)
    {
        btnDashEventListener.gameObject.SetActive(canDashStart);
    }

    /// <summary>
    /// Counts with RealTime.deltaTime, not scaled time. Trace: label shows 3; once t passes 1
    /// second, time drops to 2, the label shows 2 and one second is taken off t so the leftover
    /// carries over. The same happens for 1. When time reaches 0 the text is left as is, the loop
    /// ends, the label hides and the manager unpauses, about three seconds after the start.
    /// </summary>
    IEnumerator CountDownToResume()
    {
        int time = 3;
        lb_countDown.enabled = true;
        lb_countDown.text = time.ToString();
        float t = 0f;
        while (time > 0)
        {
            t += RealTime.deltaTime;
            if (t > 1f)
            {
                time--;
                if (time != 0)
                    lb_countDown.text = time.ToString();
                t--;
            }

            yield return null;
        }
        lb_countDown.enabled = false;
        InGameManager.Instance.PauseInGame(false);
    }

    public void ChangeProgress(float progressVal)
    {
        progressBar.value = progressVal;
    }

    public void ShowTimeWarning(bool state)
    {
        // Acts only when the state changes, so repeated calls with the same value neither restart
        // the blink nor reset alpha.
        if (showWarning != state)
        {
            showWarning = state;
            warningLSprite.alpha = 0f;
            warningRSprite.alpha = 0f;
            if (showWarning)
            {
                StartCoroutine(IEnumeratorTimeWarning());
            }
        }
    }

    /// <summary>
    /// Mathf.PingPong(Time.time, 1) rises from 0 to 1 and back over each two seconds, and both
    /// warning sprites share that alpha. Setting showWarning false ends the loop on the next frame,
    /// which then zeroes both alphas.
    /// </summary>
    IEnumerator IEnumeratorTimeWarning()
    {
        float a = 0f;
        while (showWarning)
        {
            a = Mathf.PingPong(Time.time, 1f);
            warningLSprite.alpha = a;
            warningRSprite.alpha = a;
            yield return null;
        }
        warningLSprite.alpha = 0f;
        warningRSprite.alpha = 0f;
    }

    /// <summary>
    /// DASHSTART shows only the icon, and RESURRECT adds the localized labels with the current
    /// revive count. Any other type keeps whatever icon and labels were set last, and the prompt
    /// still starts.
    /// </summary>
    public void ShowInGameItem(ConsumablesType type, float delay, float time, GameDelegate.BoolDelegate callback)
    {
        if (type == ConsumablesType.DASHSTART)
        {
            sp_itemIcon.spriteName = "DASHSTART";
            itemLabel.enabled = false;
            itemSubLabel.enabled = false;
        }
        else if (type == ConsumablesType.RESURRECT)
        {
            sp_itemIcon.spriteName = "REVIVE";
            itemLabel.text = Localization.Get("CONTINUE_INGAME");
            itemSubLabel.text = string.Format( Localization.Get("CURRENT_PU"), GameSave.GetInstance().GetConsumableQty(ConsumablesType.RESURRECT, true) );
            itemLabel.enabled = true;
            itemSubLabel.enabled = true;
        }
        StartCoroutine(WaitToDisactiveItem(delay, time, callback));
    }

    /// <summary>
    /// A delay of 0 skips the wait. A negative time keeps the prompt up until the item button is
    /// clicked. Otherwise it times out after that many seconds of scaled time, e.g. time 3 hides it
    /// about 3 seconds after it appears. The callback gets true once on use and false once on
    /// timeout.
    /// </summary>
    IEnumerator WaitToDisactiveItem(float delay, float time, GameDelegate.BoolDelegate callback)
    {
        if (delay != 0)
            yield return new WaitForSeconds(delay);
        showItem = true;
        go_item.SetActive(true);
        float t = 0f;
        if (time < 0f)
        {

            while (true)
            {
                if (useItem)
                {
                    callback(true);
                    break;
                }
                
                yield return null;
            }

        }
        else
        {
            while (t < time)
            {
                t += Time.deltaTime;
                if (useItem)
                {
                    callback(true);
                    break;
                }
                yield return null;
            }

        }
        // useItem is read before it is cleared, so callback(false) runs only when the prompt timed
        // out without a click.
        go_item.SetActive(false);
        if(!useItem)
            callback(false);
        useItem = false;
        showItem = false;
    }

    /// <summary>
    /// Resets both icon scales to one so the tweener being switched off does not leave its icon
    /// frozen mid-pulse. In kata mode both icons show grab sprites unflipped, and switchControl
    /// picks which one points up. Otherwise both use the jump sprite with one flipped, as in
    /// SetSwitchControl.
    /// </summary>
    public void SwitchMode(bool kata)
    {
        timeIconTweener.enabled = !kata;
        timeIconTweener.transform.localScale = Vector3.one;

        kataIconTweener.enabled = kata;
        kataIconTweener.transform.localScale = Vector3.one;
        if (kata)
        {
            jumpIcon.flip = UISprite.Flip.Nothing;
            slideIcon.flip = UISprite.Flip.Nothing;
            if (switchControl)
            {
                jumpIcon.spriteName = "UI_Icon_grabUP";
                slideIcon.spriteName = "UI_Icon_grabDown";
            }
            else
            {
                slideIcon.spriteName = "UI_Icon_grabUP";
                jumpIcon.spriteName = "UI_Icon_grabDown";
            }

            // MakePixelPerfect resizes each widget to the sprite just assigned.
            slideIcon.MakePixelPerfect();
            jumpIcon.MakePixelPerfect();
        }else
        {
            slideIcon.spriteName = "UI_Icon_Jump";
            jumpIcon.spriteName = "UI_Icon_Jump";
            if (switchControl)
            {
                jumpIcon.flip = UISprite.Flip.Nothing;
                slideIcon.flip = UISprite.Flip.Both;
            }
            else
            {
                slideIcon.flip = UISprite.Flip.Nothing;
                jumpIcon.flip = UISprite.Flip.Both;
            }
            slideIcon.MakePixelPerfect();
            jumpIcon.MakePixelPerfect();
        }
        kataTimerBar.ActiveBarTween(kata);

    }

    /// <summary>
    /// A button event reports true and closing the popup reports false; in both cases the popup's
    /// callback is cleared and the popup hidden.
    /// </summary>
    internal void ResurrectWithItem(GameDelegate.BoolDelegate callback)
    {
        Hashtable resurrectPopupData = new Hashtable();
        resurrectPopupData.Add(POPUP_KEY.TYPE, PopupType.Advance);
        resurrectPopupData.Add(POPUP_KEY.MSG, "AD_REVIVE_MSG");
        resurrectPopupData.Add(POPUP_KEY.BTN_LABLE_LIST, "<REVIVE>");

        popupResurrect.SetPopupData(0, resurrectPopupData, null, (popId, pState, pReturnVal) => {
            if (pState == PopupState.EventTrigged)
            {
                popupResurrect.callback = null;
                callback(true);
                popupResurrect.gameObject.SetActive(false);
            }
            else if (pState == PopupState.Closing)
            {
                popupResurrect.callback = null;
                callback(false);
                popupResurrect.gameObject.SetActive(false);
            }
        });

        popupResurrect.gameObject.SetActive(true);
        popupResurrect.PoppingAnimation(0, 1, 0.2f, 0f, null);

        Debug.Log("ResurrectWithItem");
    }

    /// <summary>
    /// Message and button labels depend on which offers are available, and the gem button text has
    /// the revive cost from the GameCostStats table appended. The callback gets the popup return
    /// value plus true for a button event or false for closing.
    /// </summary>
    internal void ResurrectWithGemOrAD(bool gem, bool ad, GameDelegate.IntBoolDelegate callback)
    {
        Hashtable resurrectPopupData = new Hashtable();
        resurrectPopupData.Add(POPUP_KEY.TYPE, PopupType.Advance);
        if (gem && ad)
        {
            resurrectPopupData.Add(POPUP_KEY.MSG, "GEM_OR_AD_REVIVE_MSG");
            resurrectPopupData.Add(POPUP_KEY.BTN_LABLE_LIST, "<GEM>" + Google2u.GameCostStats.Instance.GetRow(Google2u.GameCostStats.rowIds.revive).CostVal + ",<AD>");
        }
        else if (gem)
        {
            resurrectPopupData.Add(POPUP_KEY.MSG, "GEM_REVIVE_MSG");
            resurrectPopupData.Add(POPUP_KEY.BTN_LABLE_LIST, "<GEM>" + Google2u.GameCostStats.Instance.GetRow(Google2u.GameCostStats.rowIds.revive).CostVal);
        }
        else
        {
            resurrectPopupData.Add(POPUP_KEY.MSG, "AD_REVIVE_MSG");
            // Ad-only case; when neither gem nor ad is set, this branch still runs and shows the
            // ad offer.
            resurrectPopupData.Add(POPUP_KEY.BTN_LABLE_LIST, ",<AD>");
        }

        popupResurrect.SetPopupData(0, resurrectPopupData, null, (popId, pState, pReturnVal) => {
            if (pState == PopupState.EventTrigged)
            {
                popupResurrect.callback = null;
                callback(pReturnVal, true);
                popupResurrect.gameObject.SetActive(false);
            }
            else if (pState == PopupState.Closing)
            {
                popupResurrect.callback = null;
                callback(pReturnVal, false);
                popupResurrect.gameObject.SetActive(false);
            }
        });

        popupResurrect.gameObject.SetActive(true);
        popupResurrect.PoppingAnimation(0, 1, 0.2f, 0f, null);

        Debug.Log("ResurrectWithGemOrAD");
    }



    /// <summary>
    /// Reads and writes the target count of the pulsating number, not the value it currently shows.
    /// </summary>
    public int Seed
    {
        get
        {
            return seedNum.TargetNum;
        }
        set
        {
            seedNum.TargetNum = value;
        }
    }

    public int Coin
    {
        get
        {
            return coinNum.TargetNum;
        }
        set
        {
            coinNum.TargetNum = value;
        }
    }

    /// <summary>
    /// Passes the amount to PulsateNumber.Add with a 0.5 argument instead of setting the target
    /// directly.
    /// </summary>
    public void AddCoin(int num)
    {
        coinNum.Add(num, 0.5f);
    }

    public void AddSeed(int num)
    {
        seedNum.Add(num, 0.5f);
    }

    /// <summary>
    /// Swaps the life icon and resizes it, then sets the maximum before pushing the current and
    /// extra values.
    /// </summary>
    public void SetHPTimer(String icon, float maxTimeVal, float currentVal, float exVal,float barScale)
    {
        hpTimerBar.lifeIcon.spriteName = icon;
        hpTimerBar.lifeIcon.MakePixelPerfect();
        hpTimerBar.SetMaxTime(maxTimeVal, barScale);
        hpTimerBar.UpdateTime(currentVal, exVal);
    }
    public void UpdateHPTimerBar(float timeVal, float exVal)
    {
        hpTimerBar.UpdateTime(timeVal, exVal);
    }

    public void SetKataTimer(float maxTimeVal, float currentVal, float exVal,float barScale)
    {
        kataTimerBar.SetMaxTime(maxTimeVal, barScale);
        kataTimerBar.UpdateTime(currentVal, exVal);
    }

    public void SetTimerDecors()
    {
    }

    public void UpdateKataTimerBar(float timeVal, float exVal = 0)
    {
        kataTimerBar.UpdateTime(timeVal, exVal);
    }

    /// <summary>
    /// Starts from opaque black and fades to clear over 0.5 seconds; any fade already running is
    /// stopped first so two coroutines never write spFade at once.
    /// </summary>
    public void FadeIn(GameDelegate.VoidDelegate callback)
    {
        if (fadeRoutine != null) StopCoroutine(fadeRoutine);
        spFade.color = Color.black;
        fadeRoutine = StartCoroutine(UpdateFade(1f, 0f, 0.5f, callback));
    }

    /// <summary>
    /// Reverse of FadeIn: starts clear and reaches opaque black after 0.5 seconds.
    /// </summary>
    public void FadeOut(GameDelegate.VoidDelegate callback)
    {
        if (fadeRoutine != null) StopCoroutine(fadeRoutine);
        spFade.color = Color.clear;
        fadeRoutine = StartCoroutine(UpdateFade(0f, 1f, 0.5f, callback));
    }

    /// <summary>
    /// rate is 1/time, so for time 0.5 the rate is 2 and t reaches 1 after about half a second.
    /// Multiplying black by the lerped value scales the alpha too, so 0 is fully clear and 1 fully
    /// black. The callback runs unconditionally after the loop, so callers must pass a non-null
    /// delegate.
    /// </summary>
    IEnumerator UpdateFade(float startVal, float endVal, float time, GameDelegate.VoidDelegate fadeDelegate)
    {
        float t = 0f;
        float rate = 1f / time;
        while (t < 1)
        {
            t += Time.deltaTime * rate;
            spFade.color = Color.black * Mathf.Lerp(startVal, endVal, t);
            yield return null;
        }
        fadeDelegate();
    }

    public void LoadBG(GameBackGroundData bgData)
    {
        bgController.SetBackgrounds(bgData);
    }

    public void LoadBGWithFade(GameBackGroundData bgData,GameDelegate.VoidDelegate callback)
    {
       bgController.SetBackgroundsWithFade(bgData, callback);
    }

    /// <summary>
    /// Sets the localized font before the text, then picks a random key; Random.Range with ints
    /// excludes the upper bound, so every index from 0 to Length-1 can come up.
    /// </summary>
    public void ShowGameEndLable()
    {
        lb_gameEnd.bitmapFont = Localization.GetFont();
        lb_gameEnd.text = Localization.Get(endGameLableKeys[UnityEngine.Random.Range(0, endGameLableKeys.Length)]);
        lb_gameEnd.enabled = true;
    }

    /// <summary>
    /// The label starts as transparent white so it stays hidden until the coroutine fades it in.
    /// </summary>
    public void ShowStageLable(string stageName)
    {
        lb_gameStage.bitmapFont = Localization.GetFont();
        lb_gameStage.text = Localization.Get(stageName);
        lb_gameStage.color = new Color(1, 1, 1, 0);
        lb_gameStage.enabled = true;
        StartCoroutine(IEnumeratorShowStageLable(1, 1f, 2f));
    }

    /// <summary>
    /// With the values ShowStageLable passes: hidden for 1 second, fading in over 1 second, held
    /// for 2 seconds, then fading out over 1 second. The label stays enabled afterwards at alpha 0.
    /// </summary>
    IEnumerator IEnumeratorShowStageLable(float delayTime,float fadeTime,float waitTime)
    {
        yield return new WaitForSeconds(delayTime);
        float t = 0f;
        float rate = 1f / fadeTime;
        Color labelColor = Color.white;
        while (t< 1)
        {
            t += Time.deltaTime * rate;
            labelColor.a = Mathf.Lerp(0f, 1f, t);
            lb_gameStage.color = labelColor;
            yield return null;
        }

        yield return new WaitForSeconds(waitTime);

        t = 0;
        rate = 1f / fadeTime;
        while (t < 1)
        {
            t += Time.deltaTime * rate;
            labelColor.a = Mathf.Lerp(1f, 0f, t);
            lb_gameStage.color = labelColor;
            yield return null;
        }
    }
}
