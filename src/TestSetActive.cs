using UnityEngine;

public class TestSetActive : MonoBehaviour {
	
	public GameObject[] objects; //Object for on/off
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI()
	{
		if(GUI.Button(new Rect(5,5, 200,200), "Change state"))
		{
			foreach (GameObject go in objects) {
				// Each object flips independently, so mixed states stay mixed.
				go.SetActive(!go.activeSelf);
			}
		}
	}
}
