// Stand-in for 2D Toolkit (tk2d, global namespace), a sprite renderer: nothing is drawn.
// A sprite collection is plain data, a ScriptableObject (read by Resources from JSON) listing its sprite
// definitions; a sprite keeps its collection, current sprite, colour and sorting order. SetSprite by name or
// id takes the collection's definition, or, for art the collection lacks, a blank definition of that name
// (an id's name is the id). An animator, which brings its own sprite, plays nothing; no clip is timed, as
// nothing in the game waits for one to end. A tile map keeps its data.
// src holds tk2dTileFlags and tk2dRuntime.ISpriteCollectionForceBuild.
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class tk2dSpriteDefinition
{
	public string name = "";
	public Vector3 untrimmedBoundsCenter, untrimmedBoundsSize;

	public Bounds GetUntrimmedBounds() { return new Bounds(untrimmedBoundsCenter, untrimmedBoundsSize); }
}

public class tk2dSpriteCollectionData : ScriptableObject
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
}

public abstract class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField]
	tk2dSpriteCollectionData collection;
	[SerializeField]
	tk2dSpriteDefinition current = new tk2dSpriteDefinition();
	public Color color { get; set; } = Color.white;
	public int SortingOrder { get; set; }

	public tk2dSpriteDefinition CurrentSprite { get { return current; } }

	public bool SetSprite(string spriteName)
	{
		current = collection?.spriteDefinitions.FirstOrDefault(d => d.name == spriteName) ?? new tk2dSpriteDefinition { name = spriteName };
		return true;
	}

	public void SetSprite(int newSpriteId)
	{
		current = collection != null && newSpriteId >= 0 && newSpriteId < collection.spriteDefinitions.Length
			? collection.spriteDefinitions[newSpriteId] : new tk2dSpriteDefinition { name = newSpriteId.ToString() };
	}

	public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
	{
		collection = newCollection;
		return SetSprite(spriteName);
	}

	public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		collection = newCollection;
		SetSprite(newSpriteId);
	}

	public bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection) { return collection == spriteCollection; }
}

[StandIn]
public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSpriteAnimationClip
{
	public string name;
}

[StandIn]
[RequireComponent(typeof(tk2dSprite))]
public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dBaseSprite Sprite { get { return GetComponent<tk2dBaseSprite>(); } }

	public void Play(string name) { }
}

public class tk2dTileMapData : ScriptableObject { }

[StandIn]
public class tk2dTileMap : MonoBehaviour
{
	public tk2dTileMapData data;
}
