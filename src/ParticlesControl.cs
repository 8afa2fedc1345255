/*
 * Deactivates all listed emitters at start when the flag at OptionsContainer.raceBuilderNum is
 * false.
 */
using UnityEngine;

public class ParticlesControl : MonoBehaviour {
	[SerializeField] GameObject[] particleEmitters;
	[SerializeField] bool[] showParticlesOnLevel;
	
	void Start() {
		if (!showParticlesOnLevel[OptionsContainer.raceBuilderNum]) {
			foreach(GameObject emitter in particleEmitters)
				emitter.SetActive(false);
		}
	}
	
}
