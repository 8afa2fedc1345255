/*
 * Reuse pool of GameObjects built from randomly chosen prefabs: Start creates startQuantity
 * inactive copies parked at holdPos, Get activates the lowest free one, and Return deactivates it
 * and parks it again. firstFree always points at the lowest free slot, and the pool grows by one
 * random prefab whenever every slot is taken.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectsPool : MonoBehaviour{

	[SerializeField] private GameObject[] poolPrefab;
	[SerializeField] private Vector3 holdPos;
	[SerializeField] private int startQuantity;
	
	/// <summary>
	/// Indices of the slots handed out, which Return searches linearly.
	/// </summary>
	private LinkedList<int> objInUseInd;
	
	
	private List<GameObject> objPool;
	private List<bool> isObjUsed;
	
	private int firstFree;
	
	private int prefabQuantity;
	
	void Start(){
		prefabQuantity = poolPrefab.Length;
		InitializePool();
	}
	
	void InitializePool(){
		objPool = new List<GameObject>(startQuantity);
		isObjUsed = new List<bool>(startQuantity);
		objInUseInd = new LinkedList<int>();
		// Get reads objPool[firstFree] before it grows the pool, so startQuantity must be at least
		// 1.
		for (int i = 0; i < startQuantity; i++){
			int prefabInd = Random.Range(0, prefabQuantity);
			objPool.Add((GameObject)Instantiate(poolPrefab[prefabInd], holdPos, Quaternion.identity));
			isObjUsed.Add(false);
			
			objPool[i].name = poolPrefab[prefabInd].name + " " + i;
			
			objPool[i].SetActive(false);
			
			
		}
		firstFree = 0;
	}
	
	public GameObject Get(Vector3 pos, Quaternion rot){
		objInUseInd.AddLast(firstFree);
		GameObject retObj = objPool[firstFree];
		isObjUsed[firstFree] = true;
		objPool[firstFree].transform.position = pos;
		objPool[firstFree].transform.rotation = rot;
		objPool[firstFree].SetActive(true);
		// Scans forward to the next free slot and adds a new object at the end when it runs out;
		// for example, with 3 slots all taken, firstFree reaches 3 and a fourth object is created.
		while (isObjUsed[firstFree]){
			firstFree++;
			if (firstFree == objPool.Count){
				int prefabInd = Random.Range(0, prefabQuantity);
				objPool.Add((GameObject)Instantiate(poolPrefab[prefabInd], holdPos, Quaternion.identity));
				
				objPool[firstFree].name = poolPrefab[prefabInd].name + " " + firstFree;
				
				objPool[firstFree].SetActive(false);
				isObjUsed.Add(false);
			}
		}
		return retObj;
	}
	/// <summary>
	/// Same as the overload above, but keeps the object's current position and rotation.
	/// </summary>
	public GameObject Get(){
		objInUseInd.AddLast(firstFree);
		GameObject retObj = objPool[firstFree];
		isObjUsed[firstFree] = true;
		objPool[firstFree].SetActive(true);
		while (isObjUsed[firstFree]){
			firstFree++;
			if (firstFree == objPool.Count){
				int prefabInd = Random.Range(0, prefabQuantity);
				objPool.Add((GameObject)Instantiate(poolPrefab[prefabInd], holdPos, Quaternion.identity));
				
				objPool[firstFree].name = poolPrefab[prefabInd].name + " " + firstFree;
				
				objPool[firstFree].SetActive(false);
				isObjUsed.Add(false);
			}
		}
		return retObj;
	}
	public void Return(GameObject obj){
		for (LinkedListNode<int> current = objInUseInd.First; current != null; current = current.Next){ 
			if (objPool[current.Value].Equals(obj)) {
				isObjUsed[current.Value] = false;
				objPool[current.Value].SetActive(false);
				objPool[current.Value].transform.position = holdPos;
				objPool[current.Value].transform.rotation = Quaternion.identity;
				objInUseInd.Remove(current);
				// Keeps firstFree at the lowest free index, so freed low slots are reused first.
				if (current.Value < firstFree){
					firstFree = current.Value;
				}
				return;
			}	
		}
		// An object this pool did not hand out is left unchanged and only logged.
		Debug.Log("Wrong pool? ( Pool: " + gameObject.name + "Object: " + obj.name + ")");
	}
	public GameObject Prefab(int ind){
		// An out-of-range index returns null rather than throwing.
		if (ind < 0 || poolPrefab.Length <= ind){
			return null;
		}
		return poolPrefab[ind];
	}
}
