// Stand-in for Unity's object model (Object, Component, Behaviour, MonoBehaviour, ScriptableObject): components live on
// GameObjects, messages are called by name as Unity does, a destroyed object compares equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private static int NextId = 1;
		private readonly int Id = NextId++;
		internal bool Destroyed;
		private string ObjName;

		public virtual string name { get { return ObjName; } set { ObjName = value; } }

		public int GetInstanceID() { return Id; }
		public override int GetHashCode() { return Id; }
		/// <summary>
		/// Compares by reference only, so a destroyed object is not Equals(null) here, unlike
		/// Unity, where Equals treats a destroyed object as null just as == does.
		/// </summary>
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.Destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) { return IsNull(a) && IsNull(b); }
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj)) { EngineHost.QueueDestroy(obj, t); }
		}
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) { EngineHost.DestroyNow(obj); } }

		public static Object Instantiate(Object original) { return EngineHost.Clone(original, null, false, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return EngineHost.Clone(original, null, false, position, rotation);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			return EngineHost.Clone(original, parent, true, position, rotation);
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation, parent);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}
		/// <summary>
		/// Only components of active GameObjects are searched, so asking for GameObject or
		/// ScriptableObject always gives an empty array here, unlike Unity, which returns the
		/// active GameObjects or the loaded ScriptableObjects.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in EngineHost.LiveObjects())
			{
				if (!go.activeInHierarchy) { continue; }
				foreach (Component c in go.Components)
				{
					if (c is T t && (!(c is Behaviour b) || b.enabled)) { found.Add(t); }
				}
			}
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject Owner;

		public GameObject gameObject { get { return Owner; } }
		public Transform transform { get { return Owner.transform; } }
		public string tag { get { return Owner.tag; } set { Owner.tag = value; } }
		public override string name { get { return Owner.name; } set { Owner.name = value; } }

		public bool CompareTag(string t) { return Owner.CompareTag(t); }
		public T GetComponent<T>() { return Owner.GetComponent<T>(); }
		public T[] GetComponents<T>() { return Owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return Owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return Owner.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		private bool IsEnabled = true;

		public bool enabled
		{
			get { return IsEnabled; }
			set
			{
				if (IsEnabled == value) { return; }
				IsEnabled = value;
				if (Owner != null && Owner.activeInHierarchy && !Owner.IsAsset && Awoken)
				{
					EngineHost.Send(this, value ? "OnEnable" : "OnDisable");
				}
			}
		}
		public bool isActiveAndEnabled { get { return IsEnabled && Owner != null && Owner.activeInHierarchy; } }

		internal bool Awoken;
		internal bool Started;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartRoutine(this, routine); }
		public Coroutine StartCoroutine(string methodName)
		{
			Coroutine co = StartCoroutine((IEnumerator)EngineHost.FindMessage(GetType(), methodName).Invoke(this, null));
			co.MethodName = methodName;
			return co;
		}
		public void StopCoroutine(string methodName) { EngineHost.StopRoutine(this, null, null, methodName); }
		public void StopCoroutine(IEnumerator routine) { EngineHost.StopRoutine(this, null, routine); }
		public void StopAllCoroutines() { EngineHost.StopRoutine(this, null, null); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			// Unity leaves the name of an instance made this way empty; this stub names it after
			// its class.
			so.name = type.Name;
			EngineHost.Send(so, "Awake");
			EngineHost.Send(so, "OnEnable");
			return so;
		}
	}
}

namespace UnityEngine
{
	/// <summary>AddComponent adds the components a class requires first.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
