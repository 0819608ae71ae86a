using UnityEngine;
using System.Collections;

/* @ GOAL: the scrolling background layers of a GameBackGroundData
 * Layer i shows sprite i of bgSpColData, in the sorting order bgOrders[i], moving at bgSpeeds[i]
 * A non-zero ignoreSpeedFactors[i] keeps the layer from following the player's speed
 * Layers the data does not name are disabled
 */
public class BackGroundController : MonoBehaviour
{
	public LoopBackground[] bgLayers;
	public float fadeTime = 0.5f;

	GameBackGroundData fadeBgData;
	GameDelegate.VoidDelegate fadeCallback;

	public void SetBackgrounds(GameBackGroundData bgData)
	{
		// A fade still running would load its own data over this one.
		StopCoroutine("FadeBackgrounds");
		LoadLayers(bgData);
		SetLayersColor(Color.white);
	}

	/// <summary>
	/// Fades the layers out, loads the new data, fades them in, then calls back.
	/// </summary>
	public void SetBackgroundsWithFade(GameBackGroundData bgData, GameDelegate.VoidDelegate callback)
	{
		StopCoroutine("FadeBackgrounds");
		fadeBgData = bgData;
		fadeCallback = callback;
		StartCoroutine("FadeBackgrounds");
	}

	public void SetMoveTime(float time)
	{
		for (int i = 0; i < bgLayers.Length; i++)
		{
			bgLayers[i].SetMoveTime(time);
		}
	}

	public void ChangeBGSpeedFactor(float factor)
	{
		for (int i = 0; i < bgLayers.Length; i++)
		{
			bgLayers[i].charSpeed = factor;
		}
	}

	IEnumerator FadeBackgrounds()
	{
		for (float t = 0f; t < 1f; t += Time.deltaTime / fadeTime)
		{
			SetLayersColor(new Color(1f, 1f, 1f, 1f - t));
			yield return null;
		}

		LoadLayers(fadeBgData);

		for (float t = 0f; t < 1f; t += Time.deltaTime / fadeTime)
		{
			SetLayersColor(new Color(1f, 1f, 1f, t));
			yield return null;
		}

		SetLayersColor(Color.white);

		if (fadeCallback != null)
		{
			fadeCallback();
		}
	}

	void LoadLayers(GameBackGroundData bgData)
	{
		for (int i = 0; i < bgLayers.Length; i++)
		{
			if (i < bgData.bgOrders.Length)
			{
				bgLayers[i].ignoreSpeedFactor = bgData.ignoreSpeedFactors[i] != 0;
				bgLayers[i].SetBackground(bgData.bgSpColData, i, bgData.bgOrders[i], bgData.bgSpeeds[i]);
			}
			else
			{
				bgLayers[i].Disable();
			}
		}
	}

	void SetLayersColor(Color color)
	{
		for (int i = 0; i < bgLayers.Length; i++)
		{
			bgLayers[i].SetColor(color);
		}
	}
}
