// Stand-in for Unity's player loop: the scene's objects, message calls by name, Instantiate's deep copy, deferred
// Destroy and coroutines. A host (the example, a test) runs frames with EngineHost.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		private const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private static readonly List<GameObject> Scene = new List<GameObject>();
		private static readonly List<Coroutine> Routines = new List<Coroutine>();
		private static readonly List<KeyValuePair<Object, float>> Doomed = new List<KeyValuePair<Object, float>>();
		private static readonly Dictionary<string, MethodInfo> Methods = new Dictionary<string, MethodInfo>();
		internal static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
		internal static bool MakingPrefab;

		/// <summary>Exceptions thrown by the game's messages and coroutines (Unity logs them and goes on).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		//---------------------------------------------------------------------------------------------------------
		// Host entries

		/// <summary>A prefab as the editor holds one: it runs nothing until instantiated; with a path, Resources.Load finds it.</summary>
		public static GameObject Prefab(string name, string resourcePath = null, params Type[] components)
		{
			MakingPrefab = true;
			try
			{
				GameObject go = new GameObject(name, components);
				if (resourcePath != null) { Assets[resourcePath] = go; }
				return go;
			}
			finally { MakingPrefab = false; }
		}

		/// <summary>Registers an asset (a prefab, a ScriptableObject) under a Resources path.</summary>
		public static void RegisterResource(string path, Object asset) { Assets[path] = asset; }

		/// <summary>Runs one frame: Start, FixedUpdate, Update, coroutines, LateUpdate, end of frame, destroys.</summary>
		public static void Frame(float dt = 1f / 60f)
		{
			Time.Advance(dt);
			RunStarts();
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				Time.InFixedStep = true;
				Broadcast("FixedUpdate");
				StepRoutines(typeof(WaitForFixedUpdate));
				Time.InFixedStep = false;
			}
			Broadcast("Update");
			StepRoutines(null);
			Broadcast("LateUpdate");
			StepRoutines(typeof(WaitForEndOfFrame));
			RunDestroys();
			Input.EndFrame();
		}

		public static void Frames(int count, float dt = 1f / 60f)
		{
			for (int i = 0; i < count; i++) { Frame(dt); }
		}

		/// <summary>Quits as Unity does: OnApplicationQuit to every live behaviour, then PlayerPrefs are saved.</summary>
		public static void Quit()
		{
			Broadcast("OnApplicationQuit");
			PlayerPrefs.Save();
		}

		/// <summary>Empties the scene, the assets, coroutines, invokes and time (between tests).</summary>
		public static void Reset()
		{
			foreach (GameObject go in Scene.ToArray()) { go.Destroyed = true; foreach (Component c in go.Components) { c.Destroyed = true; } }
			Scene.Clear();
			Routines.Clear();
			Doomed.Clear();
			Assets.Clear();
			Exceptions.Clear();
			Time.ResetClock();
			Application.LastUrl = null;
			Application.QuitRequested = false;
			SceneManagement.SceneManager.LastLoaded = null;
		}

		//---------------------------------------------------------------------------------------------------------
		// Scene and messages

		internal static void Register(GameObject go) { Scene.Add(go); }
		internal static IEnumerable<GameObject> LiveObjects() { return Scene.Where(g => !g.Destroyed).ToArray(); }

		private static IEnumerable<MonoBehaviour> Running()
		{
			foreach (GameObject go in LiveObjects())
			{
				if (!go.activeInHierarchy) { continue; }
				foreach (Component c in go.Components.ToArray())
				{
					if (c is MonoBehaviour mb && mb.enabled && mb.Awoken && !mb.Destroyed) { yield return mb; }
				}
			}
		}

		private static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour mb in Running().Where(m => !m.Started).ToArray())
				{
					if (mb.Started || !mb.isActiveAndEnabled) { continue; }
					mb.Started = true;
					any = true;
					Send(mb, "Start");
				}
			}
		}

		private static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in Running().ToArray())
			{
				if (mb.isActiveAndEnabled && !mb.Destroyed && (mb.Started || message == "OnApplicationQuit")) { Send(mb, message); }
			}
		}

		internal static MethodInfo FindMessage(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (Methods.TryGetValue(key, out found)) { return found; }
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				found = t.GetMethods(All).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			}
			Methods[key] = found;
			return found;
		}

		/// <summary>Calls a message by name on an object, private ones too, as Unity does; a coroutine message is started.</summary>
		public static void Send(Object target, string message, object arg = null)
		{
			MethodInfo m = FindMessage(target.GetType(), message);
			if (m == null) { return; }
			object result = null;
			try
			{
				result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
			// Here any message that returns an IEnumerator is started as a coroutine, Update,
			// FixedUpdate and LateUpdate included. Unity runs Start and some other messages as
			// coroutines, but rejects Update, FixedUpdate and LateUpdate as coroutines and logs an
			// error.
			if (result is IEnumerator routine && target is MonoBehaviour mb) { mb.StartCoroutine(routine); }
		}

		private static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		internal static void Attached(Component c)
		{
			GameObject go = c.gameObject;
			if (go.IsAsset || !go.activeInHierarchy) { return; }
			Wake(c);
		}

		private static void Wake(Component c)
		{
			if (c is Behaviour b)
			{
				if (!b.Awoken)
				{
					b.Awoken = true;
					Send(b, "Awake");
				}
				if (b.enabled && !b.Destroyed && b.gameObject.activeInHierarchy) { Send(b, "OnEnable"); }
			}
		}

		internal static void ActivationChanged(GameObject go, bool active)
		{
			foreach (Component c in go.Components.ToArray())
			{
				if (active) { Wake(c); }
				else if (c is Behaviour b && b.Awoken && b.enabled)
				{
					Send(b, "OnDisable");
					if (b is MonoBehaviour mb) { StopRoutine(mb, null, null); }
				}
			}
			foreach (Transform child in go.transform.Children.ToArray())
			{
				if (child.gameObject.activeSelf) { ActivationChanged(child.gameObject, active); }
			}
		}

		//---------------------------------------------------------------------------------------------------------
		// Destroy

		internal static void QueueDestroy(Object obj, float delay) { Doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

		private static void RunDestroys()
		{
			foreach (KeyValuePair<Object, float> kv in Doomed.ToArray())
			{
				if (kv.Value <= Time.time)
				{
					Doomed.Remove(kv);
					if (kv.Key) { DestroyNow(kv.Key); }
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.Children.ToArray()) { DestroyNow(child.gameObject); }
				bool active = go.activeInHierarchy;
				foreach (Component c in go.Components.ToArray()) { Unload(c, active); }
				if (go.transform.parent != null) { go.transform.parent.Children.Remove(go.transform); }
				Scene.Remove(go);
			}
			else if (obj is Component c)
			{
				// Given a Transform, this stub destroys the whole GameObject. Unity refuses to
				// destroy a Transform component, logs an error and leaves the object in place.
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				Unload(c, c.gameObject.activeInHierarchy);
				c.gameObject.Components.Remove(c);
			}
			obj.Destroyed = true;
		}

		private static void Unload(Component c, bool active)
		{
			if (c is Behaviour b && b.Awoken && !c.gameObject.IsAsset)
			{
				if (active && b.enabled) { Send(b, "OnDisable"); }
				Send(b, "OnDestroy");
			}
			if (c is MonoBehaviour mb) { StopRoutine(mb, null, null); }
			c.Destroyed = true;
		}

		//---------------------------------------------------------------------------------------------------------
		// Instantiate

		internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
		{
			if (original is Component comp)
			{
				GameObject copy = (GameObject)Clone(comp.gameObject, parent, worldSpace, pos, rot);
				int idx = comp.gameObject.Components.IndexOf(comp);
				return copy.Components[idx];
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (!(original is GameObject src))
			{
				// Because all is true, every instance field of the original is copied, private
				// unserialized ones too. Unity's Instantiate of a ScriptableObject copies only
				// serialized fields, and the rest keep what the new instance's initializers give.
				Object asset = (Object)CopyFields(original, Activator.CreateInstance(original.GetType(), true), map, true);
				asset.name = original.name + "(Clone)";
				return asset;
			}
			List<GameObject> made = new List<GameObject>();
			GameObject root = CopyTree(src, map, made);
			foreach (GameObject go in made)
			{
				GameObject from = (GameObject)map.First(kv => ReferenceEquals(kv.Value, go)).Key;
				for (int i = 0; i < go.Components.Count; i++)
				{
					CopyFields(from.Components[i], go.Components[i], map, IsEngineType(go.Components[i].GetType()));
				}
			}
			root.name = src.name + "(Clone)";
			if (parent != null) { root.transform.SetParent(parent, worldSpace); }
			if (pos.HasValue) { root.transform.position = pos.Value; }
			if (rot.HasValue) { root.transform.rotation = rot.Value; }
			if (root.activeInHierarchy) { WakeTree(root); }
			return root;
		}

		private static void WakeTree(GameObject go)
		{
			foreach (Component c in go.Components.ToArray()) { if (!c.Destroyed && go.activeInHierarchy) { Wake(c); } }
			foreach (Transform child in go.transform.Children.ToArray())
			{
				if (child.gameObject.activeSelf) { WakeTree(child.gameObject); }
			}
		}

		private static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<GameObject> made)
		{
			Transform tfm = (Transform)Activator.CreateInstance(src.transform.GetType(), true);
			GameObject go = new GameObject(src.name, false, tfm);
			go.tag = src.tag;
			go.layer = src.layer;
			go.SetActiveRaw(src.activeSelf);
			map[src] = go;
			made.Add(go);
			foreach (Component c in src.Components)
			{
				if (c is Transform)
				{
					map[c] = tfm;
					continue;
				}
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Owner = go;
				go.Components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.Children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map, made);
				childCopy.transform.SetParent(tfm, false);
			}
			return go;
		}

		/// <summary>As Unity's serializer leaves them: serialized strings, arrays, lists and serializable classes are never null.</summary>
		internal static void FillSerialized(object obj)
		{
			for (Type t = obj.GetType(); t != null && !IsEngineType(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(All))
				{
					if (f.IsStatic || f.IsInitOnly || f.GetValue(obj) != null || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) { continue; }
					Type ft = f.FieldType;
					if (ft == typeof(string)) { f.SetValue(obj, ""); }
					else if (ft.IsArray) { f.SetValue(obj, Array.CreateInstance(ft.GetElementType(), 0)); }
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) { f.SetValue(obj, Activator.CreateInstance(ft)); }
					else if (!ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
						&& ((ft.Attributes & TypeAttributes.Serializable) != 0 || typeof(Events.UnityEventBase).IsAssignableFrom(ft))
						&& ft.GetConstructor(Type.EmptyTypes) != null)
					{
						f.SetValue(obj, Activator.CreateInstance(ft));
					}
				}
			}
		}

		private static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

		private static readonly HashSet<string> EngineFields = new HashSet<string>
		{
			"Owner", "Destroyed", "Id", "Awoken", "Started", "Children", "Parent", "Tfm", "Components", "IsAsset", "ActiveSelf"
		};

		private static object CopyFields(object from, object to, Dictionary<object, object> map, bool all)
		{
			map[from] = to;
			for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				bool engine = IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(All))
				{
					if (f.IsStatic || f.IsLiteral || f.IsInitOnly) { continue; }
					if (engine && EngineFields.Contains(f.Name) && (from is Object)) { continue; }
					if (!(all || engine) && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) { continue; }
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0) { continue; }
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
			return to;
		}

		private static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) { return value; }
			object mapped;
			if (map.TryGetValue(value, out mapped)) { return mapped; }
			if (value is Object) { return value; }
			if (value is Array arr)
			{
				Array copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				map[value] = copy;
				for (int i = 0; i < arr.Length; i++) { copy.SetValue(Remap(arr.GetValue(i), map), i); }
				return copy;
			}
			// A delegate whose single target was copied is rebound to that copy, and any other
			// delegate is shared with the original. Unity's serializer keeps no plain delegate
			// fields, so a Unity clone does not get them.
			if (value is Delegate d)
			{
				if (d.Target is Object target && map.TryGetValue(target, out mapped) && d.GetInvocationList().Length == 1)
				{
					return Delegate.CreateDelegate(d.GetType(), mapped, d.Method);
				}
				return value;
			}
			Type type = value.GetType();
			if (value is IList list && type.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				map[value] = copy;
				foreach (object item in list) { copy.Add(Remap(item, map)); }
				return copy;
			}
			if (type.IsValueType || (type.Attributes & TypeAttributes.Serializable) != 0 || IsEngineType(type))
			{
				if (type.IsValueType && type.IsPrimitive) { return value; }
				object copy = type.IsValueType ? value : Activator.CreateInstance(type, true);
				CopyFields(value, copy, map, true);
				return copy;
			}
			// A reference to a non-serializable object is shared here by the original and the
			// copy. Unity's serializer skips such a field, so a Unity clone keeps what its own
			// initializer gives.
			return value;
		}

		//---------------------------------------------------------------------------------------------------------
		// Coroutines

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine(owner, routine);
			Routines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopRoutine(MonoBehaviour owner, Coroutine co, IEnumerator routine, string methodName = null)
		{
			foreach (Coroutine c in Routines.ToArray())
			{
				if (c.Owner == (object)owner && (co == null || c == co) && (routine == null || c.Root == routine)
					&& (methodName == null || c.MethodName == methodName))
				{
					c.Done = true;
					Routines.Remove(c);
				}
			}
		}

		private static void Advance(Coroutine co)
		{
			co.LastFrame = Time.frameCount;
			while (true)
			{
				IEnumerator top = co.Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					Report(e);
					Finish(co);
					return;
				}
				if (!moved)
				{
					co.Stack.Pop();
					if (co.Stack.Count == 0)
					{
						Finish(co);
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction))
				{
					co.Stack.Push(nested);
					continue;
				}
				co.Wait = y;
				if (y is WaitForSeconds w) { co.ResumeAt = Time.time + w.Seconds; }
				return;
			}
		}

		private static void Finish(Coroutine co)
		{
			co.Done = true;
			Routines.Remove(co);
		}

		private static void StepRoutines(Type phase)
		{
			foreach (Coroutine co in Routines.ToArray())
			{
				if (co.Done || !Routines.Contains(co)) { continue; }
				if (!co.Owner || !co.Owner.gameObject.activeInHierarchy)
				{
					Finish(co);
					continue;
				}
				if (co.LastFrame == Time.frameCount && phase == null) { continue; }
				if (Ready(co, phase)) { Advance(co); }
			}
		}

		private static bool Ready(Coroutine co, Type phase)
		{
			object w = co.Wait;
			if (phase != null) { return w != null && w.GetType() == phase; }
			if (w == null) { return true; }
			if (w is WaitForFixedUpdate || w is WaitForEndOfFrame) { return false; }
			if (w is WaitForSeconds) { return Time.time >= co.ResumeAt; }
			if (w is CustomYieldInstruction cy) { return !cy.keepWaiting; }
			if (w is Coroutine other) { return other.Done; }
			if (w is AsyncOperation op) { return op.isDone; }
			return true;
		}
	}
}
