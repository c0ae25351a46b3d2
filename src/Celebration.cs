/*
 * On Awake, sets up a celebration around the Endpoint of the Chunk on the same GameObject: a cheer
 * trigger for fireworks, six calm fire effects in mirrored pairs, and a coin pickup spawner. Each
 * spawned object is parented under this transform, so it moves and is destroyed along with the
 * chunk. A missing Chunk component or an unset Endpoint makes Awake throw.
 */
using UnityEngine;

public class Celebration : MonoBehaviour
{
    private void Awake()
    {
        // Set up
        Spawn(GetComponent<Chunk>().Endpoint);
    }

    private void Spawn(Transform endpoint)
    {
        // Fire effects
        float off = 5.5f;
        // The trigger sits 5.5 units before the endpoint on x. Its 1x2x2 box is raised 1 unit so
        // it covers the avatar's height.
        GameObject fireworks = SpawnTrigger("CheerTrigger", endpoint.position + new Vector3(-off, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 2, 2));
        PlayerTrigger ctFire = fireworks.AddComponent<PlayerTrigger>();
        ctFire.SetTrigger(PlayerAction.CheerFireworks, false);

        // Spawn fire
        GameObject[] fires = new GameObject[6] {null, null, null, null, null, null};
        // The scales pair with positions by index, so the two fires nearest the endpoint (x = -1)
        // get a lifetime multiplier of 3.
        float[] scales = new float[6] {1, 1, 1.5f, 1.5f, 3, 3};
        // Each pair mirrors across z = ±1.35 and steps along x from -6 to -1 towards the endpoint.
        Vector3[] positions = new Vector3[6] {
            new Vector3(-6f, 0.65f, 1.35f),
            new Vector3(-6f, 0.65f, -1.35f),
            new Vector3(-3.5f, 0.65f, 1.35f),
            new Vector3(-3.5f, 0.65f, -1.35f),
            new Vector3(-1f, 0.65f, 1.35f),
            new Vector3(-1f, 0.65f, -1.35f)
        };
        for(int i = 0; i < fires.Length; i++)
        {
            // Instantiate
            GameObject fireClone = Instantiate(Vfx.PfbFireCalm, endpoint.position + positions[i], transform.rotation);
            // SetParent keeps the world position given to Instantiate, so the fire stays at the
            // endpoint offset.
            fireClone.transform.SetParent(transform);

            // Scale actual fire effect
            ParticleSystem[] systems = fireClone.GetComponentsInChildren<ParticleSystem>();
            foreach(ParticleSystem s in systems)
            {
                // Update scale
                ParticleSystem.MainModule main = s.main;
                // The multiplier scales the prefab's own lifetime for every child system rather
                // than replacing it.
                main.startLifetimeMultiplier *= scales[i];
            }
        }

        // Spawn pickups
        PickupRsc rsc = Difficulty.Curr >= Diff.Hard && Random.Range(0f, 1f) < 0.05f ? PickupRsc.CoinMedBonus : PickupRsc.CoinMed;
        // The box centre is zero and its size is 2.5 on x only.
        GameObject pickups = SpawnTrigger("SPCoins", endpoint.position + new Vector3(-3.5f, 0.5f, 0), Vector3.zero, new Vector3(2.5f, 0, 0));
        SpawnPickup spPickup = pickups.AddComponent<SpawnPickup>();
        // rsc is CoinMedBonus on a 5% roll, and only when Difficulty.Curr is Hard or above in the
        // Diff order; otherwise it is CoinMed.
        spPickup.SetRsc(rsc);
        spPickup.Activate(1, 3, new Bool3(true, false, false), Vector3.zero);
    }

    /// <summary>
    /// Creates an empty GameObject at pos, parents it here and adds a trigger BoxCollider whose
    /// centre and size are local. It returns the object so the caller can attach behaviour to it.
    /// </summary>
    private GameObject SpawnTrigger(string objName, Vector3 pos, Vector3 centre, Vector3 size)
    {
        // Instantiate trigger
        GameObject cTrigger = new GameObject(objName);
        cTrigger.transform.position = pos;
        cTrigger.transform.SetParent(transform);
        BoxCollider cCol = cTrigger.AddComponent<BoxCollider>();
        cCol.isTrigger = true;
        cCol.center = centre;
        cCol.size = size;
        return cTrigger;
    }
}
