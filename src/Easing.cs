using System;

/// <summary>
/// Maps a progress t in 0..1 onto 0..1 along the curve of an EasingType.
/// </summary>
public static class Easing
{
	/// <summary>
	/// Slow start: t to the curve's power.
	/// </summary>
	public static float EaseIn(double t, EasingType type)
	{
		return (float)Math.Pow(t, Power(type));
	}

	/// <summary>
	/// Fast start and slow end, the mirror of EaseIn.
	/// </summary>
	public static float EaseOut(double t, EasingType type)
	{
		return 1f - EaseIn(1 - t, type);
	}

	/// <summary>
	/// EaseIn over the first half and EaseOut over the second; t = 0.5 gives 0.5.
	/// </summary>
	public static float EaseInOut(double t, EasingType type)
	{
		if (t < 0.5)
		{
			return EaseIn(2 * t, type) / 2f;
		}
		return 1f - EaseIn(2 - 2 * t, type) / 2f;
	}

	static int Power(EasingType type)
	{
		switch (type)
		{
			case EasingType.QuartInOut:
				return 4;
			case EasingType.QUINT:
				return 5;
			default:
				return 1;
		}
	}
}
