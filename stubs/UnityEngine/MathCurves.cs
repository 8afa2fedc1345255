// Stand-in for UnityEngine's AnimationCurve, Keyframe, Gradient and the gradient keys (linear between keys).
using System;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] k;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public Keyframe[] keys
		{
			get { return (Keyframe[])k.Clone(); }
			set { k = (Keyframe[])(value ?? new Keyframe[0]).Clone(); Array.Sort(k, (a, b) => a.time.CompareTo(b.time)); }
		}
		public int length { get { return k.Length; } }
		public Keyframe this[int i] { get { return k[i]; } }
		public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }
		public int AddKey(Keyframe key)
		{
			var l = new System.Collections.Generic.List<Keyframe>(k);
			int i = 0;
			while (i < l.Count && l[i].time < key.time) i++;
			if (i < l.Count && l[i].time == key.time) return -1;
			l.Insert(i, key);
			k = l.ToArray();
			return i;
		}
		/// <summary>
		/// Interpolates linearly between neighbouring keys and ignores the in and out tangents,
		/// whereas Unity evaluates a curve shaped by those tangents.
		/// </summary>
		public float Evaluate(float t)
		{
			if (k.Length == 0) return 0f;
			if (t <= k[0].time) return k[0].value;
			for (int i = 1; i < k.Length; i++)
				if (t < k[i].time)
					return k[i - 1].value + (k[i].value - k[i - 1].value) * (t - k[i - 1].time) / (k[i].time - k[i - 1].time);
			return k[k.Length - 1].value;
		}
	}

	public struct GradientColorKey
	{
		public Color color;
		public float time;
		public GradientColorKey(Color col, float time) { color = col; this.time = time; }
	}

	public struct GradientAlphaKey
	{
		public float alpha, time;
		public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
	}

	[Serializable]
	public class Gradient
	{
		GradientColorKey[] c = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		GradientAlphaKey[] a = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
		public GradientColorKey[] colorKeys
		{
			get { return (GradientColorKey[])c.Clone(); }
			set { c = (GradientColorKey[])value.Clone(); Array.Sort(c, (p, q) => p.time.CompareTo(q.time)); }
		}
		public GradientAlphaKey[] alphaKeys
		{
			get { return (GradientAlphaKey[])a.Clone(); }
			set { a = (GradientAlphaKey[])value.Clone(); Array.Sort(a, (p, q) => p.time.CompareTo(q.time)); }
		}
		public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }
		public Color Evaluate(float t)
		{
			t = Mathf.Clamp01(t);
			Color col = Color.white;
			if (c.Length > 0)
			{
				col = c[c.Length - 1].color;
				if (t <= c[0].time) col = c[0].color;
				else
					for (int i = 1; i < c.Length; i++)
						if (t < c[i].time) { col = Color.Lerp(c[i - 1].color, c[i].color, (t - c[i - 1].time) / (c[i].time - c[i - 1].time)); break; }
			}
			float al = 1f;
			if (a.Length > 0)
			{
				al = a[a.Length - 1].alpha;
				if (t <= a[0].time) al = a[0].alpha;
				else
					for (int i = 1; i < a.Length; i++)
						if (t < a[i].time) { al = Mathf.Lerp(a[i - 1].alpha, a[i].alpha, (t - a[i - 1].time) / (a[i].time - a[i - 1].time)); break; }
			}
			col.a = al;
			return col;
		}
	}
}
