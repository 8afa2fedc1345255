/*
 * Colors the bars along a gradient from startColor to endColor; SetBars keeps the first num
 * colored and sets the rest to inactiveColor.
 */
using UnityEngine;

public class UpgradeBar : MonoBehaviour {
	
	[SerializeField] MeshRenderer[] bars;
	[SerializeField] Color startColor;
	[SerializeField] Color endColor;
	[SerializeField] Color inactiveColor;
	
	int barsCount;
	
	void Awake() {
		barsCount = bars.Length;
		
		for (int i=0; i<barsCount; i++)
			bars[i].material.color = Color.Lerp(startColor, endColor, (float)i/(barsCount-1));
		
	}

	public void SetBars(int num) {
		for (int i=0; i<barsCount; i++)
			if (i < num)
				bars[i].sharedMaterial.color = Color.Lerp(startColor, endColor, (float)i/(barsCount-1));
			else
				bars[i].sharedMaterial.color = inactiveColor;
	}
}
