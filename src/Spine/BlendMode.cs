/*
 * Four blend modes, numbered 0 to 3 in declaration order.
 */
namespace Spine
{
	public enum BlendMode
	{
		Normal,
		Additive,
		Multiply,
		Screen
	}
}
