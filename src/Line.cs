using UnityEngine;

/// <summary>
/// Straight-line path through every point, one equal share of t per section.
/// </summary>
public static class Line
{
	public static Vector3 Interp(Vector3[] pts, float t)
	{
		int sections = pts.Length - 1;
		if (sections < 1)
			return pts[0];
		t = Mathf.Max(0f, Mathf.Min(1f, t));
		int cur = Mathf.Min((int)(t * sections), sections - 1);
		return Vector3.Lerp(pts[cur], pts[cur + 1], t * sections - cur);
	}

	/// <summary>
	/// Editor gizmo: nothing is drawn outside the Unity editor.
	/// </summary>
	public static void GizmoDraw(Vector3[] pts, float t)
	{
	}
}
