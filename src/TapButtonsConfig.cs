/*
 * Places the tap buttons at the left and right edges of an orthographic GUI camera's view, 0.75
 * units in from the edge plus each button's half width. It then hides the pause button and
 * deactivates this object unless tap touch control is selected.
 */
using UnityEngine;

public class TapButtonsConfig : MonoBehaviour 
{
    public Camera guiCam;
    public Transform buttonLeft;
    public Transform buttonRight;
    public Transform buttonJump;
    public Transform buttonBoost;
    public Transform buttonPause;

	// Use this for initialization
	void Start () 
    {
        // Aspect × orthographicSize is half the view width in world units, so size 5 at 16:9 gives
        // about 8.89.
        float screenRatio = guiCam.aspect * guiCam.orthographicSize;
        
        // Only x changes. Left, boost and pause line up on the left edge; right and jump line up
        // on the right.
        buttonLeft.position = new Vector3(guiCam.transform.position.x - screenRatio + 0.75f + buttonLeft.renderer.bounds.extents.x, buttonLeft.position.y, buttonLeft.position.z);
        buttonRight.position = new Vector3(guiCam.transform.position.x + screenRatio - 0.75f - buttonRight.renderer.bounds.extents.x, buttonRight.position.y, buttonRight.position.z);
        
		buttonJump.position = new Vector3(guiCam.transform.position.x + screenRatio - 0.75f - buttonJump.renderer.bounds.extents.x, buttonJump.position.y, buttonJump.position.z);
		buttonBoost.position = new Vector3(guiCam.transform.position.x - screenRatio + 0.75f + buttonBoost.renderer.bounds.extents.x, buttonBoost.position.y, buttonBoost.position.z);
		buttonPause.position = new Vector3(guiCam.transform.position.x - screenRatio + 0.75f + buttonPause.renderer.bounds.extents.x, buttonPause.position.y, buttonPause.position.z);

	    buttonPause.gameObject.SetActive(false);

	    // The layout above is done before this check, so the buttons are already placed if tap
	    // control is enabled later.
	    if (OptionsContainer.control != OptionsContainer.Controls.TouchControlTap)
	    {
	        gameObject.SetActive(false);
	    }
	}
}
