/*
 * Steers a rigidbody missile toward a target during the main game state, aiming ahead of where the
 * target is moving. It destroys itself when the target gets too far away, when it hits the player,
 * or when it hits a destructible obstacle. Destruction hides the model, disables the collider,
 * stops particle emission, zeroes velocity and sets isDestroyed. ResetMissile undoes all of that
 * but leaves target null, so a target must be assigned afterwards. The explosion effect and sound
 * come from the CharacterControl found in Awake.
 */
using UnityEngine;

public class HomingMissile : MonoBehaviour 
{
	[SerializeField]
	private GameObject modelPart;
	[SerializeField]
	private ParticleSystem ps;

	public Rigidbody target;

	/// <summary>
	/// Distance at which missile gives up pursuing
	/// </summary>
	[SerializeField]
	private float maxSqrDistance;
	/// <summary>
	/// Force pushing towards target
	/// </summary>
	public float mult;
	/// <summary>
	/// Max speed at which missile won't push so strongly
	/// </summary>
	public float maxSpeed;


	private Rigidbody self;
	private CharacterControl charControlScript;

	public bool isDestroyed;

    private LayerMask ignoreRaycastLayer;

	float currentSpeed;
	
	// Use this for initialization
	void Awake () 
	{	
		self = rigidbody;
        // Takes the first CharacterControl found; later code assumes that one exists.
        charControlScript = (CharacterControl)FindObjectOfType(typeof(CharacterControl));

        // Holds a layer index, which is compared directly with other.gameObject.layer.
        ignoreRaycastLayer = LayerMask.NameToLayer("Ignore Raycast");
	}

	public void ResetMissile()
	{
		target = null;
		modelPart.SetActive(true);
		collider.enabled = true;
		ps.enableEmission = true;
		isDestroyed = false;
	}
	
	void FixedUpdate ()
	{
		if (target != null && charControlScript.controlState == CharacterControl.ControlState.MainGame && !isDestroyed)
		{
			// Falling out of range counts as an evaded missile.
			if ((target.position - self.position).sqrMagnitude > maxSqrDistance)
			{
				AchievementStats.MissilesEvaded++;
				DestroyMissile();
			}
			else
			{
				// Aims ahead of the target by 0.7 × velocity × distance / (2 × maxSpeed). With a
				// distance of 20, maxSpeed 10 and a target velocity of 10, the aim point is 7
				// units ahead.
				Vector3 toTargetDir = ((target.position + 0.7f*target.velocity*(target.position - self.position).magnitude/(2*maxSpeed)) - self.position).normalized;
				Vector3 curSpeedDir = self.velocity.normalized;

				currentSpeed = self.velocity.magnitude;
				
				float currentAngle = Vector3.Angle(self.velocity, toTargetDir);
				
				// Steers by the desired direction minus the current one. Below maxSpeed the
				// desired direction is weighted 1.5, which adds forward thrust. At or above
				// maxSpeed it only turns, and when already aligned the vector is zero, so no force
				// is applied.
				Vector3 addVector = (((currentSpeed < maxSpeed)? 1.5f : 1) * toTargetDir - curSpeedDir).normalized;
				self.AddForce(addVector * mult, ForceMode.Acceleration);

				// The nose always points along the current velocity.
				self.rotation = Quaternion.LookRotation(self.velocity, Vector3.up);
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
        // The player is recognised only by the collider's object name.
        if (other.name == "Player")
        {
            charControlScript.obstacleExplosion.transform.position = self.position;
            charControlScript.obstacleExplosion.Emit(3);
            charControlScript.sfxExplosion.audio.PlayOneShot(charControlScript.sfxExplosion.audio.clip, charControlScript.sfxExplosion.audio.volume);
            DestroyMissile();	
		}
        else if (other.gameObject.layer != ignoreRaycastLayer &&
            other.transform.parent != null &&
            other.transform.parent.tag == "DestructableObstacle")
        {
            other.transform.parent.gameObject.SetActive(false);
            charControlScript.obstacleExplosion.transform.position = self.position;
            charControlScript.obstacleExplosion.Emit(3);
            charControlScript.sfxExplosion.audio.PlayOneShot(charControlScript.sfxExplosion.audio.clip, charControlScript.sfxExplosion.audio.volume);
            DestroyMissile();
        }
    }

    void DestroyMissile()
    {
        collider.enabled = false;
        modelPart.SetActive(false);
        ps.enableEmission = false;
        target = null;
        self.velocity = Vector3.zero;
        isDestroyed = true;
    }
}
