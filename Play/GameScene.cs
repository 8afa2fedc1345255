using UnityEngine;

// The Game scene (the race), built in code.
public static class GameScene
{
	public static void Build()
	{
	}
}
