/*
 * Position mode: Fixed is 0 and Percent is 1.
 */
namespace Spine
{
	public enum PositionMode
	{
		Fixed,
		Percent
	}
}
