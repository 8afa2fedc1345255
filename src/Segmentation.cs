using UnityEngine;
using OpenNI;

/// <summary>
/// Holds the scene analyser on the OpenNI sensor; it is created once the depth stream is up and
/// SegmentationTracker reads its label frames.
/// </summary>
public static class Segmentation {
	public static SceneAnalyzer scnAn;

	public static void InitializeSceneAnalyzer(){
		scnAn = new SceneAnalyzer();
	}
}
