/*
 * Handles a review-prompt button. The serialized index picks whether to open the store page, and
 * whether to record that the prompt was answered, before the app quits.
 */
using UnityEngine;

public class ReviewButton : MonoBehaviour {

	[SerializeField]
	int button;

	private void OnMouseDown()
	{

		// Index 0 opens the store page, 1 quits without saving the key, and any other value saves
		// the key and quits.
		switch (button) {
		case 0:
			PlayerPrefs.SetInt ("AskedForReview", 1);
			Application.OpenURL("market://details?id=com.RaldaVan.WheelRush");
			Application.Quit();
			break;
		case 1:
			Application.Quit ();
			break;
		default:
			PlayerPrefs.SetInt ("AskedForReview", 1);
			Application.Quit ();		
			break;
		}


	}

}
