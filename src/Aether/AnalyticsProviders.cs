/*
 * Provider identifiers: ALL is -1, and the next two members are 1 and 2.
 */
namespace Aether
{
	public enum AnalyticsProviders
	{
		ALL = -1,
		FlurryAnalytics = 1,
		AppsFlyer
	}
}
