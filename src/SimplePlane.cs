/*
 * Rebuilds the attached mesh as a unit quad centred on the origin in the XY plane, corners at
 * ±0.5, with UVs spanning 0..1.
 */
using UnityEngine;

[RequireComponent(typeof (MeshFilter))]
[RequireComponent(typeof (MeshRenderer))]
public class SimplePlane : MonoBehaviour
{
	public void Rebuild()
	{
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		if (meshFilter == null)
		{
			Debug.LogError("MeshFilter not found!");
			return;
		}

		Mesh mesh = meshFilter.sharedMesh;
		if (mesh == null)
		{
			// With no mesh assigned, a new one is created and the shared reference is read back so
			// later edits go to it.
			meshFilter.mesh = new Mesh();
			mesh = meshFilter.sharedMesh;
		}

		// Clearing first lets the new vertex, triangle and UV arrays be assigned without clashing
		// with old data.
		mesh.Clear();

		mesh.vertices = new Vector3[]
		{
			new Vector3(-0.5f, -0.5f, 0.0f),
			new Vector3(0.5f, -0.5f, 0.0f),
			new Vector3(0.5f, 0.5f, 0.0f),
			new Vector3(-0.5f, 0.5f, 0.0f)
		};

		// Two triangles share the diagonal from corner 0 to corner 2.
		mesh.triangles = new int[] {0, 2, 1, 0, 3, 2};

		mesh.uv = new Vector2[]
		{
			new Vector2(0, 0),
			new Vector2(1, 0),
			new Vector2(1, 1),
			new Vector2(0, 1)
		};

		mesh.RecalculateNormals();
		mesh.tangents = new Vector4[]
		{
			new Vector4(0, 1, 0, 1),
			new Vector4(0, 1, 0, 1),
			new Vector4(0, 1, 0, 1),
			new Vector4(0, 1, 0, 1)
		};

		mesh.RecalculateBounds();
		mesh.Optimize();
	}
}
