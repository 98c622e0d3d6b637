/*
 * Eases a 0 to 1 progress value with Ease, then places it on a point path with Interp; both clamp
 * t first, so progress outside 0 to 1 stays at the ends.
 */
using UnityEngine;

/// <summary>
/// Catmull-Rom path through every point, one equal share of t per section, so a repeated point
/// makes a move linger there.
/// </summary>
public static class Spline
{
	public static float Ease(float t, EasingType ease, bool easeIn, bool easeOut)
	{
		t = Mathf.Max(0f, Mathf.Min(1f, t));
		// With both flags, the first half eases in over doubled t and the second half mirrors it.
		// For example, Quadratic at t=0.25 gives 0.5² × 0.5 = 0.125.
		if (easeIn && easeOut)
			return t < 0.5f ? EaseIn(t * 2f, ease) * 0.5f : 1f - EaseIn((1f - t) * 2f, ease) * 0.5f;
		if (easeIn)
			return EaseIn(t, ease);
		if (easeOut)
			return 1f - EaseIn(1f - t, ease);
		return t;
	}

	static float EaseIn(float t, EasingType ease)
	{
		switch (ease)
		{
			case EasingType.Step:
				return t < 1f ? 0f : 1f;
			case EasingType.Sine:
				return 1f - (float)System.Math.Cos(t * System.Math.PI / 2);
			case EasingType.Quadratic:
			case EasingType.Cubic:
			case EasingType.Quartic:
			case EasingType.Quintic:
				// Quadratic through Quintic give powers 2 to 5 only while they are declared
				// consecutively in that order.
				return (float)System.Math.Pow(t, (int)ease - (int)EasingType.Quadratic + 2);
			default:
				return t;
		}
	}

	public static Vector3 Interp(Vector3[] pts, float t)
	{
		int sections = pts.Length - 1;
		if (sections < 1)
			return pts[0];
		t = Mathf.Max(0f, Mathf.Min(1f, t));
		// The cap keeps t=1 in the last section with u=1. For example, with 3 points and t=0.75,
		// cur=1 and u=0.5.
		int cur = Mathf.Min((int)(t * sections), sections - 1);
		float u = t * sections - cur;
		// At the path's ends the missing neighbour repeats the section's own end point, so the
		// curve still starts and stops exactly on the first and last points.
		Vector3 a = pts[Mathf.Max(cur - 1, 0)], b = pts[cur], c = pts[cur + 1], d = pts[Mathf.Min(cur + 2, sections)];
		return new Vector3(CatmullRom(a.x, b.x, c.x, d.x, u), CatmullRom(a.y, b.y, c.y, d.y, u), CatmullRom(a.z, b.z, c.z, d.z, u));
	}

	static float CatmullRom(float a, float b, float c, float d, float u)
	{
		// This gives b at u=0 and c at u=1.
		return 0.5f * ((-a + 3f * b - 3f * c + d) * u * u * u + (2f * a - 5f * b + 4f * c - d) * u * u + (c - a) * u + 2f * b);
	}

	/// <summary>
	/// Editor gizmo: nothing is drawn outside the Unity editor.
	/// </summary>
	public static void GizmoDraw(Color color, Vector3[] pts, float t, EasingType ease, bool easeIn, bool easeOut)
	{
	}
}
