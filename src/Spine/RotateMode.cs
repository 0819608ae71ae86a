/*
 * Three rotate modes, numbered 0 to 2 in declaration order.
 */
namespace Spine
{
	public enum RotateMode
	{
		Tangent,
		Chain,
		ChainScale
	}
}
