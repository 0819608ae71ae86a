/*
 * Dispatching service whose one extra method returns the current locale string.
 */
namespace Aether
{
	public interface LocaleService : AetherService
	{
		string getCurrentLocale();
	}
}
