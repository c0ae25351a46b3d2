using System.Collections.Generic;
using UnityEngine;

namespace Crystal
{
	/// <summary>
	/// Provides a weighted random helper using a key of type T and a float weight. 
	/// If all weights are the same, returns items with normalized probability. 
	/// </summary>
	public class WRand<T>
	{
		/// <summary>
		/// Maximum sum of all weights, added with Add ().
		/// </summary>
		private float Max;

		/// <summary>
		/// Dictionary order decides which key is picked for a given roll; weights are assumed
		/// non-negative so the running total only grows.
		/// </summary>
		private Dictionary<T,float> Items = new Dictionary<T,float>();

		#region Public methods
	
		/// <summary>
		/// Add an item to this wrand.
		/// </summary>
		public void Add (T item, float weight)
		{
			if (!Items.ContainsKey (item)) {
				Items.Add (item, weight);
				// Max is kept as the running sum of all weights so GetRand does not need to add
				// them up each call.
				Max += weight;
			} else {
				LogWrap.LogErrorFormat ("Could not add KVP<{0},{1}> - key already exists", item, weight);
			}
		}

		/// <summary>
		/// Remove an item and its weight.
		/// </summary>
		public void Remove (T item)
		{
			if (Items.ContainsKey (item)) {
				Max -= Items [item];
				Items.Remove (item);
			} else {
				LogWrap.LogErrorFormat ("Could not remove key {0} - it does not exist", item);
			}
		}

		/// <summary>
		/// Edit the weight of the target item.
		/// </summary>
		public void Edit (T item, float weight)
		{	
			if (Items.ContainsKey (item)) {
				// Only the difference is applied, so Max stays equal to the sum of the stored
				// weights.
				Max += weight - Items [item];
				Items [item] = weight;
			} else {
				LogWrap.LogErrorFormat ("Could not edit key {0} - it does not exist", item, weight);
			}
		}

		/// <summary>
		/// Edit all items 'weight' to the value given in the argument. 
		/// </summary>
		public void EditAll (float weight)
		{
			// Keys are copied first because assigning through the indexer while enumerating Keys
			// would throw.
			var keys = new List<T> (Items.Keys);
			foreach (var key in keys) {
				Items [key] = weight;
			}

			Max = weight * Items.Count;
		}

		/// <summary>
		/// Clear the contents. 
		/// </summary>
		public void Clear ()
		{
			Items.Clear ();
			Max = 0;
		}

		/// <summary>
		/// Gets a random value that was added. 
		/// </summary>
		public T GetRand ()
		{
			// Random.Range for floats includes both ends, so a roll equal to Max still lands on
			// the last item when the sum is exact.
			float rand = Random.Range (0f, Max);
			float counter = 0f;
			foreach (var kv in Items) {
				counter += kv.Value;
				// An item's chance is its weight over Max, e.g. weights 1 and 3 give 25% and 75%;
				// a zero weight is chosen only when the roll exactly equals the total before it.
				if (rand <= counter) {
					if (LogWrap.DbgCrystal) {
						LogWrap.LogFormat (LogCat.Crystal, "Rand {0} selected {1} as <= counter {2}", rand, kv.Key, counter);
					}
					return kv.Key;
				}
			}
			// Returned when empty, or when float rounding leaves the roll just above the
			// accumulated total.
			return default (T);
		}
		#endregion
	}
}
