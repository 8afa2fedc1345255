/*
 * Busy indicator, shown and hidden through ProcessingOn and ProcessingOff, that spins its part
 * about local Z at rotationSpeed degrees per second while active.
 */
using UnityEngine;

public class ConsumptionWarning : MonoBehaviour {
	[SerializeField] private Transform rotatingPart;
	[SerializeField] private float rotationSpeed;
	
	public void ProcessingOn(){
		gameObject.SetActive(true);
	}
	public void ProcessingOff(){
		gameObject.SetActive(false);
	}
	
	void Update(){
		rotatingPart.localRotation = Quaternion.Euler(0,0,rotationSpeed * Time.deltaTime) * rotatingPart.localRotation;
	}
}
