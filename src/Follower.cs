/*
 * Moves and turns this object so it trails a target rigidbody, easing toward the target's position
 * plus a fixed offset. Start records the starting offset and rotation and sets a distance limit of
 * 2.5 times that offset. Each FixedUpdate eases toward the offset rotated by
 * CurrentPartDescription.forwardDir. It then pulls the object back horizontally if it strays past
 * the limit, and drops it below any overhead obstacle. ResetPosition jumps straight to the goal.
 * Start must have run first, because self and offset are only set there.
 */
using UnityEngine;

public class Follower : MonoBehaviour
{

    [SerializeField]
    private Rigidbody target;

    [SerializeField]
    private Transform targetModel;

    [SerializeField]
    private float damp;

    private Transform self;
    private Vector3 offset;
    private float maxSqrDistance;
    private float maxDistance;

    private Quaternion startRotation;
    private Quaternion horisontalRotation = Quaternion.Euler(0.0f, 45.0f, 0.0f);
    private Quaternion currentHorizontalOffset = Quaternion.identity;

	// Use this for initialization
	void Start () 
	{
		self = transform;
		offset = self.position - target.position;

        startRotation = self.rotation;
        // Holds the squared limit, so an offset of length 4 gives 16 × 6.25 = 100, which is a
        // distance of 10.
        maxSqrDistance = offset.sqrMagnitude * Mathf.Pow(2.5f, 2);
        maxDistance = offset.magnitude * 2.5f;
	}

    public void ResetPosition()
    {   
       self.position = target.position + CurrentPartDescription.forwardDir * offset;
       self.rotation = CurrentPartDescription.forwardDir * startRotation;
    }

	// Update is called once per frame
	void Update () {

	}

    void FixedUpdate()
    {
     

        RaycastHit hit;
        // 1000 means no ceiling, which holds unless both upward rays hit something within 10
        // units.
        float yMax = 1000;
        // The first ray starts at this object's x and z but at the target's height. Its hit
        // distance places the ceiling 2 units below the obstacle.
        if (Physics.Raycast(new Vector3(self.position.x, target.position.y, self.position.z), Vector3.up, out hit, 10) && Physics.Raycast(target.position, Vector3.up, 10))
	    {
            yMax = target.position.y + hit.distance - 2;
        }

        // The factor 1 - damp^dt keeps easing independent of frame rate; damp 0.01 with dt 0.02
        // gives about 0.088 per step. A damp of 0 snaps at once and 1 never moves.
        self.position = Vector3.Lerp(self.position, target.position 
            + CurrentPartDescription.forwardDir*currentHorizontalOffset*offset
            , 1 -Mathf.Pow(damp, Time.deltaTime));

        if ((self.position - target.position).sqrMagnitude > maxSqrDistance)
        {
            float X, Y, Z;
            X = self.position.x - target.position.x;
            Y = self.position.y - target.position.y;
            Z = self.position.z - target.position.z;

            float modP, modR;
            // The vertical gap Y is kept and only the horizontal gap shrinks. If Y alone exceeds
            // the limit, the horizontal gap drops to about 0.03 (√0.001).
            float sqrHorizontalLimit = maxSqrDistance - Y*Y;
            if (sqrHorizontalLimit < 0)
            {
                sqrHorizontalLimit = 0.001f;
            }

            // Splits the horizontal limit in the ratio X:Z so that modP² + modR² equals it. With
            // X=3, Z=4 and limit 25 this gives modP 3 and modR 4. If X is 0, the infinite ratio
            // makes modP 0.
            modP = Mathf.Sqrt(sqrHorizontalLimit/(1 + Z*Z/(X*X))) * Mathf.Sign(X);
            modR = Mathf.Sqrt(sqrHorizontalLimit/(1 + X*X/(Z*Z))) * Mathf.Sign(Z);


          self.position = new Vector3(modP + target.position.x, Y + target.position.y, modR + target.position.z);
        }

        // Rotation eases with the same frame-rate independent factor as the position.
        self.rotation = Quaternion.Slerp(self.rotation, CurrentPartDescription.forwardDir*currentHorizontalOffset*(startRotation), 1 - Mathf.Pow(damp, Time.deltaTime));

        // The ceiling is applied last, so it overrides the distance correction above.
        if (self.position.y > yMax)
        {
            self.position = new Vector3(self.position.x, yMax, self.position.z);
        }
	}
}
