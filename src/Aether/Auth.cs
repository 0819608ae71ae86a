/*
 * Holds "auth", the constant service name for authentication.
 */
namespace Aether
{
	public static class Auth
	{
		public const string SERVICE_NAME = "auth";
	}
}
