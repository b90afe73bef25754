// Stand-in for the Mathfx easing helpers, written from its one caller (RUtility.SkewTowardsIncrement).
using UnityEngine;

public static class Mathfx
{
	/// <summary>Eases out from start to end along a quarter sine wave: value 0 gives start, 1 gives end.</summary>
	public static float Sinerp(float start, float end, float value)
	{
		return Mathf.Lerp(start, end, Mathf.Sin(value * Mathf.PI * 0.5f));
	}
}
