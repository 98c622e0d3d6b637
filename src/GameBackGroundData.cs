/*
 * Stores background setup as a ScriptableObject asset: a tk2d sprite collection, integer and float
 * arrays, and effect settings.
 */
using UnityEngine;

public class GameBackGroundData : ScriptableObject{
	public tk2dSpriteCollectionData bgSpColData;
	public int[] bgOrders;
	public float[] bgSpeeds;
	public int[] ignoreSpeedFactors;
	
	public bool useEffect;
	public int effectRootIdx;
	public float effectInterval;
	
}
