/*
 * Groups shared callback signatures in one class so managers and UI code can pass typed callbacks,
 * such as FBManager's IntDelegate login result or its BoolDelegate permission answer.
 */
using UnityEngine;

public class GameDelegate {

	public delegate void VoidDelegate();
	public delegate void Vector3Delegate(Vector3 vectorValue);
	public delegate void TransformDelegate(Transform tranValue);
	public delegate void IntDelegate(int intValue);
	public delegate void IntBoolDelegate(int intValue, bool boolValue);
	public delegate void FloatDelegate(float floatValue);
	public delegate void GODelegate(GameObject go);
	public delegate void BoolDelegate(bool boolValue);
	public delegate void Vector2Delegate(Vector2 vectorValue);
	public delegate void Collider2DDelegate(Collider2D collValue);
	public delegate void TileDelegate(Tile tileValue);
	public delegate void StringListDelegate(string[] values);
}
