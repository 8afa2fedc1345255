/*
 * While the object named Player stays in this trigger, its velocity moves toward the zone's
 * forward direction times boost.
 */
using UnityEngine;
public class BoostZone : MonoBehaviour {

	public float boost = 0;

	Transform self;

	void Start()
	{
		self = transform;
	}

	void OnTriggerStay(Collider other)
	{		
		if(other.name == "Player") {
			// Each step closes a deltaTime share of the gap, so the velocity eases in rather than
			// jumping.
			other.gameObject.rigidbody.velocity += (self.forward * boost - other.gameObject.rigidbody.velocity) * Time.deltaTime;
		}
	}	
}
