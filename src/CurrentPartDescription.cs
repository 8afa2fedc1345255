/*
 * Static shared state for the player's current track piece, which is either straight or a circular
 * arc, with helpers that test and project positions against it. SetDescript must be called for
 * each piece first: it derives the circle centre, radius, end direction and turn orientation that
 * the other methods read. Translate shifts the piece without recomputing it. UpdateDirection moves
 * forwardDir between the start and end directions as a position advances along an arc.
 */
using UnityEngine;

//Contains description of a current track of player
public static class CurrentPartDescription
{
	public static bool isCircular = false;
	public static Vector3 startPoint;
	//if Circular - startPoint is a point with starting angle (Vector3.forward by default), else - startpoint - start of a track
	public static Vector3 endPoint;
	public static Vector3 rotationCenterPoint;
	public static Quaternion forwardDir; //current direction of road
	public static Quaternion startForwardDir; // direction of road at beginning
	public static Quaternion endForwardDir; //final direction of road at end
	public static float radius;
	public static bool isCW;//to know the orientation of circular part
	
	public static void SetDescript(bool _isCircular, Vector3 _startPoint, Vector3 _endPoint, Quaternion _startForwardDir) {
		isCircular = _isCircular;
		startPoint = _startPoint;
		endPoint = _endPoint;
		startForwardDir = _startForwardDir;
		forwardDir = startForwardDir;
		if(isCircular) {
			// With the end point in the start frame, the centre lies on the local x axis at
			// d²/(2x): the circle tangent to forward at the start that passes through the end. For
			// example, a local end point of (10,0,10) gives 200/20 = 10, so the centre is at local
			// (10,0,0) and the radius is 10.
			Vector3 localEndPoint = Quaternion.Inverse(forwardDir)*(endPoint - startPoint);			
			localEndPoint = new Vector3((localEndPoint.sqrMagnitude/(2*localEndPoint.x)), 0, 0);
			radius = localEndPoint.magnitude;
			rotationCenterPoint = forwardDir*(localEndPoint) + startPoint;
			// End direction is the start direction turned by the rotation that carries the start
			// radius onto the end radius.
			endForwardDir = Quaternion.FromToRotation(startPoint - rotationCenterPoint, endPoint - rotationCenterPoint)*startForwardDir;
			isCW = Vector3.Cross(startPoint-rotationCenterPoint, endPoint-rotationCenterPoint).y>0?true:false;
		}
		else {
			endForwardDir = startForwardDir;
			rotationCenterPoint = startPoint;
		}
	}
	
	public static void Translate(Vector3 dV) {
		startPoint += dV;
		endPoint += dV;
		rotationCenterPoint += dV;
	}
	
	public static bool PointOnTrack(Vector3 p) {
		if(isCircular) {
			// On an arc, a point counts as on track while its angle from the start radius is below
			// the arc's full angle. Vector3.Angle is unsigned and at most 180, so either side of
			// the start radius matches.
			if(Vector3.Angle(p-rotationCenterPoint, startPoint-rotationCenterPoint) < Vector3.Angle(endPoint-rotationCenterPoint, startPoint-rotationCenterPoint)) {
				return true;
			}
			else {
				return false;
			}
		}
		else {
			// On a straight piece only the forward (local z) coordinates are compared, so any
			// point short of the end counts, including one behind the start.
			if((Quaternion.Inverse(forwardDir)*(p-startPoint)).z < ((Quaternion.Inverse(forwardDir)*(endPoint-startPoint)).z)) {
				return true;

			}
			else {
				return false;	
			}

		}
	}
	
	//used for collider: is the PARAMETER of track a point - bend is negative
	public static float XPosOnTrack(Vector3 position) {		
		if(isCircular) {
			Vector3 localPos = new Vector3(position.x-rotationCenterPoint.x, 0 , position.z-rotationCenterPoint.z);
			// The radial offset of the position from the circle (positive outward), expressed
			// along forwardDir's local x axis.
			return (Quaternion.Inverse(forwardDir)*(localPos-localPos.normalized*radius)).x;
		}
		else {
			return (Quaternion.Inverse(forwardDir)*(position - startPoint)).x;
		}
	}
	
	public static void UpdateDirection(Vector3 p) {
		if(!isCircular)
			return;
		// Fraction of the arc covered, using horizontal angles; e.g. 30° of a 90° arc gives 1/3,
		// so forwardDir is a third of the way to endForwardDir.
		float angle = (Vector3.Angle(Vector3.Scale(p-rotationCenterPoint, new Vector3(1, 0, 1)), Vector3.Scale(startPoint-rotationCenterPoint, new Vector3(1, 0, 1)))/
		               (Vector3.Angle(Vector3.Scale(endPoint-rotationCenterPoint, new Vector3(1, 0, 1)), Vector3.Scale(startPoint-rotationCenterPoint, new Vector3(1, 0, 1)))));
		forwardDir = Quaternion.Slerp(startForwardDir, endForwardDir, angle);
	}
	
	public static Vector3 CenteredZeroPoint(Vector3 position)
	{
		if (isCircular) {
			// On an arc this is the circle point in the position's horizontal direction, at the
			// centre's height. On a straight piece it is the projection onto the start–end line.
			return rotationCenterPoint + new Vector3((position-rotationCenterPoint).x, 0 , (position-rotationCenterPoint).z).normalized*radius;
		}
		else {
			return startPoint + Vector3.Project(position - startPoint, endPoint - startPoint);
		}
	}
}
