/*
 * Fires pooled bullets in the player's facing direction while a collected gun bonus is active.
 * CollectGun starts a burst, and FixedUpdate fires one bullet each time the accumulated time
 * reaches OptionsContainer.shootingInterval. The burst ends through StopShooting once the shot
 * count passes numBullets.
 */
using UnityEngine;

public class BonusGun : MonoBehaviour
{
	[SerializeField] GameObject gunModel;
	[SerializeField] Rigidbody playerRb;
	[SerializeField] ObjectsPool bulletsPool;
	[SerializeField] ParticleEmitter obstacleExplosion;
	[SerializeField] AudioSource sfxShot;
	bool isShooting;
	int numBullets, bulletsShot;
	private float timeSinceLastShot;

	void Start() 
	{
		if (gunModel != null) gunModel.SetActive(false);
		isShooting = false;
		// Example: shootingTime 5 and shootingInterval 0.5 give 10, and because the stop test is a
		// strict greater-than, 11 shots are fired.
		numBullets = (int)(OptionsContainer.shootingTime/OptionsContainer.shootingInterval);
	}

	public void CollectGun() 
	{
		if (gunModel != null) gunModel.SetActive(true);
		isShooting = true;
		bulletsShot = 0;
		// Starting at a full interval makes the first shot fire on the next physics step.
		timeSinceLastShot = OptionsContainer.shootingInterval;
	}

	public void StopShooting() 
	{
		if (gunModel != null) gunModel.SetActive(false);
		isShooting = false;
	}

	void FixedUpdate() 
	{
		if (isShooting) 
		{
			if (timeSinceLastShot >= OptionsContainer.shootingInterval) 
			{
				var bullet = bulletsPool.Get();
				var controller = bullet.GetComponent<Bullet>();
			    bullet.transform.rotation = playerRb.rotation;
				// The bullet starts 1 unit up and 10 ahead in the player's frame and moves at this
				// body's velocity plus 200 units per second forward.
				controller.Init(rigidbody.position + playerRb.rotation * new Vector3(0, 1, 10), rigidbody.velocity + playerRb.rotation * (200f * Vector3.forward), bulletsPool, obstacleExplosion);
				
				// Pooled bullets are reused, so particles left from an earlier flight are cleared.
				var particle = bullet.GetComponentInChildren<ParticleSystem>();
				if (particle != null) {
					particle.Clear();
				}

				sfxShot.audio.PlayOneShot (sfxShot.audio.clip, sfxShot.audio.volume);
                // Subtracting the interval instead of zeroing keeps the leftover time, so the
                // firing rate does not drift with the physics step.
                timeSinceLastShot -= OptionsContainer.shootingInterval;
				bulletsShot++;
				if (bulletsShot > numBullets) StopShooting();
			}
			timeSinceLastShot += Time.deltaTime;
		}
	}
}
