// Stand-in for the Aether SDK (namespace Aether): the event arguments of its services and the identity
// that AuthService takes, with the members that src reads. The stand-in raises no failures, so the error
// arguments are never made.
using System;

namespace Aether
{
	public class MediationEventArgs : EventArgs
	{
		public string PlacementId { get; }
		public bool Availability { get; }

		public MediationEventArgs(string placementId) { PlacementId = placementId; }
	}

	public class MediationErrorEventArgs : EventArgs
	{
		public string PlacementId { get; }
		public string Msg { get; }
	}

	public class NetErrorEventArgs : EventArgs
	{
		public string Msg { get; }
	}

	public class AuthEventArgs : EventArgs { }

	public class AetherIdentity { }
}
