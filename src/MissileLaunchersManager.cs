using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Places missile launchers from a pool. A launcher fires one homing missile at the player when
/// the player comes within fireDistance; launchers, and missiles that are spent, more than
/// returnDistance behind the player go back to their pools.
/// </summary>
public class MissileLaunchersManager : MonoBehaviour {

	private class Launcher {
		public GameObject go;
		public bool fired;
	}

	[SerializeField] private ObjectsPool launchersPool;
	[SerializeField] private ObjectsPool missilesPool;
	[SerializeField] private float fireDistance = 120f;
	[SerializeField] private float returnDistance = 50f;
	[SerializeField] private float launchSpeed = 20f;

	private List<Launcher> launchers = new List<Launcher>();
	private List<GameObject> missiles = new List<GameObject>();
	private Rigidbody player;

	void Start(){
		player = ((CharacterControl)FindObjectOfType(typeof(CharacterControl))).rigidbody;
	}

	public void SpawnMissileLauncher(Vector3 pos, Quaternion rot){
		Launcher l = new Launcher();
		l.go = launchersPool.Get(pos, rot);
		launchers.Add(l);
	}

	void Update(){
		for (int i = launchers.Count - 1; i >= 0; i--){
			Vector3 pos = launchers[i].go.transform.position;
			if (IsFarBehind(pos)){
				launchersPool.Return(launchers[i].go);
				launchers.RemoveAt(i);
			}else if (!launchers[i].fired && (pos - player.position).sqrMagnitude < fireDistance * fireDistance){
				launchers[i].fired = true;
				GameObject m = missilesPool.Get(pos, Quaternion.LookRotation(player.position - pos, Vector3.up));
				HomingMissile missile = m.GetComponent<HomingMissile>();
				missile.ResetMissile();
				missile.target = player;
				m.rigidbody.velocity = (player.position - pos).normalized * launchSpeed;
				missiles.Add(m);
			}
		}
		for (int i = missiles.Count - 1; i >= 0; i--){
			// A missile still chasing is left to HomingMissile, which counts it as evaded when it
			// gives up.
			if (missiles[i].GetComponent<HomingMissile>().isDestroyed && IsFarBehind(missiles[i].transform.position)){
				missiles[i].rigidbody.velocity = Vector3.zero;
				missilesPool.Return(missiles[i]);
				missiles.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Behind is measured along the current track direction.
	/// </summary>
	bool IsFarBehind(Vector3 pos){
		return Vector3.Dot(pos - player.position, CurrentPartDescription.forwardDir * Vector3.forward) < -returnDistance;
	}

	public void Translate(Vector3 dv){
		foreach (Launcher l in launchers){
			l.go.transform.position += dv;
		}
		foreach (GameObject m in missiles){
			m.transform.position += dv;
		}
	}
}
