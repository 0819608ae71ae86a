/*
 * Holds "mediation", the constant service name for placement mediation.
 */
namespace Aether
{
	public static class Mediation
	{
		public const string SERVICE_NAME = "mediation";
	}
}
