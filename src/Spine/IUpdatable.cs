/*
 * Declares the single parameterless Update method that updatable types implement.
 */
namespace Spine
{
	public interface IUpdatable
	{
		void Update();
	}
}
