// Stand-in for Unity's GameObject: holds its components and children, runs Awake/OnEnable/OnDisable as Unity does,
// and is found by name or tag while active. A prefab is a GameObject made with EngineHost.Prefab: it runs nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> Components = new List<Component>();
		internal bool IsAsset;
		private bool ActiveSelf = true;
		private Transform Tfm;

		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is kept here; Unity accepts only layers 0 to 31 and logs an error for others.
		/// </summary>
		public int layer { get; set; }
		public Transform transform { get { return Tfm; } }
		public bool activeSelf { get { return ActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return ActiveSelf && (Tfm.parent == null || Tfm.parent.gameObject.activeInHierarchy); }
		}

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			IsAsset = EngineHost.MakingPrefab;
			bool rect = components.Contains(typeof(RectTransform));
			Tfm = rect ? new RectTransform() : new Transform();
			Tfm.Owner = this;
			Components.Add(Tfm);
			if (!IsAsset) { EngineHost.Register(this); }
			foreach (Type t in components)
			{
				if (t != typeof(RectTransform) && t != typeof(Transform)) { AddComponent(t); }
			}
		}

		internal GameObject(string name, bool asset, Transform tfm)
		{
			this.name = name;
			IsAsset = asset;
			Tfm = tfm;
			Tfm.Owner = this;
			Components.Add(Tfm);
			if (!IsAsset) { EngineHost.Register(this); }
		}

		internal void SetActiveRaw(bool active) { ActiveSelf = active; }
		internal void ReplaceTransform(Transform tfm) { Components[Components.IndexOf(Tfm)] = tfm; Tfm = tfm; tfm.Owner = this; }

		public void SetActive(bool value)
		{
			if (ActiveSelf == value) { return; }
			bool was = activeInHierarchy;
			ActiveSelf = value;
			if (!IsAsset && was != activeInHierarchy) { EngineHost.ActivationChanged(this, activeInHierarchy); }
		}

		/// <summary>
		/// A tag that is not defined just compares unequal here; Unity reports an error for it.
		/// </summary>
		public bool CompareTag(string t) { return tag == t; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(req.m_Type0) == null) { AddComponent(req.m_Type0); }
			}
			if (type == typeof(RectTransform))
			{
				if (!(Tfm is RectTransform)) { Tfm.MoveTo(new RectTransform()); }
				return Tfm;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Owner = this;
			EngineHost.FillSerialized(c);
			Components.Add(c);
			EngineHost.Attached(c);
			return c;
		}

		internal IEnumerable<Component> Live { get { return Components.Where(c => !c.Destroyed); } }

		public T GetComponent<T>() { return Live.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return Live.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public T[] GetComponents<T>() { return Live.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}
		private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy) { return; }
			found.AddRange(go.Live.OfType<T>());
			foreach (Transform child in go.Tfm.Children) { Collect(child.gameObject, includeInactive, found); }
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in Live.ToArray()) { EngineHost.Send(c, methodName, value); }
		}
		public void BroadcastMessage(string methodName)
		{
			SendMessage(methodName);
			foreach (Transform child in Tfm.Children.ToArray()) { child.gameObject.BroadcastMessage(methodName); }
		}

		public static GameObject Find(string name)
		{
			return EngineHost.LiveObjects().FirstOrDefault(g => g.activeInHierarchy && (g.name == name || g.Tfm.Path().EndsWith("/" + name)));
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		/// <summary>
		/// A tag that is not defined gives an empty array here, so FindWithTag gives null; Unity
		/// throws a UnityException instead.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return EngineHost.LiveObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}
	}
}
