/*
 * Inspector data for one vehicle part: its structure, acceleration, cost and name.
 */
using UnityEngine;

public class BolidePartDescription : MonoBehaviour {
	public int structure;
	public int acceleration;
	public int cost;
	public string name;
}
