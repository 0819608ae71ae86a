/*
 * Dispatching service driven by placement ids: callers preload, start and stop events or toggle
 * suppression through void calls, and outcomes come back through the events. Preload, start and
 * reward each have a matching failure event carrying error arguments. Init failure uses network
 * error arguments, and click, stop and availability changes have their own events.
 */
using System;
using System.Collections.Generic;

namespace Aether
{
	public interface MediationService : AetherService
	{
		event EventHandler<NetErrorEventArgs> DidFailToInit;

		event EventHandler<MediationEventArgs> DidPreload;

		event EventHandler<MediationErrorEventArgs> DidFailToPreload;

		event EventHandler<MediationEventArgs> DidStart;

		event EventHandler<MediationErrorEventArgs> DidFailToStart;

		event EventHandler<MediationEventArgs> DidClick;

		event EventHandler<MediationEventArgs> DidStop;

		event EventHandler<MediationEventArgs> DidConfirmReward;

		event EventHandler<MediationErrorEventArgs> DidFailReward;

		event EventHandler<MediationEventArgs> DidChangeAvailability;

		void PreloadEvent(string PlacementId, Dictionary<string, object> optData);

		void StartEvent(string PlacementId, Dictionary<string, object> optData);

		void SuppressEvents(bool active);

		void StopEvent(string PlacementId);
	}
}
