using UnityEngine;

namespace Ralvelia
{
	/// <summary>
	/// Hue, saturation and brightness to RGB. Hue wraps around the colour wheel, so -0.05 is the
	/// same as 0.95; saturation is held to 0..1; brightness above 1 gives channels above 1, which
	/// the post effects read as glow.
	/// </summary>
	public static class HSBColor
	{
		public static Color ConvertToColor(float h, float s, float b)
		{
			h = (h - (float)System.Math.Floor(h)) * 6f;
			s = Mathf.Clamp01(s);
			b = Mathf.Max(0f, b);

			int sector = (int)h % 6;
			float f = h - (int)h;
			float p = b * (1f - s);
			float q = b * (1f - s * f);
			float t = b * (1f - s * (1f - f));

			switch (sector)
			{
			case 0: return new Color(b, t, p);
			case 1: return new Color(q, b, p);
			case 2: return new Color(p, b, t);
			case 3: return new Color(p, q, b);
			case 4: return new Color(t, p, b);
			default: return new Color(b, p, q);
			}
		}
	}
}
