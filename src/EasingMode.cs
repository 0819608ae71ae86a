/// <summary>
/// Which end of an ease is smoothed, as Easing.EaseIn, EaseOut and EaseInOut do.
/// </summary>
public enum EasingMode
{
	In,
	Out,
	InOut
}
