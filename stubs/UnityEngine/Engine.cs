// Stand-in for Unity's player loop: object lists, messages, activation, destruction, cloning, scenes, frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal class Inv { public MonoBehaviour mb; public string name; public double at; public float rate; }

		internal static List<GameObject> objects = new List<GameObject>(), assets = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>(), toStart = new List<MonoBehaviour>();
		internal static List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		internal static List<Inv> invokes = new List<Inv>();
		internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static int level = -1, pendingLevel = -1;
		internal static double time, realTime, fixedTime, levelTime;
		internal static bool quit, quitSent, loading;
		static Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		internal static T[] Cast<T>(Component[] a) { T[] r = new T[a.Length]; for (int i = 0; i < a.Length; i++) r[i] = (T)(object)a[i]; return r; }

		// Active scene objects (and their components) of the given type, in creation order.
		internal static IEnumerable<Object> Live(Type type)
		{
			for (int i = 0; i < objects.Count; i++)
			{
				GameObject g = objects[i];
				if (g.destroyed || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				for (int j = 0; j < g.comps.Count; j++) if (type.IsInstanceOfType(g.comps[j])) yield return g.comps[j];
			}
		}

		// Messages: a method found by name on the script or its bases (private too), with 0 or 1 parameter.
		internal static MethodInfo Find(Type t, string name)
		{
			Dictionary<string, MethodInfo> d;
			MethodInfo m;
			if (!methods.TryGetValue(t, out d)) methods[t] = d = new Dictionary<string, MethodInfo>();
			if (d.TryGetValue(name, out m)) return m;
			for (Type b = t; m == null && b != null && b != typeof(MonoBehaviour); b = b.BaseType)
				foreach (MethodInfo x in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length <= 1 && (m == null || x.GetParameters().Length == 1)) m = x;
			return d[name] = m;
		}
		internal static bool Call(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = Find(mb.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] a = null;
			if (ps.Length == 1) a = new[] { arg == null && ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : arg };
			try
			{
				IEnumerator e = m.Invoke(mb, a) as IEnumerator;
				if (e != null) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
			return true;
		}
		static void CallAll(string name, bool startedOnly = true, object arg = null)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.on && !mb.destroyed && (mb.started || !startedOnly)) Call(mb, name, arg);
		}
		internal static void SendAll(string name, object arg = null) { CallAll(name, false, arg); }

		// Brings Awake/OnEnable/OnDisable of a hierarchy in line with its activation.
		internal static void Sync(GameObject g)
		{
			if (g.destroyed || g.asset) return;
			bool act = g.activeInHierarchy;
			foreach (Component c in g.comps.ToArray())
				if (c is MonoBehaviour)
				{
					SyncMB((MonoBehaviour)c, act);
					if (!act) Coroutine.Stop(k => (object)k.mb == c);
				}
			foreach (Transform k in g.tr.kids.ToArray()) Sync(k.go);
		}
		internal static void SyncMB(MonoBehaviour mb, bool act)
		{
			if (mb.destroyed || loading) return;
			if (act && !mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
				if (mb.destroyed) return;
				act = mb.go.activeInHierarchy;
			}
			bool want = act && mb.m_enabled;
			if (want == mb.on) return;
			mb.on = want;
			Call(mb, want ? "OnEnable" : "OnDisable");
		}

		internal static void MakeAsset(GameObject g)
		{
			g.asset = true;
			objects.Remove(g);
			assets.Add(g);
			foreach (Component c in g.comps) behaviours.Remove(c as MonoBehaviour);
			foreach (Transform k in g.tr.kids) MakeAsset(k.go);
		}

		/// <summary>
		/// Destroying a Transform here destroys its whole GameObject; Unity refuses and logs an
		/// error instead.
		/// </summary>
		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			GameObject g = o as GameObject;
			Component c = o as Component;
			if (g != null)
			{
				foreach (Transform k in g.tr.kids.ToArray()) DestroyNow(k.go);
				for (int i = g.comps.Count - 1; i >= 0; i--) Kill(g.comps[i]);
				g.destroyed = true;
				if (g.tr.par != null) g.tr.par.kids.Remove(g.tr);
				objects.Remove(g);
			}
			else if (c is Transform) DestroyNow(c.go);
			else if (c != null) { Kill(c); c.go.comps.Remove(c); }
			else o.destroyed = true;
		}
		static void Kill(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !c.go.asset)
			{
				if (mb.on) { mb.on = false; Call(mb, "OnDisable"); }
				if (mb.awoken) Call(mb, "OnDestroy");
				Coroutine.Stop(k => (object)k.mb == mb);
				invokes.RemoveAll(i => (object)i.mb == mb);
			}
			c.destroyed = true;
		}

		// Instantiate: clones the hierarchy, copies fields, re-points references inside it, then wakes it.
		internal static Object Clone(Object orig, Vector3? pos, Quaternion? rot)
		{
			GameObject src = orig as GameObject ?? (orig is Component ? ((Component)orig).go : null);
			if (src == null) { Object r = orig.CloneRaw(); r.m_name = orig.m_name + "(Clone)"; return r; }
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<Component> pairs = new List<Component>();
			GameObject root = CloneGO(src, null, map, pairs);
			for (int i = 0; i < pairs.Count; i += 2) CopyFields(pairs[i], pairs[i + 1], map);
			root.m_name = src.m_name + "(Clone)";
			root.tr.lp = pos ?? src.tr.position;
			root.tr.lr = rot ?? src.tr.rotation;
			Register(root);
			Sync(root);
			return (Object)map[orig];
		}
		static GameObject CloneGO(GameObject s, Transform parent, Dictionary<object, object> map, List<Component> pairs)
		{
			GameObject d = new GameObject(s.m_name, true);
			d.tag = s.tag;
			d.layer = s.layer;
			d.self = s.self;
			d.tr.lp = s.tr.lp;
			d.tr.lr = s.tr.lr;
			d.tr.ls = s.tr.ls;
			map[s] = d;
			map[s.tr] = d.tr;
			if (parent != null) { d.tr.par = parent; parent.kids.Add(d.tr); }
			foreach (Component c in s.comps)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = d;
				d.comps.Add(n);
				map[c] = n;
				pairs.Add(c);
				pairs.Add(n);
			}
			foreach (Transform k in s.tr.kids) CloneGO(k.go, d.tr, map, pairs);
			return d;
		}
		static void Register(GameObject g)
		{
			g.asset = false;
			objects.Add(g);
			foreach (Component c in g.comps)
				if (c is MonoBehaviour) { behaviours.Add((MonoBehaviour)c); toStart.Add((MonoBehaviour)c); }
			foreach (Transform k in g.tr.kids) Register(k.go);
		}
		// Engine components: every field below Component; scripts: public and [SerializeField] fields of serializable types.
		static void CopyFields(object s, object d, Dictionary<object, object> map)
		{
			bool all = s is Component && !(s is MonoBehaviour);
			for (Type t = s.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && (all || t == typeof(Behaviour) || ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Ser(f.FieldType))))
						f.SetValue(d, Copy(f.GetValue(s), map, !all));
			}
		}
		static bool Ser(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Ser(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Ser(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.Namespace == "UnityEngine" || (t.IsSerializable && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t));
		}
		static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static object Copy(object v, Dictionary<object, object> map, bool deep)
		{
			object m;
			if (v == null || v is string) return v;
			if (v is Object) return map.TryGetValue(v, out m) ? m : v;
			Type t = v.GetType();
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				if (!t.GetElementType().IsValueType) for (int i = 0; i < a.Length; i++) a.SetValue(Copy(a.GetValue(i), map, deep), i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) l.Add(Copy(x, map, deep));
				return l;
			}
			// A nested serializable class is copied field by field, keeping its runtime type, and
			// a null one stays null; Unity's serializer would build an instance of the field's
			// declared type instead.
			if (deep && t.IsClass && Ser(t) && t.Namespace != "UnityEngine")
			{
				object n = memberwise.Invoke(v, null);
				CopyFields(v, n, map);
				return n;
			}
			return v;
		}

		// Scenes.
		internal static void LoadLevel(int index)
		{
			foreach (GameObject g in objects.ToArray())
				if (g.tr.par == null && !g.keep) DestroyNow(g);
			behaviours.RemoveAll(b => b.destroyed);
			toStart.RemoveAll(b => b.destroyed);
			destroyQueue.RemoveAll(p => !p.Key);
			level = index;
			pendingLevel = -1;
			levelTime = 0;
			// As a scene loads, every object's fields are set before any Awake / OnEnable runs.
			loading = true;
			try { scenes[index].Value(); }
			finally { loading = false; }
			// No OnLevelWasLoaded is sent after the load, unlike Unity.
			foreach (GameObject g in objects.ToArray())
				if (g.tr.par == null) Sync(g);
		}

		static void RunStarts()
		{
			while (true)
			{
				List<MonoBehaviour> now = toStart.FindAll(b => b.on && !b.destroyed);
				if (now.Count == 0) return;
				foreach (MonoBehaviour b in now)
					if (b.on && !b.destroyed && !b.started) { b.started = true; Call(b, "Start"); }
				toStart.RemoveAll(b => b.started || b.destroyed);
			}
		}

		internal static void Frame()
		{
			// Each frame moves on by the fixed StandIn.FrameTime, not by measured wall-clock time
			// as in Unity.
			float dt = StandIn.FrameTime;
			realTime += dt;
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			time += Time.deltaTime;
			levelTime += Time.deltaTime;
			Time.frameCount++;
			Input.BeginFrame();
			RunStarts();
			while (Time.timeScale > 0 && Time.fixedDeltaTime > 0 && fixedTime + Time.fixedDeltaTime <= time + 1e-6)
			{
				fixedTime += Time.fixedDeltaTime;
				float keep = Time.deltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				CallAll("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
				Time.deltaTime = keep;
				RunStarts();
			}
			// Only OnMouseDown is sent, to the first collider under the pointer; Unity also sends
			// OnMouseUp, OnMouseEnter, OnMouseOver and the rest.
			if (Input.GetMouseButtonDown(0) && Camera.main != null)
			{
				RaycastHit hit;
				if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
					hit.collider.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
			}
			RunStarts();
			CallAll("Update");
			Coroutine.Resume(false);
			foreach (Inv i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || i.at > time) continue;
				if (i.rate < 0) invokes.Remove(i); else i.at += Math.Max(i.rate, 1e-4);
				if (!i.mb.destroyed && !i.mb.go.asset) Call(i.mb, i.name);
			}
			CallAll("LateUpdate");
			GUI.texts.Clear();
			foreach (Event e in Input.GuiEvents())
			{
				Event.current = e;
				CallAll("OnGUI");
			}
			Event.current = null;
			Coroutine.Resume(true);
			foreach (KeyValuePair<Object, double> p in destroyQueue.ToArray())
				if (p.Value <= time + 1e-6) { destroyQueue.Remove(p); DestroyNow(p.Key); }
			if (pendingLevel >= 0) LoadLevel(pendingLevel);
			behaviours.RemoveAll(b => b.destroyed);
			// Quit sends only OnApplicationQuit; the objects are not torn down, so OnDisable and
			// OnDestroy do not follow as they do in Unity.
			if (quit && !quitSent) { quitSent = true; SendAll("OnApplicationQuit"); }
		}
	}
}
