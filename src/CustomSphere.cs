/*
 * Declares a quality setting and cached mesh and transform fields, but no methods.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider))]
public class CustomSphere : MonoBehaviour {
	
	public int quality = 2;	
	
	private Mesh mesh;
	private Transform self;
	
	
}
