/*
 * Animates a button's visual part between a resting and a focused uniform scale, driven each frame
 * by the public hasFocus flag that menu code sets.
 */
using UnityEngine;

public class ButtonScript : MonoBehaviour {
	[SerializeField] private GameObject visualPart;
	[SerializeField] private float nonFocusedSize;
	[SerializeField] private float focusedSize;
	
	[SerializeField] private float switchTime;
	
	
	public bool hasFocus = false;
	private float currentSize;
	private float switchSpeed;
	
	void Start(){
		currentSize = nonFocusedSize;
		// A constant rate makes the full change take switchTime seconds; for example, 1 to 1.2
		// over 0.2 s gives 1 unit per second. focusedSize must be the larger size, because growth
		// is clamped only upward.
		switchSpeed = (focusedSize - nonFocusedSize) / switchTime;
	}
	
	public void SetColor(Color newColor){
		if (visualPart.renderer != null)
			visualPart.renderer.material.color = newColor;
	}
	public Color GetColor(){
		if (visualPart.renderer != null)
			return visualPart.renderer.material.color;
		else{
			return Color.black;
		}
	}
	
	void Update(){
		if (hasFocus){
			if (currentSize != focusedSize){
				currentSize += Time.deltaTime * switchSpeed;
				if (currentSize >= focusedSize) currentSize = focusedSize;
				visualPart.transform.localScale = currentSize * Vector3.one;
			}
		}else{
			if (currentSize != nonFocusedSize){
				currentSize -= Time.deltaTime * switchSpeed;
				if (currentSize <= nonFocusedSize) currentSize = nonFocusedSize;
				visualPart.transform.localScale = currentSize * Vector3.one;
			}
		}
	}
	
}
