/*
 * Waits until the child spawn points report complete, then attaches one pickup to a random
 * obstacle from their pools. The coroutine polls once per frame. SpawnCoin gathers the Obstacle
 * components from every pool, loads the pickup prefab by resource name, and parents the pickup to
 * the obstacle at the serialized local offset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChunkPickup : MonoBehaviour {
	[SerializeField] PickupRsc Rsc;
	[SerializeField] Vector3 OffsetPos;

	void Start() {
		StartCoroutine(WaitForSpawns());
	}
	IEnumerator WaitForSpawns() {
		SpawnPoint[] sps = GetComponentsInChildren<SpawnPoint>();
		while(NumSpawnsComplete(sps) < sps.Length) {
			yield return null;
		}
		SpawnCoin(sps);
	}
	int NumSpawnsComplete(SpawnPoint[] spawnPoints) {
		int count = 0;
		for(int i = 0; i < spawnPoints.Length; i++) {
			if(spawnPoints[i].IsComplete) {
				count++;
			}
		}
		return count;
	}
	void SpawnCoin(SpawnPoint[] spawnPoints) {
		List<Obstacle> obstacles = new List<Obstacle>();
		for(int a = 0; a < spawnPoints.Length; a++) {
			List<GameObject> objs = spawnPoints[a].ObjPool.GetAll();
			for(int i = 0; i < objs.Count; i++) {
				Obstacle ob = objs[i].GetComponent<Obstacle>();
				if(ob != null) {
					obstacles.Add(ob);
				}
			}
		}
		// At least one obstacle is needed here; the int max is exclusive, so with 3 obstacles the
		// index is 0, 1 or 2.
		Obstacle obstacle = obstacles[Random.Range(0, obstacles.Count)];
		GameObject pickupPrefab = Crystal.Util.LoadResourceGO(ResourceNames.Get(Rsc));
		GameObject pickup = Instantiate(pickupPrefab, obstacle.transform.position, obstacle.transform.rotation);
		pickup.transform.SetParent(obstacle.transform);
		pickup.transform.localPosition = OffsetPos;
	}
}
