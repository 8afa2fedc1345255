/*
 * One-shot stage checkpoint. When the Player enters, it shows the announcement, updates the
 * progress bar and adjusts the player's top speed, then disables itself.
 */
using UnityEngine;

public class StageTrigger : MonoBehaviour {

	[SerializeField] GameObject stageAnnouncement;

	CharacterControl ccScript;
	RaceBuilder rb;

	[SerializeField]
	int numDecreaseSpeed;

	[SerializeField]
	int num;

	[SerializeField]
	Transform stageProgress;

	void Start () {
		ccScript = (CharacterControl) FindObjectOfType(typeof(CharacterControl));
		rb = (RaceBuilder) FindObjectOfType (typeof(RaceBuilder));
		// Replaces the serialized value with the race's starting block count.
		numDecreaseSpeed = rb.startingBlocksCount;
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.name == "Player")
		{
			stageAnnouncement.SetActive(true);

			// The progress bar fills over 10000 units of distance.
			stageProgress.localScale = new Vector3(Mathf.Clamp01(ccScript.distanceTraveled/10000), 1, 1);

			if (num > 0)
			{
				// Below the threshold, each trigger adds 10 to top speed. At the threshold, it
				// removes 10 * (startingBlocksCount - 4) and resets num, and the increment below
				// then sets it to 1.
				if (num < numDecreaseSpeed)
				{
					ccScript.startMaxForwardSpeed += 10;
				}
				else
				{
					ccScript.startMaxForwardSpeed -= 10 * (rb.startingBlocksCount - 4);
					num = 0;
				}
			}

			num++;
			gameObject.SetActive(false);
		}

		

	}
	
}
