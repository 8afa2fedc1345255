/*
 * Flashes a TextMesh through a gradient for blinkTime seconds after Blink is called, then restores
 * baseCol. Real time since startup is used, so time scale changes do not stretch the blink, and
 * calling Blink again restarts it.
 */
using UnityEngine;

public class BlinkText : MonoBehaviour {
    [SerializeField] private Color baseCol;
	[SerializeField] private Gradient grad;
	[SerializeField] private float blinkTime;
	private float blinkStartTime;
	private float blinkEndTime;
	private bool isBlinking;
	TextMesh txtMesh;

	void Start () {
		txtMesh = gameObject.GetComponent<TextMesh>();
	}

	public void Blink () {
		isBlinking = true;
		blinkStartTime = Time.realtimeSinceStartup;
		blinkEndTime = Time.realtimeSinceStartup + blinkTime;
	}

	void Update () {
		if (isBlinking) {
			var t = Time.realtimeSinceStartup;
			if (t > blinkEndTime) {
				txtMesh.color = baseCol;
				isBlinking = false;
			} else {
				txtMesh.color = grad.Evaluate(t - blinkStartTime);
			}
		}	
	}
}
