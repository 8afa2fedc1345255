/*
 * Draws every vertex normal of the shared mesh as a gizmo line twice the normal's length,
 * converted to world space through this transform.
 */
using UnityEngine;

public class DrawVertNormals : MonoBehaviour {
	
	void OnDrawGizmos(){
		Mesh tmpMesh =  GetComponent<MeshFilter>().sharedMesh;
		Gizmos.color = new Color(0.5f, 0, 0.5f, 1f);
		for (int i=0; i<tmpMesh.vertexCount; i++){
			Gizmos.DrawLine(transform.TransformPoint(tmpMesh.vertices[i]), transform.TransformPoint(tmpMesh.vertices[i] + tmpMesh.normals[i]*2));
		}
	}
}
