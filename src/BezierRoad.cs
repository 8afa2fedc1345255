/*
 * Builds a solid road mesh from a chain of quadratic Bezier segments and keeps the MeshFilter and
 * MeshCollider in step with it, in the editor as well as in play mode. UpdateCurve samples the key
 * points into a dense polyline, thins it to about dS spacing into points, and then calls
 * CreateMesh. CreateMesh turns each point into a box cross-section of width roadWidth. OnEnable,
 * Reset and SmoothPoints all go through UpdateCurve, so points is filled before CreateMesh reads
 * it. All positions are local to the object, and the gizmos convert them with TransformPoint for
 * drawing.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider))]
[ExecuteInEditMode]
public class BezierRoad : MonoBehaviour
{
    /// <summary>
    /// Even indices are on-curve anchors and odd indices are the control points between them, so
    /// five entries give two segments; with an even count the last entry is never read.
    /// </summary>
    public Vector3[] keyPoints;
    /// <summary>
    /// Bottom of the side walls: an absolute y when isHeightAbsolute is set, otherwise a depth
    /// below each edge vertex.
    /// </summary>
    public float zeroHeight;

    /// <summary>
    /// Arc length that must be passed before the next sample is kept in points.
    /// </summary>
    public float dS = 4.0f;
    public float roadWidth = 3.0f;
    public bool isHeightAbsolute = true;
    
    /// <summary>
    /// Resampled centreline in local space; CreateMesh builds from it and the gizmo draws it.
    /// </summary>
    Vector3[] points;
    private Mesh mesh;
    private Transform self;

    public void UpdateCurve()
    {
        Vector3[] tmppoints;

        List<Vector3> tmp = new List<Vector3>(),tmp2 = new List<Vector3>();
        int i = 0;
        // A null or empty array becomes a single zero point, which gives a degenerate two-point road.
        if (keyPoints == null || keyPoints.Length == 0)
        {
            keyPoints = new Vector3[1];
        }
        tmp.Add(keyPoints[0]);
        // Steps by two so each segment starts at the anchor where the previous one ended.
        for (; i < keyPoints.Length-2; i+=2)
        {
            // The sample count passed to the sampler grows with the lengths of the two control
            // legs.
            tmppoints =Bezier.QuadraticBezierPoints(keyPoints[i], keyPoints[i+1], keyPoints[i+2],(int)((keyPoints[i] - keyPoints[i+1]).magnitude + (keyPoints[i + 2] - keyPoints[i + 1]).magnitude*100), 1);
            tmp.AddRange(tmppoints);
        }
        // Walks the dense polyline adding up segment lengths; each time the running sum passes dS,
        // the sum restarts at zero and the current sample is kept. Example with dS 4 and samples
        // 1.5 apart: the sum goes 1.5, 3, then 4.5, so tmp[2] is kept.
        tmp2.Add(tmp[0]);
        float scurrent = 0;
        i = 0;
        for (; i < tmp.Count-1; i++)
        {
            scurrent += (tmp[i] - tmp[i+1]).magnitude;
            if (scurrent > dS)
            {
                scurrent = 0;
                tmp2.Add(tmp[i]);
            }
        }
        // The last sample is always appended so the road reaches the final anchor, even if it lies
        // closer than dS to the previous kept point.
        tmp2.Add(tmp[tmp.Count - 1]);
        points = tmp2.ToArray();
        CreateMesh();
    }

    void OnEnable()
    {
        self = transform;
        if (mesh == null)//если меш не создан
        {
            UpdateCurve();
        }
    }

    /// <summary>
    /// Unity calls this when the component is added or reset from the inspector, so a fresh road
    /// gets a mesh at once.
    /// </summary>
    void Reset()
    {
        UpdateCurve();
    }

    void OnDrawGizmos()
    {
        if (keyPoints != null)
        {
            Gizmos.color = new Color(0, 0.8f, 0, 0.5f);
            foreach (var keyPoint in keyPoints)
            {
                Gizmos.DrawSphere( transform.TransformPoint(keyPoint), 0.5f);
            }
        }
        if (points != null)
        {
            for (int i = 0; i < points.Length-1; i++)
            {
                Gizmos.DrawLine(transform.TransformPoint(points[i]), transform.TransformPoint(points[i+1]));
            }
        }
    }

    public void CreateMesh()
    {
        // Four strips of two vertices per point (top, left wall, right wall, underside) plus eight
        // for the two end caps; each strip needs points.Length - 1 quads and the caps two more, so
        // three points give 32 vertices and 60 triangle indices.
        Vector3[] Verteces = new Vector3[points.Length * 2 * 4+8];
        Vector2[] UV = new Vector2[points.Length * 2 * 4+8];
        int[] Triangles = new int[(points.Length - 1) * 2*4 * 3+12];

        //Get Component
        if (GetComponent<MeshFilter>() == null)
        {
            gameObject.AddComponent<MeshFilter>();
        }


        if (GetComponent<MeshRenderer>() == null)
        {
            gameObject.AddComponent<MeshRenderer>();
        }

        if (GetComponent<MeshCollider>() == null)
        {
            gameObject.AddComponent<MeshCollider>();
        }
        
        //Create Mesh
        if (mesh != null)
        {
            // The previous mesh is destroyed before a new one is made so repeated rebuilds do not
            // leave unused meshes behind.
            DestroyImmediate(mesh);
        }
        GetComponent<MeshFilter>().mesh = mesh = new Mesh();
        mesh.Clear();
        mesh.name = "BezierRoad";

        for (int i = 0; i < points.Length; i++)
        {
            // Edges are offset along local X by half roadWidth on each side, whatever direction
            // the curve runs.
            Verteces[i * 2] = points[i] + Vector3.right * (-roadWidth / 2);
            Verteces[i * 2 + 1] = points[i] + Vector3.right * (roadWidth / 2);
            
            UV[i * 2] = Vector2.zero;
            UV[i * 2 + 1] = Vector2.right;

            // Example with a top edge at y 5 and zeroHeight 1: the absolute mode puts the wall
            // bottom at y 1, the relative mode at y 4.
            if (isHeightAbsolute)
            {
                Verteces[(i + points.Length) * 2] = Verteces[i * 2] + new Vector3(0, zeroHeight - Verteces[i * 2].y, 0);
            } else
                Verteces[(i + points.Length) * 2] = Verteces[i * 2] - new Vector3(0, zeroHeight, 0);
            // The left wall pairs the bottom vertex with a copy of the top-left edge; the right
            // wall below takes the top edge first and the bottom second.
            Verteces[(i + points.Length) * 2 + 1] = Verteces[(i) * 2];

            UV[(i + points.Length) * 2] = Vector2.zero;
            UV[(i + points.Length) * 2 + 1] = Vector2.right;

            Verteces[(i + 2 * points.Length) * 2] = Verteces[i * 2 + 1];
            if (isHeightAbsolute)
            {
                Verteces[(i + 2 * points.Length) * 2 + 1] = Verteces[i * 2 + 1] + new Vector3(0, zeroHeight - Verteces[i * 2 + 1].y, 0);
            } 
            else
                Verteces[(i + 2 * points.Length) * 2 + 1] = Verteces[i * 2 + 1] - new Vector3(0, zeroHeight, 0);

            UV[(i + 2 * points.Length) * 2] = Vector2.zero;
            UV[(i + 2 * points.Length) * 2 + 1] = Vector2.right;

            // The underside reuses both bottom vertices, right then left, the reverse of the top
            // strip's order, so the shared triangle pattern winds the opposite way.
            Verteces[(i + 3 * points.Length) * 2] = Verteces[(i + 2 * points.Length) * 2+1];
            Verteces[(i + 3 * points.Length) * 2 + 1] = Verteces[(i + points.Length) * 2];

            UV[(i + 3 * points.Length) * 2] = Vector2.zero;
            UV[(i + 3 * points.Length) * 2 + 1] = Vector2.right;

            // Each strip j joins the vertex pair of point i to that of point i+1 with two
            // triangles; strip j's vertices start at j * points.Length pairs and its indices at j
            // * (points.Length - 1) quads.
            if (i < points.Length - 1)
            {
                for (int j = 0; j < 4; j++)
                {
                    Triangles[(i + j * (points.Length - 1)) * 6] = (i + j * points.Length) * 2;
                    Triangles[(i + j * (points.Length - 1)) * 6 + 1] = (i + j * points.Length) * 2 + 3;
                    Triangles[(i + j * (points.Length - 1)) * 6 + 2] = (i + j * points.Length) * 2 + 1;
                    Triangles[(i + j * (points.Length - 1)) * 6 + 3] = (i + j * points.Length) * 2;
                    Triangles[(i + j * (points.Length - 1)) * 6 + 4] = (i + j * points.Length) * 2 + 2;
                    Triangles[(i + j * (points.Length - 1)) * 6 + 5] = (i + j * points.Length) * 2 + 3;

                }
            }
        }

        // Start cap: duplicates of the first point's top and bottom corners, kept apart from the
        // strip vertices so RecalculateNormals gives the cap its own flat normals.
        Verteces[points.Length * 2 * 4] = Verteces[0];
        Verteces[points.Length * 2 * 4 + 1] = Verteces[1];
        Verteces[points.Length * 2 * 4 + 2] = Verteces[points.Length * 2];
        Verteces[points.Length * 2 * 4 + 3] = Verteces[4*points.Length + 1];

        UV[points.Length * 2 * 4] = Vector2.zero;
        UV[points.Length * 2 * 4 + 1] = Vector2.right;
        UV[points.Length * 2 * 4 + 2] = Vector2.zero;
        UV[points.Length * 2 * 4 + 3] = Vector2.right;

        Triangles[(points.Length - 1) * 2 * 4 * 3] = (points.Length * 2 * 4 ) + 2;
        Triangles[(points.Length - 1) * 2 * 4 * 3 + 1] = (points.Length * 2 * 4) + 0;
        Triangles[(points.Length - 1) * 2 * 4 * 3 + 2] = (points.Length * 2 * 4 ) + 1;
        Triangles[(points.Length - 1) * 2 * 4 * 3 + 3] = (points.Length * 2 * 4 ) + 2;
        Triangles[(points.Length - 1) * 2 * 4 * 3 + 4] = (points.Length * 2 * 4 ) + 1;
        Triangles[(points.Length - 1) * 2 * 4 * 3 + 5] = (points.Length * 2 * 4) + 3;

        // End cap: the same four corners taken from the last point, with the triangle order
        // reversed relative to the start cap so it faces the other way.
        Verteces[points.Length * 2 * 4 + 4] = Verteces[(points.Length - 1) * 2];
        Verteces[points.Length * 2 * 4 + 5] = Verteces[(points.Length - 1) * 2 + 1];
        Verteces[points.Length * 2 * 4 + 6] = Verteces[points.Length*2 +(points.Length - 1) * 2];
        Verteces[points.Length * 2 * 4 + 7] = Verteces[4*points.Length + (points.Length - 1) * 2 + 1];

        UV[points.Length * 2 * 4 + 4] = Vector2.zero;
        UV[points.Length * 2 * 4 + 5] = Vector2.right;
        UV[points.Length * 2 * 4 + 6] = Vector2.zero;
        UV[points.Length * 2 * 4 + 7] = Vector2.right;

        Triangles[(points.Length - 1) * 2 * 4 * 3 + 6] = (points.Length * 2 * 4) + 6;
        Triangles[(points.Length - 1) * 2 * 4 * 3 + 7] = (points.Length * 2 * 4 ) + 5;
        Triangles[(points.Length - 1) * 2 * 4 * 3 + 8] = (points.Length * 2 * 4 ) + 4;
        Triangles[(points.Length - 1) * 2 * 4 * 3 + 9] = (points.Length * 2 * 4 ) + 6;
        Triangles[(points.Length - 1) * 2 * 4 * 3 + 10] = (points.Length * 2 * 4 ) + 7;
        Triangles[(points.Length - 1) * 2 * 4 * 3 + 11] = (points.Length * 2 * 4) + 5;

        //Set verteces
        mesh.vertices = Verteces;
        mesh.triangles = Triangles;
        mesh.uv = UV;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        mesh.Optimize();

        // Mesh collider update
        GetComponent<MeshCollider>().sharedMesh = mesh;
    }

    /// <summary>
    /// Moves every interior anchor to the midpoint of its two neighbouring control points, so
    /// adjacent segments meet with equal tangents, and then rebuilds; the first and last anchors
    /// stay put. Example: controls at (0,0,0) and (4,0,2) put the anchor at (2,0,1).
    /// </summary>
    public void SmoothPoints()
    {
        for (var i = 2; i < keyPoints.Length-2; i+=2)
        {
            keyPoints[i] = (keyPoints[i-1] + keyPoints[i+1]) / 2.0f;
        }
        UpdateCurve();
    }
}
