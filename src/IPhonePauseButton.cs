/*
 * Makes a rendered object a pause button: its bounds are mapped to a screen rectangle, and a left
 * click inside it pauses via CharacterControl.
 */
using UnityEngine;

public class IPhonePauseButton : MonoBehaviour {
	
	[SerializeField]
	private Camera guiCam;
	
	private Rect buttonRect;

	void Start() {
		// The rectangle is computed once; call SetRect again if the button, camera or screen size
		// changes.
		SetRect();
	}

	public void SetRect() {
		// Each edge is offset from the view's left or bottom edge and scaled by view size: camera
		// x 0, size 5, aspect 2, object x 5, extents 1 gives (4+10)/20 = 0.7 of Screen.width.
		buttonRect = Rect.MinMaxRect(	
			(transform.position.x - gameObject.renderer.bounds.extents.x - (guiCam.transform.position.x - guiCam.orthographicSize*guiCam.aspect)) / (2 * guiCam.orthographicSize*guiCam.aspect) * Screen.width,
			(transform.position.y - gameObject.renderer.bounds.extents.y - (guiCam.transform.position.y - guiCam.orthographicSize             )) / (2 * guiCam.orthographicSize       ) * Screen.height,
			(transform.position.x + gameObject.renderer.bounds.extents.x - (guiCam.transform.position.x - guiCam.orthographicSize*guiCam.aspect)) / (2 * guiCam.orthographicSize*guiCam.aspect) * Screen.width,
			(transform.position.y + gameObject.renderer.bounds.extents.y - (guiCam.transform.position.y - guiCam.orthographicSize             )) / (2 * guiCam.orthographicSize       ) * Screen.height);
	}
	
	public void Disable() {
		gameObject.SetActive(false);
	}
	
	public void Enable() {
		gameObject.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {		
		if(Input.GetMouseButtonDown(0)) {
			if(buttonRect.Contains(Input.mousePosition)) {
				GameObject.FindObjectOfType<CharacterControl>().PauseGame();
			}
		}
	}
}
