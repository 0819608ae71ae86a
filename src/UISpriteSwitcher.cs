/*
 * Switch applies the chosen state's sprite name and size to one sprite.
 */
using System;
using UnityEngine;

public class UISpriteSwitcher : MonoBehaviour
{
	public void Switch(int idx)
	{
		// Out-of-range indexes are ignored.
		if (idx >= 0 && idx < this.states.Length)
		{
			this.spTarget.spriteName = this.states[idx].spName;
			// The cast truncates the size to whole pixels.
			this.spTarget.width = (int)this.states[idx].size.x;
			this.spTarget.height = (int)this.states[idx].size.y;
		}
	}

	[SerializeField]
	private UISprite spTarget;

	[SerializeField]
	private UISpriteSwitcher.SpriteState[] states;

	[Serializable]
	public struct SpriteState
	{
		public string spName;

		public Vector2 size;
	}
}
