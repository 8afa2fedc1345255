using System;
using System.IO;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class RaceProbe
{
	ITestOutputHelper o;
	public RaceProbe(ITestOutputHelper o) { this.o = o; }
	static string Run(params string[] lines) { StringWriter w = new StringWriter(); foreach (string l in lines) Program.Execute(l, w); return w.ToString(); }

	[Fact]
	public void Probe()
	{
		Harness.Start("Init");
		PlayerPrefs.SetInt("Tutorial", 0); PlayerPrefs.SetInt("ControlOption", 1);
		Run("wait 3.1", "click Start", "wait 0.5", "click levelPreview0", "wait 3.1");
		CharacterControl cc = UnityEngine.Object.FindObjectOfType<CharacterControl>();
		Run("swipe left", "wait 1");
		o.WriteLine("x " + cc.transform.position);
		Vector2 p = new Vector2(400, 240);
		for (int i = 0; i < 12; i++)
		{
			Touch t = new Touch(); t.position = p; t.phase = i == 0 ? TouchPhase.Began : i < 5 ? TouchPhase.Moved : TouchPhase.Ended; if (i > 5) { StandIn.SetTouches(); } else StandIn.SetTouches(t);
			p += new Vector2(0, 40);
			StandIn.Step();
			o.WriteLine(i + " y " + cc.transform.position.y + " tc " + Input.touchCount + " jv " + Build.Get(cc, "jumpVector") + " inputjump " + Build.Get(Build.Get(cc, "input"), "jump"));
		}
	}
}
