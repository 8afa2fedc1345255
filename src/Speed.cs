using UnityEngine;

public class Speed : MonoBehaviour {
	
	public GameObject objStrelka;

	public float smooth = 2.0F;
	public float tiltAngle = 30.0F;
	
	Quaternion startRotation;
	
	// Use this for initialization
	void Start () {
		startRotation = objStrelka.transform.rotation;
	}
	
	// Update is called once per frame
	void Update () {
		// Horizontal input tilts the needle the opposite way around Z.
		float tiltAroundZ = Input.GetAxis("Horizontal") * -tiltAngle;
		float tiltAroundX = Input.GetAxis("Vertical") * tiltAngle;
		
		// Rotate the arrow by converting the angles into a quaternion.
		Quaternion target = Quaternion.Euler(tiltAroundX, 0, tiltAroundZ);
		
		
		// Dampen towards the target rotation
		objStrelka.transform.rotation = Quaternion.Slerp(objStrelka.transform.rotation, target,
		                                                        Time.deltaTime * smooth);
		// Pitch changes only for positive input, e.g. 0.5 gives 0.8; otherwise it stays as last
		// set.
		if(Input.GetAxis("Horizontal") > 0)
	    	audio.pitch = 0.3F + Input.GetAxis("Horizontal");
	}
}
