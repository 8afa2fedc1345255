/*
 * Pooled projectile that moves itself each physics step. It stops on any hit or after one second
 * alive, then waits for its particle trail to fade before returning to the pool. Init must run
 * after Awake, because Awake caches the transform it uses.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

	[SerializeField] ParticleSystem ps;
	[SerializeField] MeshRenderer meshRender;

	public bool isDestroyed = false;

	public Vector3 speed;
	float speedMagnitude;

	float liveTime = 1f;

	Transform tr;
	ObjectsPool parentPool;
	ParticleEmitter obstacleExplosion;

	float currentTime;

	AudioSource sfxExplosion;

	void Awake()
	{
		tr = transform;
		sfxExplosion = GameObject.Find ("SFXExplosion").audio;
	}

	public void Init(Vector3 newPos, Vector3 newSpeed, ObjectsPool newParentPool, ParticleEmitter newObstacleExplosion)
	{
		tr.position = newPos;
		speed = newSpeed;
		speedMagnitude = speed.magnitude;
		obstacleExplosion = newObstacleExplosion;
		parentPool = newParentPool;

		currentTime = 0;
	}

	void FixedUpdate () 
	{
		// A stopped bullet stays out of the pool until its particles have died, so the trail
		// finishes playing.
		if (isDestroyed)
		{
			if (ps.particleCount == 0)
				ReturnToPool();
		}
		else 
		{
			if (currentTime > liveTime)
				StopBullet();

			RaycastHit hit;

			// Casts only as far as this step's travel, so a hit is found before the move and a
			// fast bullet cannot pass through a thin collider.
			if (Physics.Raycast(transform.position, speed, out hit, speedMagnitude * Time.deltaTime))
			{
				Transform obj = hit.collider.transform;

				// Hits on child colliders count as hits on their parent, whose tag is checked.
				if (obj.parent != null)
					obj = obj.parent;

				if (obj.tag ==  	"DestructableObstacle")
				{
					ExplodeObstacle(obj, hit.point);
					if ( sfxExplosion != null)
					{
						sfxExplosion.PlayOneShot(sfxExplosion.audio.clip, sfxExplosion.audio.volume);
					}
					
				}
				// Any hit stops the bullet, but only tagged obstacles explode.
				StopBullet();
			}
			else 
			{
				tr.position += speed * Time.deltaTime;
				currentTime += Time.deltaTime;
			}
		}
	}

	void StopBullet()
	{
		isDestroyed = true;
		meshRender.enabled = false;
		ps.enableEmission = false;
	}

	void ReturnToPool()
	{
		isDestroyed = false;
		meshRender.enabled = true;
		ps.enableEmission = true;
		parentPool.Return(gameObject);
	}

	void ExplodeObstacle (Transform obstacle, Vector3 pos)
	{
		obstacle.gameObject.SetActive(false);
		AchievementStats.ObstaclesDestroyed++;

		obstacleExplosion.transform.position = pos;
		obstacleExplosion.Emit(3);
	}

	public void Translate(Vector3 delta)
	{
		tr.position += delta;
	}
}
