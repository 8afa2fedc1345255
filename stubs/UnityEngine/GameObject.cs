// Stand-in for UnityEngine.GameObject: components, activation, tags, Find, SendMessage, old shortcuts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal Transform tr;
		internal bool self = true, asset, keep;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { Engine.objects.Add(this); }
		public GameObject(string name, params Type[] components) : this(name) { foreach (Type t in components) AddComponent(t); }
		internal GameObject(string name, bool isAsset)
		{
			m_name = name;
			asset = isAsset;
			tr = new Transform();
			tr.go = this;
			comps.Add(tr);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return tr; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && (tr.par == null || tr.par.go.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			if (self == value) return;
			self = value;
			Engine.Sync(this);
		}
		/// <summary>
		/// Any string is compared as a tag here, whereas Unity reports an error for a tag not
		/// defined in its tag list.
		/// </summary>
		public bool CompareTag(string t) { return tag == t; }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !asset)
			{
				Engine.behaviours.Add(mb);
				Engine.toStart.Add(mb);
				Engine.SyncMB(mb, activeInHierarchy);
			}
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c; return null; }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { foreach (Component c in comps) if (c.GetType().Name == type) return c; return null; }
		public Component[] GetComponents(Type type) { return comps.FindAll(c => type.IsInstanceOfType(c)).ToArray(); }
		public T[] GetComponents<T>() { return Engine.Cast<T>(GetComponents(typeof(T))); }
		public Component GetComponentInChildren(Type type)
		{
			if (!activeInHierarchy) return null;
			Component r = GetComponent(type);
			for (int i = 0; r == null && i < tr.kids.Count; i++) r = tr.kids[i].go.GetComponentInChildren(type);
			return r;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> l = new List<Component>();
			Collect(type, includeInactive, l);
			return l.ToArray();
		}
		void Collect(Type type, bool inactive, List<Component> l)
		{
			if (!inactive && !activeInHierarchy) return;
			foreach (Component c in comps) if (type.IsInstanceOfType(c)) l.Add(c);
			foreach (Transform k in tr.kids) k.go.Collect(type, inactive, l);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Engine.Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }

		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject g in Engine.Live(typeof(GameObject)))
			{
				if (g.m_name != path[0] || (path.Length > 1 && g.tr.par != null)) continue;
				if (path.Length == 1) return g;
				Transform t = g.tr.Find(path[1]);
				if (t != null && t.go.activeInHierarchy) return t.go;
			}
			return null;
		}
		/// <summary>
		/// A tag that is not defined gives null or no match here, unlike Unity, which throws for
		/// undefined tags.
		/// </summary>
		public static GameObject FindWithTag(string tag) { foreach (GameObject g in Engine.Live(typeof(GameObject))) if (g.tag == tag) return g; return null; }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject g in Engine.Live(typeof(GameObject))) if (g.tag == tag) l.Add(g);
			return l.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool got = false;
			if (!asset && !destroyed && activeInHierarchy)
				foreach (Component c in comps.ToArray())
					if (c is MonoBehaviour && !c.destroyed) got |= Engine.Call((MonoBehaviour)c, methodName, value);
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// The options argument is ignored, so no error is ever logged for a missing receiver,
			// unlike Unity with RequireReceiver.
			SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
			foreach (Transform k in tr.kids.ToArray()) k.go.BroadcastMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public Rigidbody rigidbody { get { return (Rigidbody)GetComponent(typeof(Rigidbody)); } }
		public Collider collider { get { return (Collider)GetComponent(typeof(Collider)); } }
		public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }
		public Camera camera { get { return (Camera)GetComponent(typeof(Camera)); } }
		public ParticleSystem particleSystem { get { return (ParticleSystem)GetComponent(typeof(ParticleSystem)); } }
		public ParticleEmitter particleEmitter { get { return (ParticleEmitter)GetComponent(typeof(ParticleEmitter)); } }
	}
}
