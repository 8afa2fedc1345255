/*
 * Pulls nearby bonus pickups toward this body on each physics step. Every collider inside radius
 * whose tag is one of the listed pickup kinds and whose rigidbody is not kinematic gets an
 * acceleration that mixes a pull toward the magnet with a push to match the car's forward speed.
 * CollectPowerUp widens the radius to bonusRadius for ten seconds and turns particles on.
 * FixedUpdate counts that time down, and DisablePowerUp ends it at once.
 */
using UnityEngine;

public class BonusMagnet : MonoBehaviour
{
	[SerializeField] float forceMult;
	[SerializeField] float radius, bonusRadius;
	float standardRadius;
	Transform self;
	Rigidbody selfRb;
    public float bonusTime;
    public bool swPowerUp;
    public float velocityFraction;

	// Use this for initialization
	void Start () {
		self = transform;
		selfRb = rigidbody;
		standardRadius = radius;
		// These overwrite the inspector values of forceMult and bonusRadius, while standardRadius
		// keeps the inspector radius.
		forceMult = OptionsContainer.magnetForce;
		bonusRadius = OptionsContainer.magnetRadius;
	}
	
	void FixedUpdate () 
	{
		Collider[] hitColliders = Physics.OverlapSphere(self.position, radius);
		// Only the velocity component along the car's forward direction is matched.
		var carVelocity = Vector3.Project(selfRb.velocity, CurrentPartDescription.forwardDir * Vector3.forward);
		
		foreach (var e in hitColliders) 
		{
			if (Helper.IsIn(e.tag, "Coin", "Magnet", "ScoreMultX2", "Shield", "Weapon", "Coin50", "Invincibility", "Slowmo") && !e.rigidbody.isKinematic) 
			{
                // Pickups within 0.1 units are skipped, which avoids normalizing or dividing by a
                // near-zero distance.
                if ((self.position - e.transform.position).sqrMagnitude > 0.01f)
				{
					// velocityFraction weights the two terms: at 0.3 the pull is 0.7 times
					// forceMult, and the velocity-matching term is 0.3 times forceMult divided by
					// the distance, so it weakens farther away.
					e.rigidbody.AddForce((self.position - e.rigidbody.position).normalized * (1f - velocityFraction) * forceMult + (carVelocity - e.rigidbody.velocity) * velocityFraction * forceMult / (self.position - e.rigidbody.position).magnitude, ForceMode.Acceleration);
				}
			}
		}

        if (swPowerUp)
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step, so the countdown runs in
            // physics time.
            bonusTime -= Time.deltaTime;
            if (bonusTime < 0)
            {
                radius = standardRadius;
                bonusTime = 0;
                swPowerUp = false;
                particleSystem.enableEmission = false;
            }
        }
	}

    public void CollectPowerUp()
    {
        radius = bonusRadius;
        bonusTime = 10f;
        swPowerUp = true;
        particleSystem.enableEmission = true;
    }

    public void DisablePowerUp()
    {
        radius = standardRadius;
        bonusTime = 0;
        swPowerUp = false;
        particleSystem.enableEmission = false;
    }
}
