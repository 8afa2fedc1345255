using UnityEngine;

// Starts a test from a clean engine with Play's scenes registered.
public static class Harness
{
	public static void Start(string scene)
	{
		StandIn.Reset();
		Program.RegisterScenes();
		StandIn.LoadScene(scene);
	}
}
