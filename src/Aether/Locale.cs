/*
 * Holds "locale", the constant service name for locale lookup.
 */
namespace Aether
{
	public static class Locale
	{
		public const string SERVICE_NAME = "locale";
	}
}
