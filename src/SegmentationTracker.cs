using UnityEngine;

/// <summary>
/// Follows one user in the sensor's label frames. The static centre and frame size are read by
/// SegmentationInput and SegmentationVisualizer; cY is counted from the bottom row up.
/// </summary>
public class SegmentationTracker : MonoBehaviour {
	public static int currentUser;
	public static float cX, cY, Width, Height;
	public Texture2D texScreen;
	bool tracking;
	Color[] pixels;
	Color userColor = new Color(0.8f, 0f, 0f, 0.8f);
	Color otherColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);

	void Awake(){
		// Kept with the init scene's objects, as OptionsContainer looks it up from every scene.
		DontDestroyOnLoad(gameObject);
	}

	public void InitializeSegmentTracker(){
		currentUser = 0;
		tracking = true;
		Update();
	}

	public void CloseSegmentTracker(){
		tracking = false;
		currentUser = 0;
	}

	void Update(){
		if (!tracking)
			return;
		int w = Segmentation.scnAn.XRes, h = Segmentation.scnAn.YRes, first;
		ushort[] labels = Segmentation.scnAn.GetLabelMap();
		if (pixels == null || pixels.Length != w * h){
			texScreen = new Texture2D(w, h);
			pixels = new Color[w * h];
		}
		Width = w;
		Height = h;
		// The user is kept while any pixel of theirs is seen; otherwise the first user found, from
		// the top row down, is picked. With nobody in sight cX and cY keep their last values.
		if (Scan(labels, w, h, currentUser, out first) == 0){
			currentUser = first;
			if (first != 0)
				Scan(labels, w, h, currentUser, out first);
		}
		texScreen.SetPixels(pixels);
		texScreen.Apply();
	}

	// Paints the frame into pixels (texture rows run bottom up), centres cX, cY on the user's pixels
	// and returns how many there are; first gets the first user seen.
	int Scan(ushort[] labels, int w, int h, int user, out int first){
		long sumX = 0, sumY = 0;
		int n = 0;
		first = 0;
		for (int row = 0; row < h; row++){
			int y = h - 1 - row;
			for (int x = 0; x < w; x++){
				int label = labels[row * w + x];
				if (label == 0){
					pixels[y * w + x] = Color.clear;
					continue;
				}
				if (first == 0)
					first = label;
				if (label == user){
					pixels[y * w + x] = userColor;
					sumX += x;
					sumY += y;
					n++;
				} else {
					pixels[y * w + x] = otherColor;
				}
			}
		}
		if (n > 0){
			cX = (float)sumX / n;
			cY = (float)sumY / n;
		}
		return n;
	}
}
