using UnityEngine;

public static class StartLevelScene
{
	public static void Build()
	{
	}
}
