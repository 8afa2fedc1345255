/*
 * Scene-persistent holder of body and wheel prefabs plus their shop display orders.
 */
using UnityEngine;

public class BolidePartsContainer : MonoBehaviour {

	public GameObject[] bodyParts;
	public GameObject[] wheelParts;
	
	public int[] bodyOrder;
	public int[] wheelOrder;
	
	void Awake(){
		DontDestroyOnLoad(gameObject);
	}
}
