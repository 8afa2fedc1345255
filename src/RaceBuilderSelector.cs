/*
 * Deactivates all listed race builders, then activates only the one at
 * OptionsContainer.raceBuilderNum.
 */
using UnityEngine;

public class RaceBuilderSelector : MonoBehaviour {

	[SerializeField] GameObject[] raceBuilders;

	void Awake()
	{
		foreach (GameObject rb in raceBuilders)
		{
			rb.SetActive(false);
		}
		raceBuilders[OptionsContainer.raceBuilderNum].SetActive(true);
	}
}
