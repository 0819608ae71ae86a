/*
 * Regenerates stamina hearts over time, adds to the saved play-day count and paces chest pop-ups.
 * Heart timing counts seconds from a fixed epoch. ProcessAddHeart compares the saved
 * LastAddStaminaTime with the current time, grants whole intervals up to MaxHeart and starts a
 * DOTween delayed call for the rest of the current interval. That tween's update sends a countdown
 * string to onStaminaTimerChange listeners, and its completion calls ProcessAddHeart again, while
 * pendingAdd and staminaRefilled coordinate with HandleOnStaminaRefilled. Static members reach
 * state through Instance, which only Awake sets, so an instance must have awakened before they are
 * used.
 */
using System;
using UnityEngine;
using DG.Tweening;
using static GameDelegate;

public class GameTimeManager : MonoBehaviour
{
    /// <summary>
    /// Seconds needed to earn one heart.
    /// </summary>
    public static int STAMINA_ADD_INTERVAL = 600;
    /// <summary>
    /// Five hearts, or six when GameSave reports ExStaminaSlot.
    /// </summary>
    public static int MaxHeart
    {
        get
        {
            if (GameSave.GetInstance().ExStaminaSlot)
            {
                
                return 6;
            }
                
            return 5;
        }
    }
    private static GameTimeManager _inst;

    public static GameTimeManager Instance
    {
        get { return _inst; }
        set { _inst = value; }
    }

    /// <summary>
    /// Epoch shared by the stored timestamps. GetTime and GetTimeShifted count seconds from the
    /// same instant, so their values convert back through UnixTimeStampToDateTime.
    /// </summary>
    private static readonly System.DateTime UnixEpoch = new System.DateTime (2017, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);

    private bool staminaRefilled = false;
    /// <summary>
    /// True while a countdown toward the next heart is running. ProcessAddHeart returns early while
    /// it is set.
    /// </summary>
    public bool pendingAdd = false;
    public static bool IsPendingAdd {
        get { return Instance.pendingAdd; }
    }

    private Tween _delayedCallTween;

    /// <summary>
    /// UTC moment the current countdown ends. The update callback derives the shown time from it
    /// rather than from the tween.
    /// </summary>
    private DateTime _expireTime;

    private int checkCount = 0;

    private void Awake()
    {
        Application.targetFrameRate = 30;

        // A newer instance destroys the older one's GameObject, so the last one to awake becomes
        // Instance.
        if (Instance != null && Instance != this)
        {
            Destroy(Instance.gameObject);
        }

        Instance = this;
        DontDestroyOnLoad(Instance.gameObject);
    }

    public event GameDelegate.StringDelegate onStaminaTimerChange;
    public string staminaTimerString = string.Empty;

    public static void AddStaminaTimerDelegate(GameDelegate.StringDelegate callback)
    {
        Instance.onStaminaTimerChange += callback;
    }
    public static void RemoveStaminaTimerDelegate(GameDelegate.StringDelegate callback)
    {
        Instance.onStaminaTimerChange -= callback;
    }

    public static System.DateTime UnixTimeStampToDateTime (double unixTimeStamp)
    {
        // Unix timestamp is seconds past epoch
        return UnixEpoch.AddSeconds (unixTimeStamp).ToLocalTime ();
    }

    public static int GetTimeShifted(int shiftSecond)
    {
        return (int)System.DateTime.UtcNow.AddSeconds(shiftSecond).Subtract(new System.DateTime (2017, 1, 1)).TotalSeconds;
    }

    public static void CountPlayDay(BoolDelegate callback)
    {
        int numOfPlayDay = GameSave.GetInstance().NumOfPlayDay;
        int lastPlayTime = GameSave.GetInstance().LastPlayTime;

        // Both times are converted to local time, so a new day starts at local midnight. Playing
        // at 23:50 and again at 00:10 counts one more day.
        DateTime lastPlayDateTime = UnixTimeStampToDateTime(lastPlayTime);
        int curTime = GetTime();
        DateTime curTimeDateTime = UnixTimeStampToDateTime(curTime);

        if(curTime > lastPlayTime)
        {
            if (curTimeDateTime.Date != lastPlayDateTime.Date)
            {
                numOfPlayDay += 1;
            }
        }
        // Saved even when no day was added, so the next comparison starts from this call's time.
        GameSave.GetInstance().LastPlayTime = curTime;
        GameSave.GetInstance().NumOfPlayDay = numOfPlayDay;
        GameSave.GetInstance().SaveGameTimeData(callback);
    }

    public static int GetTime()
    {
        return (int)System.DateTime.UtcNow.Subtract(new System.DateTime (2017, 1, 1)).TotalSeconds;
    }

    public static void ProcessAddHeart()
    {
        if (GameSave.GetInstance().Stamina < GameTimeManager.MaxHeart)
        {
            // Below the maximum, a pendingAdd left set with no running tween is cleared so the
            // count can go ahead. A countdown that is still running makes the call a no-op.
            if ((Instance._delayedCallTween == null || Instance._delayedCallTween.IsComplete()))
            {
                Instance.pendingAdd = false;
            }
           
        }
        
        if (Instance.pendingAdd)
        {
            return;
        }
        
        int currentTime = GetTime();
        int lastAddStaminaTime = GameSave.GetInstance().LastAddStaminaTime;
		Instance.CountAndAddHeart(lastAddStaminaTime, currentTime);
    }

    void CountAndAddHeart(int lastAddTimeStamp, int currentTimeStamp)
    {
        Debug.Log("CountAndAddHeart lastAddTime: " + UnixTimeStampToDateTime (lastAddTimeStamp).ToString ("g") + " currentTime: " + UnixTimeStampToDateTime (currentTimeStamp).ToString ("g"));
        Debug.Log("CountAndAddHeart lastAddTimeStamp: " + lastAddTimeStamp + " currentTimeStamp: " + currentTimeStamp);
        // Example with the 600-second interval: last 1000 and now 2500 give 1500 seconds elapsed,
        // so timeP is 300, timeL is 300 and 2 intervals have passed. With 4 of 5 hearts, only 1 is
        // added.
        int timeP = (currentTimeStamp - lastAddTimeStamp) % STAMINA_ADD_INTERVAL;
        int timeL = STAMINA_ADD_INTERVAL - timeP;
        int numOfHeart = (currentTimeStamp - lastAddTimeStamp) / STAMINA_ADD_INTERVAL;
        int heartsToAdd = Mathf.Min(MaxHeart - GameSave.GetInstance().Stamina, numOfHeart);
        Debug.Log("CountAndAddHeart Stamina: " + GameSave.GetInstance().Stamina + " numOfHeart:" + numOfHeart);

        if (heartsToAdd > 0)
        {
            Debug.Log("CountAndAddHeart AddHeart: " + heartsToAdd);
            // Moves the saved time back to the last interval boundary, 2200 in the example, so the
            // 300 seconds already elapsed count toward the next heart.
            GameSave.GetInstance().LastAddStaminaTime = currentTimeStamp - timeP;

            // Hearts are added only after the new timestamp saves successfully. A new countdown
            // starts only if the stamina is still below the maximum afterwards.
            GameSave.GetInstance().SaveGameTimeData(((bool success) =>
            {
                if (success)
                {
                    if (GameSave.GetInstance().Stamina < GameTimeManager.MaxHeart)
                    {
                        GameSave.AddStamina(heartsToAdd, (int newVal, bool addSuccess) =>
                        {
                            if (addSuccess && newVal < MaxHeart)
                            {
                                Debug.Log("CountAndAddHeart lastAddTime: wait to add " + timeL);
                                _expireTime = DateTime.UtcNow.AddSeconds (timeL);

                                if (_delayedCallTween != null && !_delayedCallTween.IsComplete ())
                                {
                                    // Kill(false) stops the old countdown without firing its
                                    // OnComplete.
                                    _delayedCallTween.Kill (false);
                                }

                                pendingAdd = true;
                                // A refill flagged before this countdown does not stop it.
                                staminaRefilled = false;
                                // ignoreTimeScale is true, so the countdown keeps running when
                                // Time.timeScale is zero. The callback is empty because OnUpdate
                                // and OnComplete do the work.
                                _delayedCallTween = DOVirtual.DelayedCall (timeL, () =>
                                {
                                    
                                },
                                                                           true).OnUpdate (OnUpdateStaminaTimer)
                                    .OnComplete (OnCompleteStaminaTimer);
                            }
                        });
                    }
                    Debug.Log("CountAndAddHeart SetLastAddStaminaTime:" + UnixTimeStampToDateTime(currentTimeStamp - timeP).ToString());
                }
            }));

           

        } 
        else
        {
            // At or above the maximum no heart is due, so no countdown starts.
            if (timeL > 0 && GameSave.GetInstance().Stamina < MaxHeart)
            {
                Debug.Log("CountAndAddHeart lastAddTime: wait to add " + timeL);
                _expireTime = DateTime.UtcNow.AddSeconds (timeL);

                if (_delayedCallTween != null && !_delayedCallTween.IsComplete ())
                {
                    _delayedCallTween.Kill (false);
                }

                pendingAdd = true;
                staminaRefilled = false;
                _delayedCallTween = DOVirtual.DelayedCall (timeL, () =>
                {
                	
                },
                                                           true).OnUpdate (OnUpdateStaminaTimer).OnComplete (OnCompleteStaminaTimer);
            }
        }
    }

    /// <summary>
    /// If stamina is still short, clearing the flag lets ProcessAddHeart grant the heart and start
    /// the next countdown. Otherwise listeners receive an empty string.
    /// </summary>
    void OnCompleteStaminaTimer()
    {
        if (GameSave.GetInstance().Stamina < GameTimeManager.MaxHeart)
        {
            pendingAdd = false;
            ProcessAddHeart();
        } 
        else
        {
            staminaTimerString = string.Empty;
            if (onStaminaTimerChange != null)
            {
                onStaminaTimerChange.Invoke(staminaTimerString);
            }
        }

    }

    void OnUpdateStaminaTimer()
    {
        if (staminaRefilled)
        {
            staminaRefilled = false;
            pendingAdd = false;
            // Kill(true) completes the tween first, which runs OnCompleteStaminaTimer.
            _delayedCallTween.Kill(true);
        } 
        else {
        
            int seconds = (int) ((_expireTime - DateTime.UtcNow).TotalSeconds);
            if (seconds < 0)
            {
                pendingAdd = false;
                _delayedCallTween.Kill(true);
                // OnCompleteStaminaTimer has cleared the text or started the next countdown.
                return;
            }

            // Rounds the display up. With 65.4 seconds left, 65 becomes 66 and shows "- 01:06", so
            // the last second reads 00:01 rather than 00:00.
            seconds += 1;
            
            staminaTimerString = "- " + (seconds/ 60).ToString("00") + ":" + (seconds % 60).ToString("00");
            if (onStaminaTimerChange != null)
            {
                onStaminaTimerChange.Invoke(staminaTimerString);
            }
        }
    }

    /// <summary>
    /// Acts only at or above the maximum. It stops the countdown without completing it, clears the
    /// text and sets staminaRefilled, which the next countdown start resets.
    /// </summary>
    public static void HandleOnStaminaRefilled()
    {
        if (GameSave.GetInstance().Stamina >= GameTimeManager.MaxHeart )
        {
            Instance.staminaRefilled = true;
            if (Instance._delayedCallTween != null)
            {
                Instance._delayedCallTween.Kill(false);
                Instance._delayedCallTween = null;
            }
            
            Instance.staminaTimerString = string.Empty;
            if (Instance.onStaminaTimerChange != null)
            {
                Instance.onStaminaTimerChange.Invoke(Instance.staminaTimerString);
            }  
        }
    }

    internal bool ShouldPopChest()
    {
        // True on the 2nd, 7th and 12th calls and so on, once every five calls.
        checkCount++;
        return (checkCount % 5 == 2);
    }
}
