using UnityEngine;

public class TouchManager : MonoBehaviour {
	
	//Different gestures
	public enum Gestures{None, Left, Right, Up, Down};
	public static Gestures lastGesture;
	
	
	Vector2 startPos;		//Start position for gesture
	Vector2 endPos;			//End position for gesture

	bool swGestureCaptured;	//If gesture is captured, no need to go through rest

	// Use this for initialization
	void Start () {

	}
	// Update is called once per frame
	void FixedUpdate () {
		if (Input.touchCount == 0) return;
		
		//If we reach start phase or stationary phase (not yet moving or moved, but just stopped)
		if(Input.touches[0].phase == TouchPhase.Began ||
		   Input.touches[0].phase == TouchPhase.Stationary)
		{
			startPos = Input.touches[0].position;
			// A pause in the middle of a swipe resets the start point and allows a new gesture.
			swGestureCaptured = false;
		}
		else if(Input.touches[0].phase == TouchPhase.Moved && swGestureCaptured == false)
		{
			// Squared distance, so the swipe must move more than 10 pixels.
			if((Input.touches[0].position - startPos).sqrMagnitude > 100)
			{
				Vector2 positionDirection = Input.touches[0].position - startPos;

				// The larger axis decides; a tie counts as vertical.
				if(Mathf.Abs (positionDirection.x) > Mathf.Abs (positionDirection.y))
				{
					lastGesture = positionDirection.x > 0 ? Gestures.Right : Gestures.Left;
				}
				else
				{
					lastGesture = positionDirection.y > 0 ? Gestures.Up : Gestures.Down;
				}

				// Only one gesture is recorded per swipe until the next start.
				swGestureCaptured = true;
			}
		}
	}
}
