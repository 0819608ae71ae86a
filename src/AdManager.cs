/*
 * Wraps the Aether mediation service so callers can preload, start and stop ad placements by ID at
 * any time, even before the SDK reports it is initialized. Requests made before initialization are
 * queued in pendingForPreload and pendingForStart. SDK_OnSDKInitialized fetches the service, hooks
 * its events, and then replays the preloads first and the starts second. Each placement's state is
 * tracked in sets: preloadingList while a preload is outstanding, readyList while an ad can be
 * shown, startedList while it plays, and startWaitingList for starts that had to trigger a preload
 * first. Mediation events update these sets, then call the per-placement callbacks and the global
 * hooks.
 */
using System;
using UnityEngine;
using Aether;
using System.Collections.Generic;

public class AdManager : Singleton< AdManager >
{
    // ==================================================
    MediationService mediation;
    // ==================================================

    // ==================================================
    bool mediationReady = false;
    // ==================================================


    // ==================================================
    Dictionary<string, Action<bool>> preloadResultCallbeckDict;
    /// <summary>
    /// These dictionaries, with preloadResultCallbeckDict above, hold at most one delegate per
    /// placement ID, so a second Add for the same ID replaces the first instead of chaining it.
    /// </summary>
    Dictionary<string, Action<bool>> startCallbeckDict;
    Dictionary<string, Action> stopCallbeckDict;
    Dictionary<string, Action<bool>> rewardResultCallbeckDict;
    // ==================================================

    // ==================================================
    [SerializeField]
    HashSet<string> preloadingList;
    /// <summary>
    /// readyList holds placements that the mediation reported as preloaded or available, and
    /// StartEvent only shows an ad whose ID is in it.
    /// </summary>
    [SerializeField]
    HashSet<string> readyList;
    /// <summary>
    /// startedList gains an ID on DidStart and loses it on DidStop or in StopEvent, and StopEvent
    /// only forwards IDs found here.
    /// </summary>
    [SerializeField]
    HashSet<string> startedList;
    /// <summary>
    /// startWaitingList holds starts that were asked for before the ad was ready; HandleDidPreload
    /// starts them, and HandleDidFailToPreload reports them as failed starts.
    /// </summary>
    [SerializeField]
    List<string> startWaitingList;

    /// <summary>
    /// The two pending lists keep each ID at most once, because of the Contains checks, and
    /// DoPreload and DoStart drain them in the order they were added.
    /// </summary>
    [SerializeField]
    List<string> pendingForPreload;
    [SerializeField]
    List<string> pendingForStart;
    // ==================================================

    // ==================================================
    public Action onStartCallbeck;
    /// <summary>
    /// onStopCallbeck also fires from HandleDidFailToStart, so listeners hear about a failed start
    /// the same way as about an ad that ended.
    /// </summary>
    public Action onStopCallbeck;
    /// <summary>
    /// onRewardCallbeck receives the placement ID and fires only on a confirmed reward, never on a
    /// failed one.
    /// </summary>
    public Action< string > onRewardCallbeck;
    public Action onInitializedCallbeck;
    // ==================================================

    // ==================================================
    /// <summary>
    /// True if Aether SDK Initialized
    /// </summary>
    /// <value> Returns true if SDK is ready. Otherwise it returns false. </value>
    public bool IsInitialized
    {
        get
        {
            // This becomes true in SDK_OnSDKInitialized and OnDisable does not clear it, so it
            // stays true once set.
            return this.mediationReady;
        }
    }
    // ==================================================


    // ==================================================
    public void AddPreloadCallback( string placementID , Action< bool > callback )
    {
        // Assigning through the indexer adds a new entry or overwrites an existing one, so
        // registering the same ID twice does not throw.
        this.preloadResultCallbeckDict[placementID] = callback;
    }

    public void RemovePreloadCallback( string placementID )
    {
        // Assigning through the indexer creates the key if it is missing, and Remove then deletes
        // it, so removing an unknown ID leaves the dictionary unchanged and raises no error.
        this.preloadResultCallbeckDict[placementID] = null;
        this.preloadResultCallbeckDict.Remove( placementID );
    }

    public void AddStartCallback( string placementID , Action< bool > callback )
    {
        this.startCallbeckDict[placementID] = callback;
    }

    public void RemoveStartCallback( string placementID )
    {
        this.startCallbeckDict[placementID] = null;
        this.startCallbeckDict.Remove( placementID );
    }

    public void AddStopCallback( string placementID , Action callback )
    {
        Debug.Log( "AddStopCallback:" + placementID );
        this.stopCallbeckDict[placementID] = callback;
    }

    public void RemoveStopCallback( string placementID )
    {
        Debug.Log( "RemoveStopCallback:" + placementID );
        this.stopCallbeckDict[placementID] = null;
        this.stopCallbeckDict.Remove( placementID );
    }

    public void AddRewardCallback( string placementID , Action< bool > callback )
    {
        this.rewardResultCallbeckDict[placementID] = callback;
    }

    public void RemoveRewardCallback( string placementID )
    {
        this.rewardResultCallbeckDict[placementID] = null;
        this.rewardResultCallbeckDict.Remove( placementID );
    }
    // ==================================================


    // ==================================================
    void OnEnable()
    {
        // OnEnable rebuilds every collection, so re-enabling the component drops all queued
        // requests, all tracked placement state and all registered callbacks, while mediationReady
        // and mediation keep their values.
        this.preloadingList = new HashSet<string>();
        this.readyList = new HashSet<string>();
        this.startedList = new HashSet<string>();
        this.startWaitingList = new List<string>();

        this.pendingForPreload = new List<string>();
        this.pendingForStart = new List<string>();

        this.startCallbeckDict = new Dictionary<string , Action<bool>>();
        this.stopCallbeckDict = new Dictionary<string , Action>();
        this.preloadResultCallbeckDict = new Dictionary<string, Action< bool >>();
        this.rewardResultCallbeckDict = new Dictionary<string, Action< bool >>();


        // The queues are replayed only if initialization fires while this handler is subscribed,
        // that is, while the component is enabled.
        SDK.OnSDKInitialized += SDK_OnSDKInitialized;
    }
        
    void OnDisable()
    {
        SDK.OnSDKInitialized -= SDK_OnSDKInitialized;

        // mediation stays null until SDK_OnSDKInitialized runs, so there may be no handlers to
        // remove.
        if (this.mediation != null)
        {
            this.mediation.DidFailToPreload -= HandleDidFailToPreload;
            this.mediation.DidFailToInit -= HandleDidFailToInit;
            this.mediation.DidPreload -= HandleDidPreload;
            this.mediation.DidStop -= HandleDidStop;
            this.mediation.DidStart -= HandleDidStart;
            this.mediation.DidFailToStart -= HandleDidFailToStart;
            this.mediation.DidConfirmReward -= HandleDidConfirmReward;
            this.mediation.DidFailReward -= HandleDidFailReward;
            this.mediation.DidChangeAvailability -= HandleDidChangeAvailability;
        }
    }
    // ==================================================


 
    // ==================================================
    /// <summary>
    /// Gets if Ad avaiable
    /// </summary>
    /// <returns>The placement ad ready.</returns>
    /// <param name="placementID">Placement ID.</param>
    public bool IsPlacementAdReady( string placementID )
    {
        Debug.Log( "Aether IsPlacementAdReady: " + placementID + " - " + readyList.Contains( placementID ).ToString() );
        return this.readyList.Contains( placementID );
    }


    /// <summary>
    /// Preload
    /// </summary>
    /// <param name="placementID"></param>
    public void PreloadEvent( string placementID )
    {
        Debug.Log( "Aether PreloadEvent: " + placementID );

        // Before initialization, the request is queued once per ID and replayed later by
        // DoPreload.
        if( !this.mediationReady )
        {
            Debug.Log( "Aether PreloadEvent !mediationReady: " + placementID );

            if( !this.pendingForPreload.Contains( placementID ) )
            {
                this.pendingForPreload.Add( placementID );
            }
            return;
        }

        // A repeated preload for an ID that is still loading is only logged, and the request is
        // still forwarded to the mediation.
        if( this.preloadingList.Contains( placementID ) )
        {
            Debug.Log( "Aether PreloadEvent already preloading: " + placementID );
        }
        else
        {
            this.preloadingList.Add( placementID );
        }


        Debug.Log( "Aether PreloadEvent run: " + placementID );

        // Removing the ID from readyList makes IsPlacementAdReady return false until DidPreload or
        // an availability change adds the ID back.
        if( this.readyList.Contains( placementID ) )
        {
            this.readyList.Remove( placementID );
        }

        this.mediation.PreloadEvent( placementID , null );
    }


    /// <summary>
    /// Start Ad 
    /// </summary>
    /// <param name="placementID"></param>
    public void StartEvent( string placementID )
    {
        this.StartEvent( placementID , null );
    }

    /// <summary>
    /// Start Ad with parameters
    /// </summary>
    /// <param name="placementID"></param>
    public void StartEvent( string placementID , Dictionary<string, object> optData )
    {
        Debug.Log( "Aether StartEvent: " + placementID );

        // Before initialization, the start is queued once per ID and replayed later by DoStart,
        // and optData is not stored with it.
        if( !this.mediationReady )
        {
            Debug.Log( "Aether StartEvent !mediationReady: " + placementID );

            if( !this.pendingForStart.Contains( placementID ) )
            {
                this.pendingForStart.Add( placementID );
            }
            return;
        }

        // Only ready placements are shown directly. For example, StartEvent("x") when x is not
        // ready puts x in startWaitingList and preloads it, and HandleDidPreload later calls
        // StartEvent("x") again, which now finds x ready. That retry uses the one-argument
        // overload, so optData is not passed on.
        if( this.readyList.Contains( placementID ) )
        {
            Debug.Log( "Aether StartEvent run : " + placementID );
            this.mediation.StartEvent( placementID , optData );
        }
        else
        {
            // While a deferred start is pending, further StartEvent calls for the same ID do
            // nothing, so only one preload is issued per waiting start.
            if( !this.startWaitingList.Contains( placementID ) )
            {
                Debug.Log( "Aether StartEvent not ready and auto PreloadEvent: " + placementID );

                this.startWaitingList.Add( placementID );
                this.PreloadEvent( placementID );
            }
        }
    }


    /// <summary>
    /// Stop Ad
    /// </summary>
    /// <param name="placementID"></param>
    public void StopEvent( string placementID )
    {
        // Before initialization, stop requests are dropped, not queued.
        if( !this.mediationReady )
        {
            Debug.Log( "Aether StopEvent !mediationReady: " + placementID );

            return;
        }

        Debug.Log( "Aether StopEvent run: " + placementID );

        // Only placements that reported DidStart are forwarded. Removing the ID here means the
        // later DidStop finds nothing left to remove.
        if( this.startedList.Contains( placementID ) )
        {
            this.startedList.Remove( placementID );
            this.mediation.StopEvent( placementID );
        }
    }
    // ==================================================


    // ==================================================
    void SDK_OnSDKInitialized()
    {
        Debug.Log( "Aether SDK_OnSDKInitialized" );

        // mediationReady and the event subscriptions must be in place before DoPreload and DoStart
        // run. The replayed calls pass through the same readiness checks and need mediation set,
        // and their results must reach these handlers.
        this.mediationReady = true;
        this.mediation = SDK.getService("mediation") as MediationService;

        this.mediation.DidFailToPreload += HandleDidFailToPreload;
        this.mediation.DidFailToInit += HandleDidFailToInit;
        this.mediation.DidPreload += HandleDidPreload;
        this.mediation.DidStop += HandleDidStop;
        this.mediation.DidStart += HandleDidStart;
        this.mediation.DidFailToStart += HandleDidFailToStart;
        this.mediation.DidConfirmReward += HandleDidConfirmReward;
        this.mediation.DidFailReward += HandleDidFailReward;
        this.mediation.DidChangeAvailability += HandleDidChangeAvailability;

        // Preloads run before starts. A start queued for an ID that is also queued for preload
        // finds it loading, not ready, so the start is deferred through startWaitingList and runs
        // on DidPreload.
        this.DoPreload();
        this.DoStart();

        if( this.onInitializedCallbeck != null )
        {
            this.onInitializedCallbeck();
        }
    }

    void DoPreload()
    {
        // PreloadEvent no longer queues anything because mediationReady is now true, so each pass
        // shrinks the list and the loop ends.
        while( this.pendingForPreload.Count != 0 )
        {
            this.PreloadEvent( this.pendingForPreload[0] );
            this.pendingForPreload.RemoveAt( 0 );
        }
    }

    void DoStart()
    {
        while( this.pendingForStart.Count != 0 )
        {
            // A replayed start for an ID that is not ready triggers PreloadEvent itself rather
            // than re-queuing the ID.
            this.StartEvent( this.pendingForStart[0] );
            this.pendingForStart.RemoveAt( 0 );
        }
    }

    void HandleDidFailReward(object sender, MediationErrorEventArgs e)
    {
        // Event handler for when a reward fails.
        FlurryManager.LogFailReward( e.PlacementId , e.Msg );
        Debug.Log( "Aether event HandleDidFailReward: " + e.PlacementId );

        FlurryManager.LogAdRewarded( e.PlacementId , "fail" );

        // Every placement with a registered reward callback is told false when its reward fails.
        if( this.rewardResultCallbeckDict.ContainsKey( e.PlacementId ) && this.rewardResultCallbeckDict[e.PlacementId] != null )
        {
            this.rewardResultCallbeckDict[e.PlacementId]( false );
        }
    }

    void HandleDidConfirmReward(object sender, MediationEventArgs e)
    {
        // Event handler for when a the user has confirmed their reward (e.g. with a dialog box)
        Debug.Log( "Aether event HandleDidConfirmReward: " + e.PlacementId );

        FlurryManager.LogAdRewarded( e.PlacementId , "clamied" );

        if( this.rewardResultCallbeckDict.ContainsKey( e.PlacementId ) && this.rewardResultCallbeckDict[e.PlacementId] != null )
        {
            this.rewardResultCallbeckDict[e.PlacementId]( true );
        }

        // The global reward hook runs after the per-placement callback.
        if( this.onRewardCallbeck != null )
        {
            this.onRewardCallbeck( e.PlacementId );
        }
    }

    void HandleDidStart(object sender, MediationEventArgs e)
    {
        // Event handler for when a placement has been started.
        Debug.Log( "Aether event HandleDidStart: " + e.PlacementId );

        // A started ad is no longer loading or ready, so it must be preloaded again before
        // IsPlacementAdReady returns true.
        if( !this.startedList.Contains( e.PlacementId ) )
        {
            this.startedList.Add( e.PlacementId );
        }

        if( this.preloadingList.Contains( e.PlacementId ) )
        {
            this.preloadingList.Remove( e.PlacementId );
        }
        if( this.readyList.Contains( e.PlacementId ) )
        {
            this.readyList.Remove( e.PlacementId );
        }

        // The per-placement callback runs before the global onStartCallbeck.
        if( this.startCallbeckDict.ContainsKey( e.PlacementId ) && this.startCallbeckDict[e.PlacementId] != null )
        {
            this.startCallbeckDict[e.PlacementId]( true );
        }

        if( this.onStartCallbeck != null )
        {
            this.onStartCallbeck();
        }
    }

    void HandleDidStop(object sender, MediationEventArgs e)
    {
        // Event handler for when a placement has been stopped.
        Debug.Log( "Aether event HandleDidStop: " + e.PlacementId );

        // The ID may already be gone if StopEvent removed it before the mediation confirmed the
        // stop.
        if( this.startedList.Contains( e.PlacementId ) )
        {
            this.startedList.Remove( e.PlacementId );
        }

        if( this.stopCallbeckDict.ContainsKey( e.PlacementId ) && this.stopCallbeckDict[e.PlacementId] != null )
        {
            this.stopCallbeckDict[e.PlacementId]();
        }

        if( this.onStopCallbeck != null )
        {
            this.onStopCallbeck();
        }
    }

    void HandleDidPreload(object sender, MediationEventArgs e)
    {
        // Event handler for when a placement has been preloaded.
        Debug.Log( "Aether event HandleDidPreload: " + e.PlacementId );

        // A preload result that PreloadEvent did not request is logged, and it still marks the
        // placement ready.
        if( this.preloadingList.Contains( e.PlacementId ) )
        {
            this.preloadingList.Remove( e.PlacementId );
        }
        else
        {
            Debug.Log( "Aether event HandleDidPreload !preloadingList.Contains: " + e.PlacementId );
        }

        if( !this.readyList.Contains( e.PlacementId ) )
        {
            this.readyList.Add( e.PlacementId );
        }

        // readyList is updated above first, so the StartEvent call here shows the ad. The ID is
        // removed from startWaitingList before that call, so the placement can be deferred again
        // later.
        if( this.startWaitingList.Contains( e.PlacementId ) )
        {
            this.startWaitingList.Remove( e.PlacementId );
            Debug.Log( "Aether event HandleDidPreload auto start: " + e.PlacementId );
            this.StartEvent( e.PlacementId );
        }

        // The preload callback fires after any automatic start has been issued.
        if( this.preloadResultCallbeckDict.ContainsKey( e.PlacementId ) && this.preloadResultCallbeckDict[e.PlacementId] != null )
        {
            this.preloadResultCallbeckDict[e.PlacementId]( true );
        }
    }

    /// <summary>
    /// An init failure is only logged. mediationReady and the pending queues are left unchanged.
    /// </summary>
    void HandleDidFailToInit(object sender, NetErrorEventArgs e)
    {
        // Event handler for when SDK fails to load.
        FlurryManager.LogFailToInit( e.Msg );
        Debug.Log( "Aether event HandleDidFailToInit" );
    }

    void HandleDidFailToStart(object sender, MediationErrorEventArgs e)
    {
        // Event handler for when a placement fails to start.
        FlurryManager.LogFailToStart( e.PlacementId , e.Msg );

        // After a failed start the placement is neither loading nor ready, so it needs a new
        // preload; startedList is not touched here.
        if( this.preloadingList.Contains( e.PlacementId ) )
        {
            this.preloadingList.Remove( e.PlacementId );
        }
        if( this.readyList.Contains( e.PlacementId ) )
        {
            this.readyList.Remove( e.PlacementId );
        }

        // A failed start reaches callers in four ways: start false, reward false, the placement's
        // stop callback, and the global stop hook.
        if( this.startCallbeckDict.ContainsKey( e.PlacementId ) && this.startCallbeckDict[e.PlacementId] != null )
        {
            this.startCallbeckDict[e.PlacementId]( false );
        }

        if( this.rewardResultCallbeckDict.ContainsKey( e.PlacementId ) && this.rewardResultCallbeckDict[e.PlacementId] != null )
        {
            this.rewardResultCallbeckDict[e.PlacementId]( false );
        }

        if( this.stopCallbeckDict.ContainsKey( e.PlacementId ) && this.stopCallbeckDict[e.PlacementId] != null )
        {
            this.stopCallbeckDict[e.PlacementId]();
        }

        if( this.onStopCallbeck != null )
        {
            this.onStopCallbeck();
        }
    }

    void HandleDidFailToPreload(object sender, MediationErrorEventArgs e)
    {
        // Event handler for when a placement fails to preload.
        FlurryManager.LogFailToPreload( e.PlacementId , e.Msg );

        Debug.Log( "Aether event HandleDidFailToPreload: " + e.PlacementId );

        if( this.preloadingList.Contains( e.PlacementId ) )
        {
            this.preloadingList.Remove( e.PlacementId );
        }

        // A deferred start fails with its preload: its callers hear of it, and a later StartEvent
        // preloads again.
        if( this.startWaitingList.Remove( e.PlacementId ) )
        {
            this.HandleDidFailToStart( sender , e );
        }

        // When a deferred start fails, the preload callback's false result arrives after the
        // start-failure notifications.
        if( this.preloadResultCallbeckDict.ContainsKey( e.PlacementId ) && this.preloadResultCallbeckDict[e.PlacementId] != null )
        {
            this.preloadResultCallbeckDict[e.PlacementId]( false );
        }
    }

    void HandleDidChangeAvailability(object sender, MediationEventArgs e)
    {
        // Availability changes update only readyList; preloadingList and startWaitingList are left
        // as they are, so a waiting start is not triggered from here.
        if(e.Availability )
        {
            if( !this.readyList.Contains( e.PlacementId ) )
            {
                this.readyList.Add( e.PlacementId );
            }
        }
        else 
        {
            if( this.readyList.Contains( e.PlacementId ) )
            {
                this.readyList.Remove( e.PlacementId );
            }
        }
    }
    // ==================================================

}
