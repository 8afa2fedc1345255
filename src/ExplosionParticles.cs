using UnityEngine;

public class ExplosionParticles : MonoBehaviour {

	public int numParticles;
	
	public void CreateExplosion(Vector3 inertialVelocity) {		
		ParticleEmitter parEmitter = particleEmitter;
		parEmitter.ClearParticles();
		// This emits three rings of numParticles each, evenly spaced on the horizontal circle and
		// added to inertialVelocity. Their speeds are 13, random 5.1–12.9, and 5.
		parEmitter.Emit(numParticles*3);
		Particle[] parts = parEmitter.particles;
		for(int i=0; i < numParticles; i++) {
			parts[i].position = transform.position;
			parts[i].velocity = inertialVelocity + 13*new Vector3(Mathf.Sin(i*2*Mathf.PI/numParticles), 0, Mathf.Cos(i*2*Mathf.PI/numParticles));
			parts[i+numParticles].position = transform.position;
			parts[i+numParticles].velocity = inertialVelocity + Random.Range(5.1f, 12.9f)*new Vector3(Mathf.Sin(i*2*Mathf.PI/numParticles), 0, Mathf.Cos(i*2*Mathf.PI/numParticles));
			parts[i+2*numParticles].position = transform.position;
			parts[i+2*numParticles].velocity = inertialVelocity + 5*new Vector3(Mathf.Sin(i*2*Mathf.PI/numParticles), 0, Mathf.Cos(i*2*Mathf.PI/numParticles));
		}
		parEmitter.particles = parts;
	
	}

}
