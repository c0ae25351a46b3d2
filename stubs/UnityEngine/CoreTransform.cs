// Stand-in for Unity's Transform and RectTransform: a parent/child tree with local position, rotation and scale;
// world values are worked out through the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> Children = new List<Transform>();
		private Transform Parent;

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent { get { return Parent; } set { SetParent(value); } }
		public Transform root { get { return Parent == null ? this : Parent.root; } }
		public int childCount { get { return Children.Count; } }
		public Transform GetChild(int index) { return Children[index]; }
		public IEnumerator GetEnumerator() { return Children.ToArray().GetEnumerator(); }

		public Vector3 lossyScale
		{
			get { return Parent == null ? localScale : Vector3.Scale(Parent.lossyScale, localScale); }
		}
		public Quaternion rotation
		{
			get { return Parent == null ? localRotation : Parent.rotation * localRotation; }
			set { localRotation = Parent == null ? value : Quaternion.Inverse(Parent.rotation) * value; }
		}
		public Vector3 position
		{
			get { return Parent == null ? localPosition : Parent.TransformPoint(localPosition); }
			set { localPosition = Parent == null ? value : Parent.InverseTransformPoint(value); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		/// <summary>
		/// Scales component-wise and then rotates, which matches Unity's full matrix except for
		/// rotated children under a non-uniformly scaled parent, where Unity shows skew.
		/// </summary>
		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0f ? 0f : local.x / s.x, s.y == 0f ? 0f : local.y / s.y, s.z == 0f ? 0f : local.z / s.z);
		}

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir != Vector3.zero) { rotation = Quaternion.LookRotation(dir); }
		}
		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			bool was = gameObject.activeInHierarchy;
			if (Parent != null) { Parent.Children.Remove(this); }
			Parent = p;
			if (p != null) { p.Children.Add(this); }
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(ps.x == 0f ? 0f : scale.x / ps.x, ps.y == 0f ? 0f : scale.y / ps.y, ps.z == 0f ? 0f : scale.z / ps.z);
			}
			if (!gameObject.IsAsset && was != gameObject.activeInHierarchy)
			{
				EngineHost.ActivationChanged(gameObject, gameObject.activeInHierarchy);
			}
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.Children.Find(c => c.name == part);
				if (t == null) { return null; }
			}
			return t;
		}

		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public void SetSiblingIndex(int index)
		{
			if (Parent == null) { return; }
			Parent.Children.Remove(this);
			Parent.Children.Insert(Mathf.Clamp(index, 0, Parent.Children.Count), this);
		}
		public bool IsChildOf(Transform p) { return this == p || (Parent != null && Parent.IsChildOf(p)); }

		internal string Path() { return Parent == null ? "/" + name : Parent.Path() + "/" + name; }

		// Moves this transform's place in the tree to another transform (a GameObject's Transform becoming a RectTransform).
		internal void MoveTo(Transform other)
		{
			other.localPosition = localPosition;
			other.localRotation = localRotation;
			other.localScale = localScale;
			other.Parent = Parent;
			if (Parent != null) { Parent.Children[Parent.Children.IndexOf(this)] = other; }
			foreach (Transform c in Children) { c.Parent = other; other.Children.Add(c); }
			Children.Clear();
			gameObject.ReplaceTransform(other);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get; set; }
		public Vector2 sizeDelta { get; set; }
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		/// <summary>
		/// The size comes from sizeDelta alone; in Unity that holds only when the anchors meet at
		/// one point, as stretched anchors add the parent's size.
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
	}
}
