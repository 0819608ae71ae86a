/// <summary>
/// The curve of an ease, a power of t: Linear t, QuartInOut t^4, QUINT t^5. linear is Linear under
/// the other spelling in use. Easing.EaseIn, EaseOut or EaseInOut picks the direction, so
/// QuartInOut is the quartic curve whichever of them is called.
/// </summary>
public enum EasingType
{
	Linear,
	linear = Linear,
	QuartInOut,
	QUINT
}
