/*
 * Shows a message that runs through a gradient over two seconds and then hides itself; ShowText
 * sets the text and activates the object, and OnEnable resets the timer.
 */
using UnityEngine;

public class BonusGUIText : MonoBehaviour {
	[SerializeField] Gradient grad;
	[SerializeField] private TextMesh txt;
	float dt;

	void Awake () {
	}

	public void ShowText (string _txt) {
		txt.text = _txt;
		gameObject.SetActive(true);
	}

	void OnEnable () {
		dt = 0;
		txt.color = grad.Evaluate(0);
	}
	
	void Update () {
		dt += Time.deltaTime;
		if (dt > 2) gameObject.SetActive(false);
		txt.color = grad.Evaluate(dt/2f);
	}
}
