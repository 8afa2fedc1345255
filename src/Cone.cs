/*
 * Builds a faceted cone in the MeshFilter's shared mesh: circlePoints side faces of height
 * coneHeight over a base disc of radius coneRadius. Rebuild reuses and clears whatever shared mesh
 * is assigned, so every object sharing that mesh changes too. RebuidWithNewMesh first gives this
 * object a fresh mesh. SetSharedMesh and GetSharedMesh swap or expose the mesh without rebuilding,
 * and OnEnable builds only when no mesh has been recorded.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class Cone : MonoBehaviour {

    public float coneRadius;
    public float coneHeight;
    public int circlePoints;

    private List<Vector3> newVertices ;
    private List<Vector3> newNormals;
    private List<Vector2> newUvs;
    private List<int> newTriangles;
    private Mesh mesh;


    /// <summary>
    /// Assigns a fresh mesh first so the rebuild does not clear a mesh that other objects share.
    /// </summary>
    public void RebuidWithNewMesh()
    {
        MeshFilter tempMeshFilter = GetComponent<MeshFilter>();
        tempMeshFilter.mesh = mesh = new Mesh();
        Rebuild();
    }

    /// <summary>
    /// Swaps in an existing mesh without rebuilding. With no MeshFilter it logs an error and leaves
    /// the mesh field unchanged.
    /// </summary>
    public void SetSharedMesh(Mesh newSharedMesh)
    {
        MeshFilter tempMeshFilter = GetComponent<MeshFilter>();
        if (tempMeshFilter == null)
        {
            Debug.LogError("MeshFilter not found!");
            return;
        }
        tempMeshFilter.sharedMesh = mesh = newSharedMesh;
        
    }

    public Mesh GetSharedMesh()
    {
        return mesh;
    }

    /// <summary>
    /// Builds only when no mesh has been recorded, so a mesh set through SetSharedMesh or built
    /// earlier is kept.
    /// </summary>
    void OnEnable()
    {
        if (mesh == null)
            Rebuild();
    }


    public void Rebuild()
    {

        if (GetComponent<MeshFilter>() == null)
            gameObject.AddComponent<MeshFilter>();
        if (GetComponent<MeshRenderer>() == null)
            gameObject.AddComponent<MeshRenderer>();
        var meshFilter = GetComponent<MeshFilter>();

        //reset mesh
        mesh = meshFilter.sharedMesh;
        if (mesh == null)
        {
            meshFilter.sharedMesh = new Mesh();
            mesh = meshFilter.sharedMesh;
        }
        mesh.name = "Cone";
        mesh.Clear();
        // setup arrays
        newVertices = new List<Vector3>();
        newNormals = new List<Vector3>();
        newUvs = new List<Vector2>();
        newTriangles = new List<int>();
 
        // build points
        for (int i = 0; i < circlePoints; i++)
        {
            //top
            newVertices.Add( new Vector3(0, coneHeight, 0));
            newVertices.Add(
                new Vector3(coneRadius * Mathf.Sin(2 * Mathf.PI * i / circlePoints), 0,
                            coneRadius * Mathf.Cos(2 * Mathf.PI*i/circlePoints)));
            newVertices.Add(                 new Vector3(coneRadius * Mathf.Sin(2 * Mathf.PI * (i + 1) / circlePoints), 0,
                                coneRadius * Mathf.Cos(2 * Mathf.PI * (i+1)/circlePoints)));

            newVertices.Add(new Vector3(0, 0, 0));
            newVertices.Add(
                new Vector3(coneRadius * Mathf.Sin(2 * Mathf.PI * i / circlePoints), 0,
                            coneRadius * Mathf.Cos(2 * Mathf.PI*i/circlePoints)));
            newVertices.Add(
                new Vector3(coneRadius * Mathf.Sin(2 * Mathf.PI * (i + 1) / circlePoints), 0,
                            coneRadius * Mathf.Cos(2 * Mathf.PI * (i+1)/circlePoints)));
            //normals
            newNormals.Add(new Vector3(coneHeight * Mathf.Sin(2 * Mathf.PI*(i+0.5f)/circlePoints), coneRadius,
                                 coneHeight*Mathf.Cos(2 * Mathf.PI*(i+0.5f)/circlePoints)));
            newNormals.Add(new Vector3(coneHeight * Mathf.Sin(2 * Mathf.PI* (i + 0.5f) / circlePoints), coneRadius,
                                 coneHeight * Mathf.Cos(2 * Mathf.PI * (i + 0.5f) / circlePoints)));
            newNormals.Add(new Vector3(coneHeight * Mathf.Sin(2 * Mathf.PI * (i + 0.5f) / circlePoints), coneRadius,
                                 coneHeight * Mathf.Cos(2 * Mathf.PI * (i + 0.5f) / circlePoints)));
            //bottom
            newNormals.Add(Vector3.down);
            newNormals.Add(Vector3.down);
            newNormals.Add(Vector3.down);
            //uvs
            newUvs.Add(new Vector2(0.5f, 1));
            newUvs.Add(new Vector2(0,0));
            newUvs.Add(new Vector2(1,0));
            newUvs.Add(new Vector2(0.5f, 1));
            newUvs.Add(new Vector2(0, 0));
            newUvs.Add(new Vector2(1, 0));
            //triangles
            newTriangles.Add(i*6);
            newTriangles.Add(i*6+1);
            newTriangles.Add(i*6+2);

            // The index order is reversed from the side triangle so the base triangle faces down.
            newTriangles.Add(i*6+4);
            newTriangles.Add(i*6+3);
            newTriangles.Add(i*6+5);
        }

        //assign data to mesh;
        mesh.vertices     = newVertices.ToArray();
        mesh.triangles    = newTriangles.ToArray();
        mesh.uv           = newUvs.ToArray();
        mesh.normals      = newNormals.ToArray();
        mesh.RecalculateBounds();
        mesh.Optimize();
        meshFilter.sharedMesh = mesh;
    }
}
