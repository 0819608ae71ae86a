using UnityEngine;

public static class OpeningScene
{
	public static void Build()
	{
	}
}
