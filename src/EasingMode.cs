/// <summary>
/// Which end of an ease is smoothed: the type of a DynamicObstacle setting that nothing reads.
/// </summary>
public enum EasingMode
{
}
