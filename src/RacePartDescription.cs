/*
 * Holds a track part's entry and exit points, the turn it adds to the next part, and whether it
 * curves.
 */
using UnityEngine;

public class RacePartDescription : MonoBehaviour {

	public Transform startPointTr;
	public Transform endPointTr;
	public Vector3 euler;
	public bool isCircular;
}
