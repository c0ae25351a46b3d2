/*
 * Destroys any object whose collider enters this object's trigger volume.
 */
using UnityEngine;

[AddComponentMenu("")]
public class CubeKiller : MonoBehaviour {
    void OnTriggerEnter(Collider other) {
        Destroy (other.gameObject);
    }
}
