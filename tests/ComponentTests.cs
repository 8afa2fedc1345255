using System;
using System.IO;
using System.Linq;
using System.Threading;
using com.RaldaVan.statistics;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The components with no scene of their own, attached to objects built here and run on the stand-in.
public class ComponentTests : IDisposable
{
	readonly TextWriter err = Console.Error;
	readonly StringWriter log = new StringWriter();

	public ComponentTests() { Console.SetError(log); }
	public void Dispose() { Console.SetError(err); }

	// A message that threw is logged as an exception by the stand-in.
	void NoErrors() { Assert.DoesNotContain("Exception", log.ToString()); }

	// Adds T to go with its inspector fields set before it wakes, as a loaded scene would.
	static T Add<T>(GameObject go, params object[] fields) where T : Component
	{
		go.SetActive(false);
		T c = go.AddComponent<T>();
		for (int i = 0; i < fields.Length; i += 2) Build.Set(c, (string)fields[i], fields[i + 1]);
		go.SetActive(true);
		return c;
	}

	static void Near(Vector3 e, Vector3 a) { Assert.True((e - a).magnitude < 1e-3f, e.ToString("F4") + " vs " + a.ToString("F4")); }
	static void Near(Color e, Color a) { Near(new Vector3(e.r, e.g, e.b), new Vector3(a.r, a.g, a.b)); Assert.Equal(e.a, a.a, 3); }

	static void Press(string key)
	{
		StandIn.SetKey(key, true);
		StandIn.Step();
		StandIn.SetKey(key, false);
		StandIn.Step();
	}

	[Fact]
	public void ScreenshotsAreWrittenNumbered()
	{
		StandIn.Reset();
		string dir = Path.Combine(Path.GetTempPath(), "comps-shots-" + Guid.NewGuid().ToString("N")), oldDataPath = StandIn.DataPath;
		try
		{
			Directory.CreateDirectory(dir);
			StandIn.DataPath = Path.Combine(dir, "Data");
			Add<ScreenShot>(new GameObject("Shooter"));
			Add<TakeScreenshot>(new GameObject("Taker"), "path", dir + "/", "deltaTime", 0.11f);
			File.WriteAllText(Path.Combine(dir, "screenshot1.png"), "");   // left by an earlier run
			StandIn.Step(10);
			Press("K");                 // frames 11-12: testscreen-0 beside the data folder
			Press("Q");                 // frame 13: one shot, numbered past the file on disk
			Press("K");
			Press("F9");                // frame 17: shots on, each more than 0.11 s after the last
			StandIn.Step(28);           // frames 20, 27, 34, 41
			Press("F9");                // frame 47: off
			StandIn.Step(20);
			foreach (string f in new[] { "testscreen-0", "testscreen-1" })
			{
				byte[] png = File.ReadAllBytes(Path.Combine(dir, f + ".png"));
				Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
				Assert.Equal(800, png[18] * 256 + png[19]);
				Assert.Equal(480, png[22] * 256 + png[23]);
			}
			Assert.Equal(0, new FileInfo(Path.Combine(dir, "screenshot1.png")).Length);
			for (int i = 2; i <= 6; i++) Assert.True(File.Exists(Path.Combine(dir, "screenshot" + i + ".png")), "screenshot" + i);
			Assert.False(File.Exists(Path.Combine(dir, "screenshot7.png")));
			NoErrors();
		}
		finally
		{
			StandIn.DataPath = oldDataPath;
			Directory.Delete(dir, true);
		}
	}

	[Fact]
	public void FpsCounterShowsSmoothedWallClockRate()
	{
		StandIn.Reset();
		FPScounter f = Add<FPScounter>(new GameObject("Fps", typeof(TextMesh)));
		StandIn.Step();
		f.fps = 0;
		for (int i = 0; i < 10; i++) { Thread.Sleep(10); StandIn.Step(); }
		// Frames of 10 ms or more: at most 100 fps, 10% of the way a frame, so at most 100 * (1 - 0.9^10).
		float shown = float.Parse(StandIn.ScreenTexts().Single());
		Assert.InRange(shown, 1f, 66f);
		Assert.Equal(f.fps.ToString("0"), StandIn.ScreenTexts().Single());
		NoErrors();
	}

	[Fact]
	public void GuiFpsSendsFrameTimingsOnDestroy()
	{
		StandIn.Reset();
		guiFPS g = Add<guiFPS>(new GameObject("GuiFps"));
		StandIn.FrameTime = 1f / 64;
		StandIn.Step(66);           // two samples of 64 fps (33 frames pass 0.5 s)
		StandIn.FrameTime = 1f / 16;
		StandIn.Step(9);            // one of 16 fps
		Object.Destroy(g.gameObject);
		StandIn.Step();
		Assert.Equal(new[] {
			"timing Frame timings | 62 | Max frame time | 15 - 30 fps",
			"timing Frame timings | 15 | Min frame time | 55 or more fps",
			"timing Frame timings | 20 | Avg frame time | 30 - 55 fps" }, GoogleStatistics.Sent);
		NoErrors();
	}

	[Fact]
	public void GuiComponentsShowRotationAndFlipObjects()
	{
		StandIn.Reset();
		GameObject shown = new GameObject("Shown"), hidden = new GameObject("Hidden");
		hidden.SetActive(false);
		Add<TestSetActive>(new GameObject("Switch"), "objects", new[] { shown, hidden });
		Add<PrintRotationQuaternion>(new GameObject("Printer")).transform.rotation = Quaternion.Euler(0, 90, 0);
		StandIn.Step();
		Assert.Contains("(0.0000, 0.7071, 0.0000, 0.7071)", StandIn.ScreenTexts());
		StandIn.SetMousePosition(new Vector2(100, 380));   // GUI (100, 100): on the button
		StandIn.SetMouseButton(0, true);
		StandIn.Step();
		StandIn.SetMouseButton(0, false);
		StandIn.Step();
		Assert.False(shown.activeSelf);
		Assert.True(hidden.activeSelf);
		NoErrors();
	}

	[Fact]
	public void PushedBodyMovesForwardUntilAWallStopsIt()
	{
		StandIn.Reset();
		GameObject body = new GameObject("Body", typeof(BoxCollider), typeof(Rigidbody));
		body.rigidbody.useGravity = false;
		Add<DrawContactPoints>(body);
		Add<PushPlayerTest>(body, "speed", 5f);
		GameObject wall = new GameObject("Wall", typeof(BoxCollider));
		wall.transform.position = new Vector3(0, 0, 3);
		StandIn.RunSeconds(0.2f);
		Near(new Vector3(0, 0, 1), body.transform.position);
		StandIn.RunSeconds(1f);     // held against the wall's face at z 2.5, contacts drawn on enter and stay
		Near(new Vector3(0, 0, 2), body.transform.position);
		wall.transform.position = new Vector3(0, 0, 100);
		StandIn.RunSeconds(0.1f);   // and on exit
		Assert.True(body.transform.position.z > 2.2f);
		NoErrors();
	}

	[Fact]
	public void SpeedNeedleTiltsWithInputAndPitchFollowsRightInput()
	{
		StandIn.Reset();
		GameObject needle = new GameObject("Strelka");
		Speed s = Add<Speed>(new GameObject("Speedometer", typeof(AudioSource)), "objStrelka", needle);
		StandIn.SetAxis("Horizontal", 0.5f);
		StandIn.Step();             // damped: 1/30 of the way to -15 degrees about z
		Assert.InRange(Quaternion.Angle(Quaternion.identity, needle.transform.rotation), 0.45f, 0.55f);
		StandIn.RunSeconds(5);
		Assert.True(Quaternion.Angle(Quaternion.Euler(0, 0, -15), needle.transform.rotation) < 0.1f);
		Assert.Equal(0.8f, s.audio.pitch, 4);
		StandIn.SetAxis("Horizontal", -0.5f);
		StandIn.SetAxis("Vertical", 1f);
		StandIn.RunSeconds(5);
		Assert.True(Quaternion.Angle(Quaternion.Euler(30, 0, 15), needle.transform.rotation) < 0.1f);
		Assert.Equal(0.8f, s.audio.pitch, 4);
		NoErrors();
	}

	// A touch held for 3 frames, so that at least one physics step sees it.
	static void Finger(TouchPhase phase, float x, float y)
	{
		StandIn.SetTouches(new Touch { phase = phase, position = new Vector2(x, y) });
		StandIn.Step(3);
	}

	[Fact]
	public void TouchManagerTakesOneGesturePerSwipe()
	{
		StandIn.Reset();
		TouchManager.lastGesture = TouchManager.Gestures.None;
		Add<TouchManager>(new GameObject("Touch"));
		StandIn.Step(3);            // no finger yet
		Finger(TouchPhase.Began, 100, 100);
		Finger(TouchPhase.Moved, 108, 104);
		Assert.Equal(TouchManager.Gestures.None, TouchManager.lastGesture);
		Finger(TouchPhase.Moved, 130, 110);
		Assert.Equal(TouchManager.Gestures.Right, TouchManager.lastGesture);
		Finger(TouchPhase.Moved, 130, 300);
		Assert.Equal(TouchManager.Gestures.Right, TouchManager.lastGesture);
		Finger(TouchPhase.Stationary, 130, 300);
		Finger(TouchPhase.Moved, 130, 250);
		Assert.Equal(TouchManager.Gestures.Down, TouchManager.lastGesture);
		Finger(TouchPhase.Began, 200, 200);
		Finger(TouchPhase.Moved, 180, 220);
		Assert.Equal(TouchManager.Gestures.Up, TouchManager.lastGesture);
		NoErrors();
	}

	[Fact]
	public void BezierRoadBuildsTopWallsBottomAndCaps()
	{
		StandIn.Reset();
		BezierRoad road = Add<BezierRoad>(new GameObject("Road"), "keyPoints", new[] { Vector3.zero, new Vector3(0, 0, 2), new Vector3(0, 0, 5) }, "zeroHeight", -1f);
		Mesh m = road.GetComponent<MeshFilter>().sharedMesh;
		Vector3[] v = m.vertices;
		// 302 samples resampled every 4 units plus the end: 3 points, 4 strips of pairs, 8 cap vertices.
		Assert.Equal(3 * 8 + 8, v.Length);
		Assert.Equal(2 * 24 + 12, m.triangles.Length);
		Near(new Vector3(-1.5f, 0, 0), v[0]);
		Near(new Vector3(1.5f, 0, 0), v[1]);
		Assert.InRange(v[2].z, 3.95f, 4f);
		Near(new Vector3(1.5f, 0, 5), v[5]);
		Near(new Vector3(-1.5f, -1, 0), v[6]);      // left wall foot at zeroHeight
		Near(new Vector3(1.5f, -1, 5), v[17]);      // right wall foot at the end
		Near(new Vector3(1.5f, -1, 5), v[31]);      // end cap
		Near(Vector3.up, m.normals[0]);
		Assert.Same(m, road.GetComponent<MeshCollider>().sharedMesh);
		// A freshly added road has an empty key point array: like a null one, a degenerate two-point road.
		BezierRoad fresh = Add<BezierRoad>(new GameObject("Fresh"), "keyPoints", new Vector3[0]);
		Assert.Equal(2 * 8 + 8, fresh.GetComponent<MeshFilter>().sharedMesh.vertexCount);
		NoErrors();
	}

	[Fact]
	public void CircularArcSweepsAQuarterTurn()
	{
		StandIn.Reset();
		GameObject go = new GameObject("Arc", typeof(MeshCollider));
		Add<CircularArc>(go, "startPoint", new Vector3(10, 0, 0), "angle", 90f, "arcWidth", 2f, "zeroHeight", -1f);
		Mesh m = go.GetComponent<MeshFilter>().sharedMesh;
		Vector3[] v = m.vertices, n = m.normals;
		// Radius 10, 90 degrees, dS 4: 4 segments, 5 points.
		Assert.Equal(5 * 8 + 8, v.Length);
		Assert.Equal(4 * 24 + 12, m.triangles.Length);
		Near(new Vector3(11, 0, 0), v[0]);
		Near(new Vector3(9, 0, 0), v[1]);
		Near(new Vector3(0, 0, -11), v[8]);         // +90 degrees about up turns +x to -z
		Near(new Vector3(0, 0, -9), v[9]);
		Near(Vector3.up, n[0]);
		Near(new Vector3(11, -1, 0), v[10]);        // outer wall foot, facing out
		Near(Vector3.right, n[10]);
		Near(Vector3.left, n[20]);                  // inner wall faces the centre
		Assert.Same(m, go.GetComponent<MeshCollider>().sharedMesh);
		NoErrors();
	}

	[Fact]
	public void ConeBuildsASideAndABaseTrianglePerStep()
	{
		StandIn.Reset();
		Cone cone = Add<Cone>(new GameObject("Cone"), "coneRadius", 1f, "coneHeight", 2f, "circlePoints", 4);
		Mesh m = cone.GetComponent<MeshFilter>().sharedMesh;
		Vector3[] v = m.vertices, n = m.normals;
		int[] t = m.triangles;
		Assert.Equal(24, v.Length);
		Assert.Equal(24, t.Length);
		Near(new Vector3(0, 2, 0), v[0]);
		Near(new Vector3(0, 0, 1), v[1]);
		Near(new Vector3(1, 0, 0), v[2]);
		Near(Vector3.zero, v[3]);
		Near(new Vector3(1.4142f, 1, -1.4142f), n[6]);   // side 1 (+x to -z) faces out along its mid-angle
		Near(Vector3.down, n[9]);
		Assert.True(Vector3.Dot(Vector3.Cross(v[t[1]] - v[t[0]], v[t[2]] - v[t[0]]), new Vector3(1, 1, 1)) > 0);
		Assert.True(Vector3.Cross(v[t[4]] - v[t[3]], v[t[5]] - v[t[3]]).y < 0);
		// Rebuild refills the shared mesh, so a cone sharing it changes; RebuidWithNewMesh leaves it.
		Cone other = Add<Cone>(new GameObject("Other"));
		other.SetSharedMesh(m);
		cone.circlePoints = 3;
		cone.Rebuild();
		Assert.Equal(18, other.GetComponent<MeshFilter>().sharedMesh.vertexCount);
		cone.circlePoints = 5;
		cone.RebuidWithNewMesh();
		Assert.Equal(18, other.GetComponent<MeshFilter>().sharedMesh.vertexCount);
		Assert.Equal(30, cone.GetComponent<MeshFilter>().sharedMesh.vertexCount);
		NoErrors();
	}

	[Fact]
	public void SimplePlaneIsAUnitQuadFacingMinusZ()
	{
		StandIn.Reset();
		SimplePlane p = Add<SimplePlane>(new GameObject("Plane"));
		p.Rebuild();
		Mesh m = p.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(4, m.vertexCount);
		Assert.Equal(new[] { 0, 2, 1, 0, 3, 2 }, m.triangles);
		Near(new Vector3(-0.5f, -0.5f, 0), m.vertices[0]);
		Near(new Vector3(0.5f, 0.5f, 0), m.vertices[2]);
		Assert.All(m.normals, x => Near(Vector3.back, x));
		Near(new Vector3(1, 1, 0), m.bounds.size);
		NoErrors();
	}

	[Fact]
	public void ExplosionEmitsThreeRingsAndParticlesControlHidesEmittersOffLevel()
	{
		StandIn.Reset();
		ExplosionParticles e = Add<ExplosionParticles>(new GameObject("Explosion", typeof(ParticleEmitter)), "numParticles", 4);
		e.transform.position = new Vector3(1, 2, 3);
		e.CreateExplosion(new Vector3(0, 0, 10));
		e.CreateExplosion(new Vector3(0, 0, 10));   // the last one is cleared first
		Particle[] p = e.particleEmitter.particles;
		Assert.Equal(12, p.Length);
		Assert.All(p, x => Near(new Vector3(1, 2, 3), x.position));
		Near(new Vector3(0, 0, 23), p[0].velocity);     // ring 1: 13 around the inertial velocity
		Near(new Vector3(13, 0, 10), p[1].velocity);
		Assert.InRange((p[6].velocity - new Vector3(0, 0, 10)).magnitude, 5.1f, 12.9f);   // ring 2: random
		Near(Vector3.back, (p[6].velocity - new Vector3(0, 0, 10)).normalized);
		Near(new Vector3(-5, 0, 10), p[11].velocity);   // ring 3: 5

		int level = OptionsContainer.raceBuilderNum;
		OptionsContainer.raceBuilderNum = 1;
		GameObject snow = new GameObject("Snow"), rain = new GameObject("Rain");
		Add<ParticlesControl>(new GameObject("Off"), "particleEmitters", new[] { snow }, "showParticlesOnLevel", new[] { true, false });
		Add<ParticlesControl>(new GameObject("On"), "particleEmitters", new[] { rain }, "showParticlesOnLevel", new[] { false, true });
		StandIn.Step();
		OptionsContainer.raceBuilderNum = level;
		Assert.False(snow.activeSelf);
		Assert.True(rain.activeSelf);
		NoErrors();
	}

	[Fact]
	public void BonusTrailSpawnsABonusEveryDtOfPhysicsTime()
	{
		StandIn.Reset();
		GameObject bonus = StandIn.MakePrefab("Bonus");
		Add<BonusTrailGenerator>(new GameObject("Trail"), "dt", 0.09f, "bonus", bonus).transform.position = new Vector3(3, 0, 7);
		StandIn.RunSeconds(1f);     // 50 steps of 0.02 s: 11 periods of 0.09 s
		GameObject[] spawned = Object.FindObjectsOfType<GameObject>().Where(g => g.name == "Bonus(Clone)").ToArray();
		Assert.Equal(11, spawned.Length);
		Assert.All(spawned, g => Near(new Vector3(3, 0, 7), g.transform.position));
		NoErrors();
	}

	[Fact]
	public void BlinkTextRunsItsGradientInRealTimeThenRestores()
	{
		StandIn.Reset();
		Gradient grad = new Gradient();
		grad.SetKeys(new[] { new GradientColorKey(Color.red, 0), new GradientColorKey(Color.blue, 1) }, new[] { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) });
		BlinkText b = Add<BlinkText>(new GameObject("Blink", typeof(TextMesh)), "baseCol", Color.green, "grad", grad, "blinkTime", 2f);
		TextMesh t = b.GetComponent<TextMesh>();
		Time.timeScale = 0;         // a paused game: the blink still runs
		StandIn.Step();
		b.Blink();
		StandIn.RunSeconds(0.5f);
		Near(new Color(0.5f, 0, 0.5f), t.color);
		StandIn.RunSeconds(1f);     // held at the gradient's end
		Near(Color.blue, t.color);
		StandIn.RunSeconds(0.6f);   // past blinkTime
		Near(Color.green, t.color);
		NoErrors();
	}

	[Fact]
	public void FlyingTextGrowsFadesAndFliesThenRestartsOnEnable()
	{
		StandIn.Reset();
		FlyingText f = Add<FlyingText>(new GameObject("Fly", typeof(TextMesh)), "animTime", 1f, "startSize", 1f, "endSize", 3f,
			"startColor", Color.white, "endColor", Color.red, "speed", new Vector3(0, 2, 0), "startPos", new Vector3(1, 0, 0));
		TextMesh t = f.GetComponent<TextMesh>();
		StandIn.Step(31);           // the last frame drew time 0.5
		Assert.Equal(2f, t.characterSize, 3);
		Near(new Vector3(1, 1, 0), f.transform.position);
		Near(new Color(1, 0.5f, 0.5f), f.renderer.material.color);
		Assert.False(f.swAnimEnd);
		StandIn.Step(60);           // time 1.5: size and colour held, still flying
		Assert.True(f.swAnimEnd);
		Assert.Equal(3f, t.characterSize, 3);
		Near(new Vector3(1, 3, 0), f.transform.position);
		Near(Color.red, f.renderer.material.color);
		f.gameObject.SetActive(false);
		f.gameObject.SetActive(true);
		Assert.Equal(0f, f.time);
		Assert.False(f.swAnimEnd);
		Near(new Vector3(1, 0, 0), f.transform.position);
		NoErrors();
	}

	[Fact]
	public void ColorChangerEasesThroughColoursByDistanceAndBlinks()
	{
		StandIn.Reset();
		CharacterControl car = new GameObject("Player").AddComponent<CharacterControl>();
		car.enabled = false;        // only its distance is read
		Material mat = new Material((Shader)null), blink = new Material((Shader)null);
		Add<ColorChanger>(new GameObject("Colours"), "colors", new[] { Color.red, Color.green, Color.blue }, "distances", new[] { 10f, 10f, 10f },
			"mat", mat, "blinkingMat", blink, "blinkMin", 0.5f, "blinkMax", 1f);
		StandIn.FrameTime = 0.25f;
		StandIn.Step();             // timer 0.25: brightest
		Near(Color.red, mat.color);
		Near(Color.red, blink.color);
		car.distanceTraveled = 5;
		StandIn.Step();             // halfway to green; timer 0.5: middle level 0.75
		Near(new Color(0.5f, 0.5f, 0), mat.color);
		Near(new Color(0.75f, 0.75f, 0), blink.color);
		car.distanceTraveled = 9995;
		StandIn.Step();             // 333 rounds of 30 and 5; timer 0.75: dimmest
		Near(new Color(0.5f, 0.5f, 0), blink.color);
		car.distance10km = 1;
		car.distanceTraveled = 5;
		StandIn.Step();             // the 10 km counter rolled over: 10 on, halfway green to blue
		Near(new Color(0, 0.5f, 0.5f), mat.color);
		NoErrors();
	}
}
