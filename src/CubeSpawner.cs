/*
 * Spawns CubePrefab copies at this object's position, randomly rotated, whenever more than
 * Interval seconds build up in a coroutine that runs each frame.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("")]
public class CubeSpawner : MonoBehaviour {
	public Transform CubePrefab;
	public float Interval = 0.5f;

	void Start() {
		// With no prefab set, the spawning loop never starts.
		if (CubePrefab == null) return;
		StartCoroutine(SpawnCube());
	}

	IEnumerator SpawnCube() {
		float timer = 0.0f;
		while (true) {
			timer += Time.deltaTime;

			if (timer > Interval) {
				timer = 0.0f;
				Instantiate(CubePrefab, transform.position, Random.rotationUniform);
			}

			yield return null;
		}
	}
}
