/*
 * Shows the rigidbody's smoothed forward speed on a text mesh with one decimal. That speed is the
 * z component of its velocity in the CurrentPartDescription.forwardDir frame.
 */
using UnityEngine;

public class GUISpeedometer : MonoBehaviour 
{
	[SerializeField]
	private TextMesh txtSpeed;

	private Rigidbody selfRb;

	private float speed;

	// Use this for initialization
	void Start () 
	{
		selfRb = rigidbody;
		speed = 0;
	}
	
	void FixedUpdate () 
	{
		// Each physics step moves 10% of the way toward the new reading.
		speed = Mathf.Lerp(speed, (Quaternion.Inverse(CurrentPartDescription.forwardDir)*selfRb.velocity).z, 0.1f);
		txtSpeed.text = speed.ToString("0.0");
	}
}
