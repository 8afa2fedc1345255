using UnityEngine;

public static class Bezier {
	/// <summary>
	/// Points B(t) of the quadratic curve p0, p1, p2 at t = i/n for i = first..n; first 1 leaves
	/// out p0, so joined segments do not repeat their shared point.
	/// </summary>
	public static Vector3[] QuadraticBezierPoints(Vector3 p0, Vector3 p1, Vector3 p2, int n, int first){
		Vector3[] points = new Vector3[n - first + 1];
		for (int i = first; i <= n; i++){
			float t = (float)i / n;
			float u = 1 - t;
			points[i - first] = u * u * p0 + 2 * u * t * p1 + t * t * p2;
		}
		return points;
	}
}
