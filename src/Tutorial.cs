/*
 * Shows slides one at a time and advances on each left click; a click on the last slide loads
 * nextScene.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {

	[SerializeField] GameObject[] slides;
	[SerializeField] string nextScene;

	int currentSlide;

	// Use this for initialization
	void Start () {
		// Throws if slides is empty.
		slides[0].SetActive(true);
		currentSlide = 0;

	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			if (currentSlide < slides.Length - 1) {
				slides[currentSlide].SetActive(false);
				currentSlide++;
				slides[currentSlide].SetActive(true);
			}
			else {
				Application.LoadLevel(nextScene);
			}
		}
	}
}
