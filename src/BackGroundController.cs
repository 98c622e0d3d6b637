using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Parallax layers built from a GameBackGroundData: layer i sits at depth bgOrders[i] and scrolls
/// left at bgSpeeds[i] times the runner's speed factor (or at its own speed when
/// ignoreSpeedFactors[i] is not 0), wrapping every layerWidth.
/// </summary>
public class BackGroundController : MonoBehaviour
{
	public float layerWidth = 20f;
	public float fadeTime = 1f;

	GameBackGroundData bgData;
	List<Transform> layers = new List<Transform>();
	float speedFactor = 1f;

	public void SetBackgrounds(GameBackGroundData data)
	{
		bgData = data;
		int count = (data != null && data.bgSpeeds != null) ? data.bgSpeeds.Length : 0;
		while (layers.Count < count)
		{
			GameObject layer = new GameObject();
			layer.name = "BGLayer" + layers.Count;
			layer.transform.parent = transform;
			layers.Add(layer.transform);
		}
		for (int i = 0; i < layers.Count; i++)
		{
			layers[i].gameObject.SetActive(i < count);
			if (i < count)
				layers[i].localPosition = new Vector3(0f, 0f, (data.bgOrders != null && i < data.bgOrders.Length) ? data.bgOrders[i] : i);
		}
	}

	/// <summary>
	/// The new layers come in halfway through the fade; done is called once at its end.
	/// </summary>
	public void SetBackgroundsWithFade(GameBackGroundData data, GameDelegate.VoidDelegate done)
	{
		StartCoroutine(FadeTo(data, done));
	}

	IEnumerator FadeTo(GameBackGroundData data, GameDelegate.VoidDelegate done)
	{
		yield return new WaitForSeconds(fadeTime * 0.5f);
		SetBackgrounds(data);
		yield return new WaitForSeconds(fadeTime * 0.5f);
		if (done != null)
			done();
	}

	public void ChangeBGSpeedFactor(float factor)
	{
		speedFactor = factor;
	}

	void Update()
	{
		if (bgData == null || bgData.bgSpeeds == null)
			return;
		float dt = Time.deltaTime;
		for (int i = 0; i < bgData.bgSpeeds.Length && i < layers.Count; i++)
		{
			bool ignore = bgData.ignoreSpeedFactors != null && i < bgData.ignoreSpeedFactors.Length && bgData.ignoreSpeedFactors[i] != 0;
			Vector3 p = layers[i].localPosition;
			p.x -= bgData.bgSpeeds[i] * (ignore ? 1f : speedFactor) * dt;
			if (p.x <= -layerWidth)
				p.x += layerWidth;
			layers[i].localPosition = p;
		}
	}
}
