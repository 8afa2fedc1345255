// Stand-in for the OpenNI depth sensor (device, not rebuilt): no depth stream until the host plugs a sensor in; the host hands it per-pixel user-label frames.
using System;
using UnityEngine;

namespace OpenNI
{
	public class DepthGenerator { }

	// The scene analyser on the sensor: the latest user-label frame (row 0 = top row, user id per pixel, 0 = background).
	public class SceneAnalyzer
	{
		public int XRes { get { return OpenNIContext.width; } }
		public int YRes { get { return OpenNIContext.height; } }
		public ushort[] GetLabelMap() { return OpenNIContext.labels; }
	}
}

public class OpenNIContext
{
	public static readonly OpenNIContext Instance = new OpenNIContext();
	internal static int width, height;
	internal static ushort[] labels = new ushort[0];
	static bool pluggedIn;

	static OpenNIContext() { StandIn.OnReset += () => { Unplug(); width = height = 0; labels = new ushort[0]; }; }

	public OpenNI.DepthGenerator Depth { get; private set; }

	public void InitializeContext() { Depth = pluggedIn ? new OpenNI.DepthGenerator() : null; }
	public void CloseContext() { Depth = null; }

	// Host: a sensor of width x height pixels is plugged in (it sees nobody until SetLabelFrame).
	public static void PlugIn(int width, int height)
	{
		OpenNIContext.width = width;
		OpenNIContext.height = height;
		labels = new ushort[width * height];
		pluggedIn = true;
	}

	// Host: the sensor is pulled out; the stream stops and the frame goes blank.
	public static void Unplug()
	{
		pluggedIn = false;
		Instance.Depth = null;
		labels = new ushort[width * height];
	}

	// Host: the next label frame, width * height values, row 0 = top row, user id per pixel, 0 = background.
	public static void SetLabelFrame(ushort[] frame)
	{
		if (frame.Length != width * height) throw new ArgumentException("label frame must hold " + width + " x " + height + " values");
		labels = (ushort[])frame.Clone();
	}
}
