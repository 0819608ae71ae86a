/*
 * Contract shared by services: each receives a method name and string arguments through
 * messageDispatch.
 */
namespace Aether
{
	public interface AetherService
	{
		void messageDispatch(string method, string[] args);
	}
}
