using System.Collections.Generic;
using UnityEngine;

namespace Crystal
{
	/// <summary>
	/// Instantiates a prefab n number of times, and returns the next disabled instance. 
	/// </summary>
	public class Pool
	{
		private GameObject Prefab;
		private List<GameObject> Objects;
		private Transform Parent;

		public Pool (GameObject prefab, int initSize, Transform parent = null)
		{
			Prefab = prefab;
			Objects = new List<GameObject> (initSize);
			Parent = parent;

			// Instances are created inactive, so the whole initial pool is free to hand out.
			for (int i = 0; i < initSize; i++) {
				var go = Spawn ();
				Objects.Add (go);
			}
		}

		/// <summary>
		/// Create another pool object and add to this pool. Then return it to the caller. 
		/// </summary>
		public GameObject Add ()
		{
			var go = Spawn ();
			Objects.Add (go);
			return go;
		}

		/// <summary>
		/// Returns the next inactive object in the pool.
		/// </summary>
		public GameObject Get ()
		{
			for (int i = 0; i < Objects.Count; i++) {
				// Instances destroyed outside the pool compare equal to null and are dropped; i is
				// stepped back so the shifted next entry is not skipped.
				if (Objects [i] == null) {
					Objects.RemoveAt (i);
					i--;
				} else if (!Objects [i].activeSelf) {
					// Get does not activate the object; the caller must call SetActive(true) or
					// the same instance is returned again.
					return Objects [i];
				}
			}
			// The pool grows by one whenever every live instance is active, so its size has no
			// upper limit.
			return Add ();
		}

		/// <summary>
		/// Returns the entire list of GameObjects in this pool.
		/// </summary>
		public List<GameObject> GetAll ()
		{
			return Objects;
		}

		/// <summary>
		/// Spawn by instantiating the prefab. 
		/// </summary>
		private GameObject Spawn ()
		{
			var go = GameObject.Instantiate (Prefab);
			go.SetActive (false);
			go.transform.SetParent (Parent);
			return go;
		}

		/// <summary>
		/// The list still holds the destroyed references; a later Get removes them as nulls and
		/// spawns fresh instances.
		/// </summary>
		public void DestroyAll ()
		{
			for (int i = 0; i < Objects.Count; i++) {
				GameObject.Destroy (Objects [i]);
			}
		}
	}	
}
