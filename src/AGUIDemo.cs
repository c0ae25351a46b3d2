/*
 * Spawn instantiates the assigned prefab and parents the copy here, keeping its local transform
 * values.
 */
using UnityEngine;

public class AGUIDemo : MonoBehaviour
{
    [SerializeField] private GameObject PfbSpawn;

    public void Spawn()
    {
        GameObject go = Instantiate(PfbSpawn);
        go.transform.SetParent(transform, false);
    }
}
