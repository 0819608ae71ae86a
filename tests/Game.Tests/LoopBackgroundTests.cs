using System.Reflection;
using UnityEngine;
using Xunit;

public class LoopBackgroundTests
{
	// A background layer takes its sprite from a tk2d collection, lays its copies side by side by the
	// sprite's width, then scrolls left at its speed and wraps by one width, so that the copies stay seamless.
	[Fact]
	public void LayerLaysOutCopiesScrollsAndWraps()
	{
		Engine.Reset();
		var collection = new tk2dSpriteCollectionData
		{
			spriteDefinitions = new[]
			{
				new tk2dSpriteDefinition { name = "sky" },
				new tk2dSpriteDefinition { name = "hills", untrimmedBoundsSize = new Vector3(10, 4, 0) },
			}
		};
		var layer = new GameObject("BG_Layer").AddComponent<LoopBackground>();
		layer.cachedTransform = layer.transform;
		var copies = new tk2dSprite[2];
		for (int i = 0; i < copies.Length; i++)
		{
			copies[i] = new GameObject("copy" + i).AddComponent<tk2dSprite>();
			copies[i].transform.SetParent(layer.transform, false);
		}
		typeof(LoopBackground).GetField("spBackgroundList", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(layer, copies);

		layer.SetBackground(collection, 1, 3, 4f);

		Assert.All(copies, c => Assert.Equal("hills", c.CurrentSprite.name));
		Assert.All(copies, c => Assert.Equal(3, c.SortingOrder));
		Assert.Equal(10f, copies[1].transform.localPosition.x, 3);
		Engine.Run(1f);
		Assert.Equal(-4f, layer.transform.localPosition.x, 3);
		Engine.Run(2f);
		Assert.Equal(-2f, layer.transform.localPosition.x, 3);
		Assert.True(layer.playAnimation);
	}
}
