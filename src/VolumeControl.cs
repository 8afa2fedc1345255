/*
 * Turns a click or drag on this object's bounds into a sound or music volume, chosen by opt. The
 * height of the click within the bounds becomes a 0–1 fraction. The bar is scaled vertically to
 * that fraction, and the value is stored in OptionsContainer, applied to the scene and saved.
 */
using UnityEngine;

public class VolumeControl : MonoBehaviour {

	[SerializeField] Transform bar;
	[SerializeField] VolumeOption opt;
	[SerializeField] Camera guiCam;

	enum VolumeOption {
		Sound,
		Music,
	}

	void Start() {
		bar.localScale = new Vector3(1f, opt==VolumeOption.Music?OptionsContainer.volMusic:OptionsContainer.volSound, 1f);
	}

	void OnGUI() {
		Event e = Event.current;
		if (e.type == EventType.mouseDown && e.button == 0) {
			Bounds bounds = renderer.bounds;
			
			// GUI events measure y from the top, so y is flipped to the screen coordinates that
			// ScreenPointToRay expects.
			Ray ray = guiCam.ScreenPointToRay(new Vector3(e.mousePosition.x, Screen.height - e.mousePosition.y, 0f));
			if (bounds.IntersectRay(ray)) {
				// The bottom tenth snaps to zero: a fraction of 0.08 mutes, while 0.3 stays 0.3.
				if ((ray.origin.y - bounds.min.y) / (bounds.max.y - bounds.min.y) < 0.1f)
					SetVolume(0f);
				else
					SetVolume((ray.origin.y - bounds.min.y) / (bounds.max.y - bounds.min.y));
			}
		}
		if (Event.current.type == EventType.mouseDrag && e.button == 0) {
			Bounds bounds = renderer.bounds;
			
			Ray ray = guiCam.ScreenPointToRay(new Vector3(e.mousePosition.x, Screen.height - e.mousePosition.y, 0f));
			if (bounds.IntersectRay(ray)) {
				if ((ray.origin.y - bounds.min.y) / (bounds.max.y - bounds.min.y) < 0.1f)
					SetVolume(0f);
				else
					SetVolume((ray.origin.y - bounds.min.y) / (bounds.max.y - bounds.min.y));
			}
		}
	}
	
	
	void SetVolume(float newVol) {
		bar.localScale = new Vector3(1f, newVol, 1f);
		
		switch (opt) {
		case VolumeOption.Sound:
			OptionsContainer.volSound = newVol;
			break;
		case VolumeOption.Music:
			OptionsContainer.volMusic = newVol;
			break;
		}
		
		OptionsContainer.ApplyVolumeSettingsInScene();
		OptionsContainer.SaveVolumeOptions();
	}
}
