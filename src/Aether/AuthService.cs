using System;

namespace Aether
{
	/// <summary>
	/// Every method returns void; results and failures arrive only through the events.
	/// </summary>
	public interface AuthService : AetherService
	{
		event EventHandler<AuthEventArgs> OnAuthenticated;

		event EventHandler<AuthEventArgs> OnAuthenticationRenewed;

		event EventHandler<NetErrorEventArgs> OnAuthenticationFailed;

		event EventHandler OnLinkIdentity;

		event EventHandler<NetErrorEventArgs> OnLinkIdentityFailed;

		void SetEndpoint(string endpoint);

		/// <summary>
		/// Key, secret, requested service names and identity all go in one call.
		/// </summary>
		void Authenticate(string apiKey, string secret, string[] services, AetherIdentity ident);

		void LinkIdentity(AetherIdentity altId);
	}
}
