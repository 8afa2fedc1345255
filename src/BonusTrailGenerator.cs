/*
 * Spawns a copy of bonus at its own position and rotation every dt seconds; subtracting dt keeps
 * the leftover time so the spacing stays even.
 */
using UnityEngine;

public class BonusTrailGenerator : MonoBehaviour {
	[SerializeField] float dt;
	[SerializeField] GameObject bonus;
	float time;
	Transform self;
	void Start () {
		self = transform;
	}
	
	void FixedUpdate () {
		time += Time.deltaTime;
		if (time > dt) {
			time -= dt;
			Instantiate(bonus, self.position, self.rotation);
		}
	}
}
