/*
 * Each physics step, moves the rigidbody forward along world Z at speed units per second.
 */
using UnityEngine;

public class PushPlayerTest : MonoBehaviour {
	
	public float speed;
	
	// Use this for initialization
	void Start () {
	}
	
	void FixedUpdate()
	{
		rigidbody.MovePosition(rigidbody.position + Vector3.forward*Time.deltaTime*speed);
	}
}
