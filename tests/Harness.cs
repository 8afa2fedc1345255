using System.IO;
using UnityEngine;

// Starts a test from a clean engine with Play's scenes registered, and runs Play's commands.
public static class Harness
{
	public static void Start(string scene)
	{
		StandIn.Reset();
		Program.RegisterScenes();
		StandIn.LoadScene(scene);
	}

	// Runs command lines as Play does; returns what they printed.
	public static string Run(params string[] lines)
	{
		StringWriter w = new StringWriter();
		foreach (string l in lines)
			Program.Execute(l, w);
		return w.ToString();
	}
}
