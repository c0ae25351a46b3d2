/*
 * Destroys its game object when the game event fires while enabled.
 */
using UnityEngine;

public class DestroyOnGame : MonoBehaviour {
	void OnEnable () {
		EventManager.OnGame += Deactivate;
	}
	void OnDisable () {
		EventManager.OnGame -= Deactivate;
	}
	void Deactivate () {
		Destroy(this.gameObject);
	}
}
