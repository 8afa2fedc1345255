// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.tr; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		/// <summary>
		/// A tag that is not defined just gives false here; Unity reports an error for it.
		/// </summary>
		public bool CompareTag(string t) { return go.tag == t; }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public Component[] GetComponents(Type type) { return go.GetComponents(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return go.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.BroadcastMessage(methodName, value, options); }

		public Renderer renderer { get { return go.renderer; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }
		public AudioSource audio { get { return go.audio; } }
		public Camera camera { get { return go.camera; } }
		public ParticleSystem particleSystem { get { return go.particleSystem; } }
		public ParticleEmitter particleEmitter { get { return go.particleEmitter; } }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				m_enabled = value;
				if (this is MonoBehaviour && !go.asset) Engine.SyncMB((MonoBehaviour)this, go.activeInHierarchy);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, on, started;
		public bool useGUILayout = true;

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			System.Reflection.MethodInfo m = Engine.Find(GetType(), methodName);
			// A name with no such method leaves m null here, so the call throws; Unity logs an
			// error instead.
			Coroutine c = StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
			c.method = methodName;
			return c;
		}
		public void StopCoroutine(string methodName) { Coroutine.Stop(c => (object)c.mb == this && c.method == methodName); }
		public void StopCoroutine(IEnumerator routine) { Coroutine.Stop(c => (object)c.mb == this && c.e == routine); }
		public void StopCoroutine(Coroutine routine) { Coroutine.Stop(c => c == routine); }
		public void StopAllCoroutines() { Coroutine.Stop(c => (object)c.mb == this); }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.invokes.Add(new Engine.Inv { mb = this, name = methodName, at = Engine.time + time, rate = repeatRate }); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => (object)i.mb == this); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => (object)i.mb == this && i.name == methodName); }
		public bool IsInvoking() { return Engine.invokes.Exists(i => (object)i.mb == this); }
		public bool IsInvoking(string methodName) { return Engine.invokes.Exists(i => (object)i.mb == this && i.name == methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
