/*
 * Animates a TextMesh over animTime seconds: it moves from startPos at speed and lerps character
 * size and colour from start to end values. swAnimEnd is set once the time has passed. OnEnable
 * resets time and position, so re-enabling replays the animation.
 */
using UnityEngine;

public class FlyingText : MonoBehaviour {
	public float animTime;
	public float startSize;
	public float endSize;
	public Color startColor;
	public Color endColor;
	public Vector3 speed;
	public Vector3 startPos;
	public float time;
	//Time is normalized for animTime
	public bool swAnimEnd;
	Transform self;
	TextMesh txtMesh;
	// Use this for initialization
	void Start () {
		self = transform;
		txtMesh = GetComponent<TextMesh>();
		time = 0;
	}
	
	
	void Reset()
	{
		time = 0;
		// OnEnable runs before Start, so self is still null the first time.
		if (self != null) {
						self.position = startPos;
				}
		swAnimEnd = false;
	}
	
	void OnEnable()
	{
		Reset();
	}
	// Update is called once per frame
	void Update () {
		txtMesh.characterSize = Mathf.Lerp(startSize, endSize, time/animTime);
		self.position = startPos + time*speed;
		renderer.material.color =  Color.Lerp(startColor, endColor, time/animTime);
		// Size and colour stop at their end values once time passes animTime because the lerps
		// clamp, but the position keeps moving.
		time += Time.deltaTime;
		if(time > animTime) {
			swAnimEnd = true;
		}
	}
}
