// Stand-in for Unity's UnityEngine.RaycastHit: the contact a raycast reports (point, normal).
using System;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
	}
}
