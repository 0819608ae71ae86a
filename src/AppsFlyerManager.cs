/*
 * Sends analytics events through the Aether analytics service once the SDK is up. Start checks
 * AdManager.IsInitialized and either initializes at once or subscribes to SDK.OnSDKInitialized,
 * unsubscribing after the first call. Until Init runs, every log call returns without sending
 * anything and nothing is queued.
 */
using System.Collections.Generic;
using UnityEngine;
using Aether;

public class AppsFlyerManager : Singleton<AppsFlyerManager>
{
    // ==================================================
    AnalyticsService analytics;
    // ==================================================


    // ==================================================
    bool initialized = false;
    // ==================================================

    // ==================================================
    void Start()
    {
        if( Singleton< AdManager >.Instance.IsInitialized )
        {
            this.Init();
        }
        else
        {
            SDK.OnSDKInitialized += SDK_OnSDKInitialized;
        }
    }
    // ==================================================

    // ==================================================
    private void SDK_OnSDKInitialized()
    {
        this.Init();
        SDK.OnSDKInitialized -= SDK_OnSDKInitialized;
    }

    private void Init()
    {
        this.analytics = SDK.getService("analytics") as AnalyticsService;
        this.analytics.SetLogEventFilter( -1 );
        this.initialized = true;
    }

    public void LogEvent( string eventName )
    {
        // Events logged before Init, or with an empty name, are dropped.
        if( ! this.initialized || eventName.IsNullOrEmpty() )
        {
            return;
        }

        this.analytics.LogEvent( eventName );
    }

    public void LogEventWithParams( string eventName , Dictionary<string, object> eventParams )
    {
        if (!this.initialized || eventName.IsNullOrEmpty())
        {
            return;
        }
        
        this.analytics.LogEvent( eventName , eventParams );
    }

    public void LogEventWithParams( string eventName , params string[] args )
    {
        if (!this.initialized || eventName.IsNullOrEmpty())
        {
            return;
        }

        // An argument list of odd length is dropped as a whole, because keys and values must pair
        // up.
        if( args.Length % 2 == 1 )
        {
            return;
        }

        Dictionary<string , object> dict = new Dictionary<string, object>();
        // The arguments are read as key/value pairs. For example, ("level","3","mode","") gives
        // {level:"3"}, since pairs with an empty key or value are skipped; a repeated key keeps
        // its last value.
        for( int i = 0 ; i < args.Length ; i += 2 )
        {
            if( !args[i].IsNullOrEmpty() && !args[i+1].IsNullOrEmpty() )
            {
                dict[args[i]] = args[i+1];
            }
        }

        this.LogEventWithParams( eventName , dict );
    }


    // Normal Af Events
    
    public static void LogIAPCompleted( string contentId , string contentType , float revenue , string currency )
    {
        Dictionary<string , object> eventValue = new Dictionary<string , object>();

        eventValue.Add("af_content_id", contentId);
        eventValue.Add("af_content_type", contentType);
        eventValue.Add("af_currency", currency);
        eventValue.Add("af_revenue", revenue);

        // This goes through the singleton instance, so purchases reported before Init are dropped
        // like any other event.
        Singleton<AppsFlyerManager>.Instance.LogEventWithParams("af_purchase", eventValue);
    }

    // ==================================================


}
