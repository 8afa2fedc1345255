/*
 * Blends a colour through colors as the CharacterControl's distance grows, writing it to mat each
 * frame. A pulsing version scaled by brightness goes to blinkingMat. distances[k] is how far the
 * blend from colors[k] to the next colour lasts, and both lists wrap around.
 */
using UnityEngine;

public class ColorChanger : MonoBehaviour {
	[SerializeField] Color[] colors;
	[SerializeField] float[] distances;
	[SerializeField] Material mat;
	[SerializeField] Material blinkingMat;
	[SerializeField] float blinkMin;
	[SerializeField] float blinkMax;
	CharacterControl characterControlScript;
	public Color col;
	int ind;
	int nextInd;
	int count;
	float distCounter;
	float prevDist;
	int prev10kmCounter;
	float timer;
	// Use this for initialization
	void Start () {
		prev10kmCounter = 0;
		ind = 0;
		distCounter = 0;
		prevDist = 0;
		count = colors.Length;
		if(count > 1) {
			nextInd = 1;
		}
		else {
			nextInd = 0;
		}
		characterControlScript = FindObjectOfType(typeof(CharacterControl)) as CharacterControl; 
	}
	
	// Update is called once per frame
	void Update () {
		if(prev10kmCounter != characterControlScript.distance10km){
			// Adding 10000 keeps the counter continuous when distanceTraveled falls back by 10000;
			// e.g. going from 9990 to 5 still adds 15.
			distCounter += 10000 + characterControlScript.distanceTraveled - prevDist;
			prevDist = characterControlScript.distanceTraveled;
			prev10kmCounter = characterControlScript.distance10km;
		}
		else {
			distCounter += characterControlScript.distanceTraveled - prevDist;
			prevDist = characterControlScript.distanceTraveled;
		}
		// Leftover distance carries into the next colour, so one large step can advance several
		// colours; e.g. distances 100, 200 and distCounter 250 at ind 0 end at ind 1 with 150.
		while(distCounter > distances[ind]) {
			distCounter -= distances[ind];
			ind = (ind+1)%count;
			nextInd = (ind+1)%count;
		}
		// Sine ease: the weight goes from 0 at distCounter 0 to 1 at distances[ind], passing 0.5
		// at the midpoint.
		col = Color.Lerp(colors[ind], colors[nextInd], 0.5f+0.5f*Mathf.Sin(Mathf.PI/2*(2*distCounter/distances[ind]-1)));
		float max = Mathf.Max(new float[]{col.r, col.b, col.g});
		//Blinking color
		timer += Time.deltaTime;
		while(timer > 1) {
			timer -= 1;
		}
		// blinkingLevel swings between blinkMin and blinkMax once per second. Dividing by the
		// largest channel rescales col so its brightest channel equals that level.
		float blinkingLevel = blinkMin + (blinkMax-blinkMin)/2*(1+Mathf.Sin(2*timer*Mathf.PI));
		Color blinkingColor = new Color(col.r*blinkingLevel/max, col.g*blinkingLevel/max, col.b*blinkingLevel/max);
		mat.color = col;
		blinkingMat.color = blinkingColor;
	}
}
