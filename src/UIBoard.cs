/*
 * Slides this object between an inspector-set show and hide local position through MoveTools at
 * tweeningSpeed, handing the callback on for when the move ends.
 */
using UnityEngine;

public class UIBoard : MonoBehaviour
{
	public Vector3 boardShowPos;
	public Vector3 boardHidePos;
	public float tweeningSpeed = 100;

	public void ShowBoard (GameDelegate.VoidDelegate callback)
	{
		MoveTools.Instance.MoveToLocalPos (transform, boardShowPos, tweeningSpeed, false, 0, callback);
	}

	public void HideBoard (GameDelegate.VoidDelegate callback)
	{
		MoveTools.Instance.MoveToLocalPos (transform, boardHidePos, tweeningSpeed, false, 0, callback);
	}
}
