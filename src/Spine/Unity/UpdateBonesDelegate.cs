/*
 * Bone-update callback that receives the animation raising it.
 */
namespace Spine.Unity
{
	public delegate void UpdateBonesDelegate(ISkeletonAnimation animated);
}
