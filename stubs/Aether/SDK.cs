// Stand-in for the Aether SDK (namespace Aether): ads, analytics, locale and sign-in, not rebuilt.
// The SDK starts by itself with the game, as its own object would: when the game first touches SDK, and
// again after each Engine.Reset (which also drops the handlers and the logged events), it raises
// OnSDKInitialized on a following frame. getService("mediation" | "analytics" | "locale" | "auth") gives
// the stand-in services below; each answers through its events on the following frames.
//   StandInMediation: a blank ad. PreloadEvent answers DidPreload; StartEvent answers DidStart, then
//     DidConfirmReward, then DidStop, one frame apart; StopEvent ends a playing ad (no reward
//     after it) with DidStop on the next frame. It raises no failures and no availability changes.
//   StandInAnalytics: prints each event as "Analytics: <name> {key=value, ...}" and keeps that line in
//     StandInAnalytics.Logged (for tests).
//   StandInLocale: the machine's culture name (CultureInfo.CurrentCulture.Name, e.g. "en-US").
//   StandInAuth: every authentication and link succeeds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Aether
{
	public static class SDK
	{
		public static event Action OnSDKInitialized;
		static Dictionary<string, AetherService> services;

		static SDK()
		{
			Engine.Resetting += Start;
			Start();
		}

		static void Start()
		{
			OnSDKInitialized = null;
			StandInAnalytics.Logged.Clear();
			services = new Dictionary<string, AetherService>
			{
				{ Mediation.SERVICE_NAME, new StandInMediation() },
				{ "analytics", new StandInAnalytics() },
				{ Locale.SERVICE_NAME, new StandInLocale() },
				{ Auth.SERVICE_NAME, new StandInAuth() },
			};
			ServiceObject.Later(() => OnSDKInitialized?.Invoke());
		}

		public static AetherService getService(string name)
		{
			return services.TryGetValue(name, out AetherService service) ? service : null;
		}
	}

	public class StandInService : AetherService
	{
		public void messageDispatch(string method, string[] args) { }
	}

#pragma warning disable CS0067 // the events that the stand-ins never raise
	public class StandInMediation : StandInService, MediationService
	{
		public event EventHandler<NetErrorEventArgs> DidFailToInit;
		public event EventHandler<MediationEventArgs> DidPreload;
		public event EventHandler<MediationErrorEventArgs> DidFailToPreload;
		public event EventHandler<MediationEventArgs> DidStart;
		public event EventHandler<MediationErrorEventArgs> DidFailToStart;
		public event EventHandler<MediationEventArgs> DidClick;
		public event EventHandler<MediationEventArgs> DidStop;
		public event EventHandler<MediationEventArgs> DidConfirmReward;
		public event EventHandler<MediationErrorEventArgs> DidFailReward;
		public event EventHandler<MediationEventArgs> DidChangeAvailability;

		readonly HashSet<string> playing = new HashSet<string>();

		public void PreloadEvent(string PlacementId, Dictionary<string, object> optData)
		{
			ServiceObject.Later(() => DidPreload?.Invoke(this, new MediationEventArgs(PlacementId)));
		}

		public void StartEvent(string PlacementId, Dictionary<string, object> optData)
		{
			playing.Add(PlacementId);
			ServiceObject.Later(() => Raise(PlacementId, DidStart, () =>
				Raise(PlacementId, DidConfirmReward, () => StopEvent(PlacementId))));
		}

		// While the ad still plays, raises the event and goes on with the next step on the next frame.
		void Raise(string placementId, EventHandler<MediationEventArgs> handler, Action next)
		{
			if (!playing.Contains(placementId)) return;
			handler?.Invoke(this, new MediationEventArgs(placementId));
			ServiceObject.Later(next);
		}

		public void SuppressEvents(bool active) { }

		public void StopEvent(string PlacementId)
		{
			if (playing.Remove(PlacementId)) ServiceObject.Later(() => DidStop?.Invoke(this, new MediationEventArgs(PlacementId)));
		}
	}

	public class StandInAnalytics : StandInService, AnalyticsService
	{
		public static readonly List<string> Logged = new List<string>();

		public void SetLogEventFilter(int bits) { }

		public void LogEvent(string eventName) { LogEvent(eventName, new Dictionary<string, object>()); }

		public void LogEvent(string eventName, Dictionary<string, object> eventParams)
		{
			string line = "Analytics: " + eventName + " {" + string.Join(", ", eventParams.Select(p => p.Key + "=" + p.Value)) + "}";
			Console.WriteLine(line);
			Logged.Add(line);
		}
	}

	public class StandInLocale : StandInService, LocaleService
	{
		public string getCurrentLocale() { return CultureInfo.CurrentCulture.Name; }
	}

	public class StandInAuth : StandInService, AuthService
	{
		public event EventHandler<AuthEventArgs> OnAuthenticated;
		public event EventHandler<AuthEventArgs> OnAuthenticationRenewed;
		public event EventHandler<NetErrorEventArgs> OnAuthenticationFailed;
		public event EventHandler OnLinkIdentity;
		public event EventHandler<NetErrorEventArgs> OnLinkIdentityFailed;

		public void SetEndpoint(string endpoint) { }

		public void Authenticate(string apiKey, string secret, string[] services, AetherIdentity ident)
		{
			ServiceObject.Later(() => OnAuthenticated?.Invoke(this, new AuthEventArgs()));
		}

		public void LinkIdentity(AetherIdentity altId)
		{
			ServiceObject.Later(() => OnLinkIdentity?.Invoke(this, EventArgs.Empty));
		}
	}
}
