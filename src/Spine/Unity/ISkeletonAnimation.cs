/*
 * Animation contract with three bone-update events, a Skeleton getter and LateUpdate.
 */
namespace Spine.Unity
{
	public interface ISkeletonAnimation
	{
		event UpdateBonesDelegate UpdateLocal;

		event UpdateBonesDelegate UpdateWorld;

		event UpdateBonesDelegate UpdateComplete;

		Skeleton Skeleton { get; }

		void LateUpdate();
	}
}
