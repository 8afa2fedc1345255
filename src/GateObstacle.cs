/*
 * Slides two door transforms along their local x axis, each clamped between open and closed. An
 * input of 0 means fully open (x = ±11) and 1 means fully closed (x = ±4). OnEnable re-activates
 * both doors.
 */
using UnityEngine;

public class GateObstacle : MonoBehaviour {

    private const float openedX = 11;
    private const float closedX = 4;

    [SerializeField]
    private Transform doorLeft;
    [SerializeField]
    private Transform doorRight;

    public void SetDoorsPositions(float left, float right)
    {
        left = Mathf.Clamp(left, 0, 1);
        right = Mathf.Clamp(right, 0, 1);

        // Blends linearly, so left 0.5 gives x -7.5. The right door mirrors it with a positive x.
        doorLeft.localPosition = new Vector3((1 - left) * -openedX + left * -closedX, doorLeft.localPosition.y, doorLeft.localPosition.z);
        doorRight.localPosition = new Vector3((1 - right) * openedX + right * closedX, doorRight.localPosition.y, doorRight.localPosition.z);
    }

    void OnEnable()
    { 
        doorLeft.gameObject.SetActive(true);
        doorRight.gameObject.SetActive(true);
    }

    void Update()
    {
    }
}
