/*
 * Shows a publishing status message whose text colour, and a background at a quarter of its alpha,
 * follow a gradient over time. The success and failure messages hide themselves after endingTime
 * real seconds.
 */
using UnityEngine;

public class PublishingIndicator : MonoBehaviour
{

	[SerializeField]
	TextMesh txt;

	[SerializeField]
	Renderer background;

	[SerializeField]
	Gradient grad;

	[SerializeField]
	float endingTime;

	float stateStartTime = 0;
	PublishState currentState;

	public enum PublishState {Publishing, PublishSuccess, PublishFail}

	public void SetState(PublishState newState) {
		// Real time is used so the fade still runs when timeScale is zero.
		stateStartTime = Time.realtimeSinceStartup;
		currentState = newState;

		//make indicator background transparent
		Color bgColor = background.sharedMaterial.GetColor("_TintColor");
				
		// sharedMaterial changes the material itself, so every renderer using it gets this tint.
		background.sharedMaterial.SetColor("_TintColor", 
		                                   new Color(bgColor.r, bgColor.g, bgColor.b, grad.Evaluate(0).a / 4));

		switch (currentState) {

			case PublishState.Publishing:
				txt.text = "Publishing...";
				txt.color = grad.Evaluate(0);
				break;
			case PublishState.PublishFail:
				txt.text = "Publishing failed \n(connection or permissions problem)";
				txt.color = grad.Evaluate(0);
				break;
			case PublishState.PublishSuccess:
				txt.text = "Published \nsuccessfully";
				txt.color = grad.Evaluate(0);
				break;
		}

		gameObject.SetActive (true);
	}

	void Update () {
		float oldtime = Time.realtimeSinceStartup - stateStartTime;
		// The Publishing state never hides itself; only a later SetState with a result ends it.
		if (currentState.IsIn(PublishState.PublishSuccess, PublishState.PublishFail) &&
		    oldtime > endingTime) {
			
			gameObject.SetActive(false);
			
		}

		// The gradient takes three seconds to play through. For example, 1.5 s elapsed gives 0.5,
		// and 6 s is clamped to 1.
		oldtime = Mathf.Clamp01 (oldtime / 3);
		txt.color = grad.Evaluate (oldtime);

		Color bgColor = background.sharedMaterial.GetColor("_TintColor");

		background.sharedMaterial.SetColor("_TintColor", 
		                                   new Color(bgColor.r, bgColor.g, bgColor.b, grad.Evaluate (oldtime).a / 4));
	}

}
