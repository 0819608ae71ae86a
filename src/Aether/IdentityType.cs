/*
 * Four identity kinds, numbered 0 to 3 in declaration order.
 */
namespace Aether
{
	public enum IdentityType
	{
		MASTER,
		USERPW,
		CUSTOM,
		FACEBOOK
	}
}
