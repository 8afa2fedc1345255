/*
 * Generates a band-shaped mesh that follows a circular arc in the horizontal plane. UpdateCurve
 * samples points along the arc around center. CreateMesh then turns each point into a top surface,
 * an outer wall, an inner wall and a bottom, all reaching down to zeroHeight, and closes both ends
 * with caps. OnEnable and Reset both call UpdateCurve, and it runs in the editor too. The
 * component owns the generated mesh: the mesh is destroyed before each rebuild and, in the editor,
 * on disable. It is also handed to a MeshCollider if one was present at enable.
 */
using UnityEngine;
using System.Collections.Generic;

// Build a circular arc piece by piece
[ExecuteInEditMode]
[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class CircularArc : MonoBehaviour {
	/// <summary>
	/// Pivot of the arc. Only its x and z set the radius, but its y is used for the width offset
	/// direction and the top-surface normals.
	/// </summary>
	public Vector3 center;
	public Vector3 startPoint;
	/// <summary>
	/// Sweep in degrees around the vertical axis; the sign sets the turning direction and the
	/// absolute value the arc length.
	/// </summary>
	public float angle;
	/// <summary>
	/// UpdateCurve clamps this to at least 0.01.
	/// </summary>
	public float dS = 4; //max segment length
	public float arcWidth = 3;
	/// <summary>
	/// Height that the walls, bottom and end caps reach down to.
	/// </summary>
	public float zeroHeight;

	/// <summary>
	/// Arc samples from UpdateCurve; CreateMesh reads them, so UpdateCurve must run first.
	/// </summary>
	private Vector3[] points;
    private float radius;
	private Mesh mesh;
	private Transform self;
	/// <summary>
	/// Checked only in OnEnable, so a MeshCollider added later gets no mesh until the component is
	/// re-enabled.
	/// </summary>
	private bool hasMeshCollider;


    /// <summary>
    /// Метод пересчитывает участки Арки.
    /// </summary>
	public void UpdateCurve()
	{
		var pointList = new List<Vector3>();
	    // Radius is measured in the XZ plane only, ignoring any height difference between center
	    // and startPoint.
	    radius = new Vector3(center.x - startPoint.x, 0, center.z - startPoint.z).magnitude;
        
        // Keeps the segment count finite, since a zero or negative dS would make n infinite or
        // negative.
        if (dS < 0.01)
        dS = 0.01f;
        // n is the arc length divided by dS, rounded up, so no segment exceeds dS; e.g. radius 10,
        // angle 90, dS 4 gives 15.71 / 4, so n = 4.
        int n = Mathf.CeilToInt(2*Mathf.PI*radius * Mathf.Abs(angle) / (360 * dS));
        pointList.Add(startPoint);

        // Point i sits at i·angle/n degrees; with n = 4 and angle 90 that is 22.5, 45, 67.5 and
        // 90, giving n+1 points in all. Rotating around Vector3.up keeps every point at
        // startPoint's height. If n is 0 (zero radius or angle), only startPoint is stored.
        for (int i = 1; i < n+1; i++)
        {
            Quaternion rot = Quaternion.AngleAxis(i * angle / n, Vector3.up);
            pointList.Add(rot * (startPoint - center) + center);
        }
        points = pointList.ToArray();
		
		CreateMesh();
	}

	void OnEnable(){
		self = transform;
		hasMeshCollider = GetComponent<MeshCollider>() == null ? false : true;
		UpdateCurve();
	}
	
	void OnDisable()
	{
		// In the editor the generated mesh is detached and destroyed, and OnEnable builds a new
		// one later.
		if (Application.isEditor) {
			GetComponent<MeshFilter>().mesh = null;
			DestroyImmediate(mesh);
		}
    } 

    void Reset()
    {
        UpdateCurve();
    }
	
	public void CreateMesh()
	{
		// Eight vertices per point (two for each of the top, outer wall, inner wall and bottom
		// strips) plus four per end cap; e.g. 5 points give 48 vertices.
		var vertices = new Vector3[points.Length*2*4+8];
		var normals = new Vector3[points.Length*2*4+8];
		var uvs = new Vector2[points.Length*2*4+8];
		// Each of the four strips has two triangles per segment between neighbouring points, so 24
		// indices per segment, plus 6 per end cap; 5 points give 4·24 + 12 = 108.
		int[] triangles = new int[(points.Length-1)*2*4*3+12];
		// Add required components (if it doesn't exist)
		if (GetComponent<MeshFilter>() == null)
			gameObject.AddComponent<MeshFilter>();
		if (GetComponent<MeshRenderer>() == null)
			gameObject.AddComponent<MeshRenderer>();

		// Reset the mesh   
		if (mesh != null) DestroyImmediate(mesh);
		GetComponent<MeshFilter>().mesh = mesh = new Mesh();
		mesh.Clear();
		mesh.name = "Arc";

		// Calculate vertice values
		for (int i = 0; i < points.Length; i++) {
			// Top strip: the even index is the outer edge and the odd index the inner edge, each
			// half the width from the arc line along the direction away from center.
			vertices[i*2] = points[i] + (points[i]-center).normalized*arcWidth/2;
			vertices[i*2+1] = points[i] - (points[i]-center).normalized*arcWidth/2;
			// UVs run only from 0 to 1 across the width; v is always 0, so a texture does not vary
			// along the arc.
			uvs[i*2] = Vector2.zero;
			uvs[i*2+1] = Vector2.right;
			// A point at center's height gets a flat upward normal. Otherwise the normal is
			// perpendicular to point − center with a non-negative y component, and both edge
			// vertices share it.
			if(Mathf.Abs(points[i].y-center.y) < 0.001f) {
				normals[i*2] = Vector3.up;
				normals[i*2+1] = Vector3.up;
			}
			else {
				normals[i*2] = Mathf.Sign(points[i].y-center.y)*(center-points[i] +Vector3.up*(points[i]-center).sqrMagnitude/(points[i].y-center.y)).normalized;
				normals[i*2+1] = normals[i*2];
			}
			
			// Outer wall strip: the even vertex is the outer edge dropped to zeroHeight, the odd
			// vertex is the outer top edge, and the normal points horizontally outward.
			vertices[(i+points.Length)*2] = new Vector3(vertices[i*2].x, zeroHeight, vertices[i*2].z);
            vertices[(i + points.Length) * 2 + 1] = vertices[i * 2];
			normals[(i+points.Length)*2] = (new Vector3((points[i]-center).x, 0, (points[i]-center).z)).normalized;
            normals[(i + points.Length) * 2 + 1] = normals[(i + points.Length) * 2];
            uvs[(i + points.Length) * 2] = Vector2.zero;
			uvs[(i+points.Length)*2+1] = Vector2.right;
			
			// Inner wall strip runs from the inner top edge down to zeroHeight, with its normal
			// pointing horizontally toward center.
			vertices[(i+2*points.Length)*2] = vertices[i*2+1];
			vertices[(i+2*points.Length)*2+1] = new Vector3(vertices[i*2+1].x, zeroHeight, vertices[i*2+1].z);
			normals[(i+2*points.Length)*2] = (new Vector3((-points[i]+center).x, 0, (-points[i]+center).z)).normalized;
            normals[(i + 2 * points.Length) * 2 + 1] = normals[(i + 2 * points.Length) * 2];
            uvs[(i + 2 * points.Length) * 2] = Vector2.zero;
			uvs[(i+2*points.Length)*2+1] = Vector2.right;
			
			// Bottom strip reuses the inner and outer ground vertices with a downward normal.
			// Vertices are duplicated per strip so each face keeps its own normal and the edges
			// stay hard.
			vertices[(i+3*points.Length)*2] = vertices[(i+2*points.Length)*2+1];
            vertices[(i + 3 * points.Length) * 2 + 1] = vertices[(i + points.Length) * 2];
            normals[(i + 3 * points.Length) * 2] = Vector3.down;
            normals[(i + 3 * points.Length) * 2 + 1] = normals[(i + 3 * points.Length) * 2];
            uvs[(i + 3 * points.Length) * 2] = Vector2.zero;
			uvs[(i+3*points.Length)*2+1] = Vector2.right;
			
			// Only a point with a following neighbour starts a segment.
			if(i < points.Length-1) {
					for(int j=0; j<4; j++) 
						{
                        // Strip j's quad uses base = (i + j·points.Length)·2: the pair at point i
                        // is base and base+1, and the pair at point i+1 is base+2 and base+3. The
                        // quad is split into triangles (base, base+3, base+1) and (base, base+2,
                        // base+3), and each strip fills its own block of (points.Length − 1)·6
                        // indices.
                        triangles[(i+j*(points.Length-1))*6] = (i+j*points.Length)*2;
                        triangles[(i+j*(points.Length-1))*6+1] = (i+j*points.Length)*2+3;
                        triangles[(i+j*(points.Length-1))*6+2] = (i+j*points.Length)*2+1;
                        triangles[(i+j*(points.Length-1))*6+3] = (i+j*points.Length)*2;
                        triangles[(i+j*(points.Length-1))*6+4] = (i+j*points.Length)*2+2;
                        triangles[(i+j*(points.Length-1))*6+5] = (i+j*points.Length)*2+3;
                    }
                }
		}
		
		// Start cap: the first point's two top edge vertices and their copies at zeroHeight, with
		// a normal taken from the cross product of two cap edges.
		vertices[points.Length*2*4] = vertices[0];
		vertices[points.Length*2*4+1] = vertices[1];
		vertices[points.Length*2*4+2] = vertices[0] + new Vector3(0,zeroHeight-vertices[0].y,0);
        vertices[points.Length * 2 * 4 + 3] = vertices[1] + new Vector3(0, zeroHeight - vertices[1].y, 0);
		normals[points.Length*2*4] = Vector3.Cross((vertices[points.Length*2*4+1]-vertices[points.Length*2*4]),(vertices[points.Length*2*4+2]-vertices[points.Length*2*4])).normalized;
        normals[points.Length * 2 * 4 + 1] = normals[points.Length * 2 * 4];
        normals[points.Length * 2 * 4 + 2] = normals[points.Length * 2 * 4];
        normals[points.Length * 2 * 4 + 3] = normals[points.Length * 2 * 4];
        uvs[points.Length*2*4] = Vector2.zero;
		uvs[points.Length*2*4+1] = Vector2.right;
        uvs[points.Length * 2 * 4 + 2] = Vector2.zero;
        uvs[points.Length * 2 * 4 + 3] = Vector2.right;
        triangles[(points.Length-1)*2*4*3] = points.Length*2*4+2;
		triangles[(points.Length-1)*2*4*3+1] = points.Length*2*4;
		triangles[(points.Length-1)*2*4*3+2] = points.Length*2*4+1;
		triangles[(points.Length-1)*2*4*3+3] = points.Length*2*4+2;
		triangles[(points.Length-1)*2*4*3+4] = points.Length*2*4+1;
		triangles[(points.Length-1)*2*4*3+5] = points.Length*2*4+3;
		
		// End cap at the last point. Its cross product and triangle winding are reversed from the
		// start cap, so it faces the opposite way.
		vertices[points.Length*2*4+4] = vertices[(points.Length-1)*2];
		vertices[points.Length*2*4+5] = vertices[(points.Length-1)*2+1];
		vertices[points.Length*2*4+6] = vertices[(points.Length-1)*2] + new Vector3(0, zeroHeight-vertices[(points.Length-1)*2].y, 0);
		vertices[points.Length*2*4+7] = vertices[(points.Length-1)*2+1] + new Vector3(0, zeroHeight-vertices[(points.Length-1)*2+1].y, 0);
		normals[points.Length*2*4+4] = Vector3.Cross((vertices[points.Length*2*4+5]-vertices[points.Length*2*4+4]),(vertices[points.Length*2*4+4]-vertices[points.Length*2*4+6])).normalized;
        normals[points.Length * 2 * 4 + 5] = normals[points.Length * 2 * 4 + 4];
        normals[points.Length * 2 * 4 + 6] = normals[points.Length * 2 * 4 + 4];
        normals[points.Length * 2 * 4 + 7] = normals[points.Length * 2 * 4 + 4];
        uvs[points.Length*2*4+4] = Vector2.zero;
		uvs[points.Length*2*4+5] = Vector2.right;
        uvs[points.Length * 2 * 4 + 6] = Vector2.zero;
        uvs[points.Length * 2 * 4 + 7] = Vector2.right;
        triangles[(points.Length-1)*2*4*3+6] = points.Length*2*4+6;
		triangles[(points.Length-1)*2*4*3+7] = points.Length*2*4+5;
		triangles[(points.Length-1)*2*4*3+8] = points.Length*2*4+4;
		triangles[(points.Length-1)*2*4*3+9] = points.Length*2*4+6;
		triangles[(points.Length-1)*2*4*3+10] = points.Length*2*4+7;
		triangles[(points.Length-1)*2*4*3+11] = points.Length*2*4+5;

		// Normals are assigned directly rather than recalculated; only the bounds are recomputed.
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		mesh.uv = uvs;
        mesh.normals = normals;
        mesh.RecalculateBounds();
		if(hasMeshCollider)
			GetComponent<MeshCollider>().sharedMesh = mesh;

	}
}
