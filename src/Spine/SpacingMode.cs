/*
 * Three spacing modes, numbered 0 to 2 in declaration order.
 */
namespace Spine
{
	public enum SpacingMode
	{
		Length,
		Fixed,
		Percent
	}
}
