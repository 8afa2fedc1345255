/*
 * Tints a set of model materials along a gradient for flashTime seconds, then sets them back to
 * the gradient's start colour and deactivates this object. Flash restarts the timer. On its first
 * call only, it also hides this object's renderer and collects the shared materials of the given
 * renderers; later calls keep that first set. OnDestroy also restores the start colour.
 */
using UnityEngine;
using System.Collections.Generic;

public class FullscreenFlashEffect : MonoBehaviour 
{
	public float flashTime;
	public float maxAlpha;
	public Color baseColor;
	public Gradient modelFlashGrad;

	private float currentTime;
	
	private List<MeshRenderer> modelRends;
	private List<Material> mats;
	
	// Update is called once per frame
	void Update () 
	{
		if (currentTime > flashTime)
		{
			if (mats != null)
			{
				foreach (Material m in mats)
				{
					// These are shared materials, so the tint shows on every object using them
					// until it is reset.
					m.color = modelFlashGrad.Evaluate(0);
				}
			}
			gameObject.SetActive(false);
			return;
		}
		if (mats != null)
		{
			foreach (Material m in mats)
			{
				// currentTime/flashTime runs from 0 to about 1 across the flash.
				m.color = modelFlashGrad.Evaluate(currentTime/flashTime);
			}
		}
		currentTime += Time.deltaTime;
	}

	public void Flash(List<MeshRenderer> renderers)
	{
		currentTime = 0;
		if (mats == null)
		{
			renderer.enabled = false;
			modelRends = renderers;

			mats = new List<Material>();
			foreach (Renderer rend in modelRends)
			{
				foreach (Material m in rend.sharedMaterials)
				{ 
					mats.Add(m);
				}
			}
		}
	}

	void OnDestroy()
	{
		if (mats != null)
		{
			foreach (Material m in mats)
			{
                m.color = modelFlashGrad.Evaluate(0);
			}
		}
	}
}
