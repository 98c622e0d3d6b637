/*
 * Holds preset movement paths selected by PathType, returns copies scaled and moved to a given
 * position, and draws the chosen preset as an editor gizmo.
 */
using UnityEngine;

public class PathMoveManager : MonoBehaviour {

	public enum PathType
	{
		NONE = 0,
		LEFT,
		RIGHT,
		DOWN,
		UP,
		CIRCLE
	}
	
	public PathMoveData[] pathMoveDatas;
	
	public PathType drawPath = PathType.NONE;
	
	public PathMoveData GetPathMoveData(PathType type, Vector3 pos, float scale = 1)
	{
		if(type == PathType.NONE)
		{
			return null;
		}
		// PathType values map to index value minus one, so CIRCLE (5) needs at least 5 entries; a
		// shorter array returns null.
		if(pathMoveDatas.Length < (int)type)
		{
			return null;
		}
		int typeIdx = (int)type-1;
		
		PathMoveData result = new PathMoveData();
		result.isCurve = pathMoveDatas[typeIdx].isCurve;
		result.easingType = pathMoveDatas[typeIdx].easingType;
		result.movePath = new Vector3[pathMoveDatas[typeIdx].movePath.Length];
		
		for(int i = 0; i < result.movePath.Length; i++)
		{
			// Scale is applied before the offset: point (1,0,0) with scale 2 and pos (5,5,0)
			// becomes (7,5,0).
			result.movePath[i] = pathMoveDatas[typeIdx].movePath[i]*scale + pos;
		}
		return result;
	}
	private void OnDrawGizmos() {
		if(drawPath == PathType.NONE)
		{
			return;
		}
		if(pathMoveDatas.Length < (int)drawPath)
		{
			return;
		}
		int typeIdx = (int)drawPath-1;
		
		Vector3[] pathset = new Vector3[pathMoveDatas[typeIdx].movePath.Length];
		for(int i = 0; i < pathset.Length; i++)
		{
			pathset[i] = pathMoveDatas[typeIdx].movePath[i] + transform.position;
		}
		
		if(pathset.Length > 1)
		{
			if(pathMoveDatas[typeIdx].isCurve)
			{
				Spline.GizmoDraw(Color.red, pathset, 1.0f, EasingType.Line, true, true);
			}
			else
			{
				Line.GizmoDraw(pathset, 1.0f);
			}
		}
		
	}
}
