/*
 * Spins the object around its own Y axis at 90 degrees per second in a randomly chosen direction.
 * On disable it stops the Rigidbody, returns to its starting local position and picks a new
 * direction.
 */
using UnityEngine;

public class CoinsForce : MonoBehaviour {
	Vector3 startPos;
	Rigidbody selfRb;
	Transform self;
	float rotatePerSecond;
		// Use this for initialization
	void Awake () {
		startPos = transform.localPosition;
		selfRb = rigidbody;
		self = transform;
		rotatePerSecond = Random.value > 0.5f ? -90 : 90;
	}
	
	void OnDisable() {
		selfRb.velocity = Vector3.zero;
		self.localPosition = startPos;
		rotatePerSecond = Random.value > 0.5f ? -90 : 90;
	}
	// Update is called once per frame
	void Update () {
		self.Rotate(0, rotatePerSecond*Time.deltaTime, 0);
	}
}
