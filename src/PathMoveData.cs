/*
 * Serializable path: waypoints, curve flag and easing type.
 */
using UnityEngine;

[System.Serializable]
public class PathMoveData
{
	public bool isCurve;
	public Vector3[] movePath;
	public EasingType easingType;
}
