/*
 * Dispatching service that takes an int filter named bits and logs named events, with or without a
 * parameter dictionary.
 */
using System.Collections.Generic;

namespace Aether
{
	public interface AnalyticsService : AetherService
	{
		void SetLogEventFilter(int bits);

		void LogEvent(string eventName);

		void LogEvent(string eventName, Dictionary<string, object> eventParams);
	}
}
