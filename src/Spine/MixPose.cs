/*
 * Three mix poses, numbered 0 to 2 in declaration order.
 */
namespace Spine
{
	public enum MixPose
	{
		Setup,
		Current,
		CurrentLayered
	}
}
