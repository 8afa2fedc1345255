/*
 * Shows the segmentation camera image on this object's renderer, or moves a marker across its
 * bounds to follow the tracked centre of mass. Awake forces the mode to None unless segment
 * control is selected, and hides the marker and the display to match. Start computes the area the
 * marker may occupy, and Update maps the tracker's coordinates into it each frame.
 */
using UnityEngine;

public class SegmentationVisualizer : MonoBehaviour {
	[SerializeField] GameObject SegmentationObj;

	private enum VisualizationType {CoM, Segment, None};
	[SerializeField] VisualizationType vType;

	[SerializeField] private Transform trCom;
	
	private Vector3 minBound, maxBound;
	private Vector3 boundingSize;

	void Awake()
	{
		if (OptionsContainer.control != OptionsContainer.Controls.SegmentControl)
		{
			vType = VisualizationType.None;
		}
		if (vType != VisualizationType.CoM)
		{
			trCom.gameObject.SetActive(false);
		}
		if (vType == VisualizationType.None)
		{
			SegmentationObj.SetActive(false);
		}
	}
	void Start () {
		// The bounds are shrunk by the marker's half-size in X and Y so a marker at either extreme
		// stays inside the display.
		minBound = renderer.bounds.min + new Vector3(trCom.renderer.bounds.extents.x, 
		          									  trCom.renderer.bounds.extents.y, 0f);
		maxBound = renderer.bounds.max - new Vector3(trCom.renderer.bounds.extents.x,
		          									  trCom.renderer.bounds.extents.y, 0f);
		boundingSize = maxBound - minBound;
		SegmentationTracker st = (SegmentationTracker)FindObjectOfType(typeof(SegmentationTracker));
		// Without an analyser, a tracker texture, or Segment mode, the renderer is turned off.
		if (Segmentation.scnAn != null && st.texScreen != null && vType == VisualizationType.Segment) {
		renderer.material.mainTexture = st.texScreen;
		} else {
		renderer.material.mainTexture = null;
		renderer.enabled = false;
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		if (vType == VisualizationType.CoM)
		{
			// Maps cX from 0..Width and cY from 0..Height linearly onto the bounds; cX equal to
			// Width/2 puts the marker at the horizontal middle.
			trCom.position = new Vector3(minBound.x + SegmentationTracker.cX * boundingSize.x / SegmentationTracker.Width,
			                             minBound.y + SegmentationTracker.cY * boundingSize.y / SegmentationTracker.Height, minBound.z);
		}
	}
}
