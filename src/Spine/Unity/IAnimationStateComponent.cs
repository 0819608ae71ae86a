/*
 * Component contract exposing a single read-only AnimationState.
 */
namespace Spine.Unity
{
	public interface IAnimationStateComponent
	{
		AnimationState AnimationState { get; }
	}
}
