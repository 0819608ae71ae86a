// Stand-in for 2D Toolkit (tk2d): the per-tile data of a tile map, as plain serializable data.
namespace tk2dRuntime.TileMap
{
	[System.Serializable]
	public class TileInfo
	{
		public int intVal;
		public float floatVal;
		public string stringVal;
	}
}
