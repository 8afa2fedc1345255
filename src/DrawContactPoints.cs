/*
 * Draws each collision contact normal as a 5-unit line in the Scene view for one frame. Lines are
 * red when contact begins, green while it continues and blue when it ends.
 */
using UnityEngine;

public class DrawContactPoints : MonoBehaviour {
	Collision collisionInfo;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnCollisionEnter (Collision other) {
		
		foreach (ContactPoint contact in other.contacts){
			Debug.DrawLine(contact.point, contact.point + contact.normal * 5, Color.red);
		}
	}
	
	void OnCollisionStay(Collision other){
		foreach (ContactPoint contact in other.contacts){
			Debug.DrawLine(contact.point, contact.point + contact.normal * 5, Color.green);
		}
	}
	
	void OnCollisionExit(Collision other){
		foreach (ContactPoint contact in other.contacts){
			Debug.DrawLine(contact.point, contact.point + contact.normal * 5, Color.blue);
		}
	}
}
