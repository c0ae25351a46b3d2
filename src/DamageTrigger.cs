/*
 * Knocks the player out on contact with this obstacle. If the player has an active shield and the
 * obstacle is not Indestructible, it spends the shield and shatters the obstacle instead. Trigger
 * entries and collisions both go through Knockout; collisions add contact data for the hit effect
 * and the push. Shattering spawns a burst shaped and sized to each child collider, then destroys
 * the object. As a ReviveTrigger, its use count resets on revive.
 */
using UnityEngine;
using CU = Crystal.Util;
using LC = Crystal.LogCat;
using CX = Crystal.LogWrap;

using PST = UnityEngine.ParticleSystemShapeType;

public class DamageTrigger : ReviveTrigger
{
    public bool Indestructible;
    public float Impulse;

    private PlayerRagdoll PlrRagdoll;
    private PlayerShield PlrShield;    

    //----------------------------------
    
    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// This path consumes the shield with true, while the indestructible path passes false. Every
    /// box, sphere and capsule collider among the children gets its own burst before the object is
    /// destroyed.
    /// </summary>
    private void Deactivate(PlayerShield plrShield)
    {
        plrShield.Consume(true);

        //deactivate obby asset
        foreach (BoxCollider c in GetComponentsInChildren<BoxCollider>())
        {
            SpawnBurstVfx(c, Vfx.PfbObstacleBurst, c.center, PST.Box, c.size, 0f);
        }

        foreach (SphereCollider c in GetComponentsInChildren<SphereCollider>())
        {
            SpawnBurstVfx(c, Vfx.PfbObstacleBurst, c.center, PST.Sphere, Vector3.zero, c.radius);
        }

        foreach (CapsuleCollider c in GetComponentsInChildren<CapsuleCollider>())
        {
            // Capsules get a box burst whose long side follows direction (0 = X, 1 = Y, 2 = Z).
            // Direction 1 with height 2 and radius 0.5 gives a 0.5 x 2 x 0.5 box.
            SpawnBurstVfx(c, Vfx.PfbObstacleBurst, c.center, PST.Box, new Vector3(
                c.direction == 0 ? c.height : c.radius,
                c.direction == 1 ? c.height : c.radius,
                c.direction == 2 ? c.height : c.radius), 0f);
        }

        //destroy obby asset
        Destroy(gameObject);
    }

    private string GetSource()
    {
        Obstacle obstacle = GetComponent<Obstacle>();
        // Names the knockout source: the lowercase type of an Obstacle component on this object,
        // or the lowercase Background chunk name when there is none.
        return obstacle == null ? ChunkRsc.Background.ToString().ToLower() : obstacle.GetRscType().ToString().ToLower();
    }

    private void SpawnBurstVfx<T>(T col, GameObject prefab, Vector3 center, ParticleSystemShapeType shapeType, Vector3 box, float radius) where T:Collider
    {        
        ParticleSystem ps = Instantiate(prefab).GetComponent<ParticleSystem>();
        // Parenting with world position kept, then setting local position and rotation, places the
        // effect at the collider center in the collider's orientation.
        ps.transform.SetParent(col.transform, true);
        ps.transform.localPosition = center;
        ps.transform.localRotation = Quaternion.identity;

        ParticleSystem.ShapeModule shape = ps.shape;
        shape.shapeType = shapeType;
        shape.box = box;
        shape.radius = radius;

        // Burst counts scale with collider volume; capsules use the volume of the box size set
        // above.
        if (col is BoxCollider) { ScaleBursts(ps.emission, CU.Vol((BoxCollider)(object)col)); }
        else if (col is SphereCollider) { ScaleBursts(ps.emission, CU.Vol((SphereCollider)(object)col)); }
        else if (col is CapsuleCollider) { ScaleBursts(ps.emission, CU.Vol(shape.box)); } //cast out since direction is a pain if you remove caps
        //normalize transform so we can play it
        ps.transform.SetParent(null, true);
        // The effect is detached before it plays, so it survives when Deactivate destroys the
        // obstacle and its children.
        ps.Play();
    }

    private void ScaleBursts(ParticleSystem.EmissionModule emit, float vol)
    {
        ParticleSystem.Burst[] bursts = new ParticleSystem.Burst[emit.burstCount];
        emit.GetBursts(bursts);
        for(int i = 0; i < bursts.Length; i++)
        {
            ParticleSystem.Burst burst = bursts[i];
            // Counts only grow, because Max keeps the original when the volume is below 1. A
            // minCount of 10 becomes 30 at volume 3 and stays 10 at volume 0.5.
            burst.minCount = (short)Mathf.Max(burst.minCount, burst.minCount * vol);
            burst.maxCount = (short)Mathf.Max(burst.maxCount, burst.maxCount * vol);
            bursts[i] = burst;
        }

        // The edited copy of the bursts takes effect only once it is written back with SetBursts.
        emit.SetBursts(bursts);
    }  

    protected override void OnTrigger(Collider c)
    {        
        // Trigger entries carry no contact data, so they get no hit effect and no push.
        Knockout(c.gameObject);
    }

    private void OnCollisionEnter(Collision c)
    {
        Knockout(c.gameObject, c);
    }

    private void Knockout(GameObject obj, Collision c = null)
    {
        if (IsConsumed || !obj.CompareTag("Player"))
        {
            return;
        }

        // The use is counted before the ragdoll check, so a hit on an already-ragdolled player
        // still spends one.
        IncrementTrigger();

        if (PlrRagdoll == null)
        {
            // Taken from the touching object itself and cached, so later hits reuse the first
            // player's components.
            PlrRagdoll = obj.GetComponent<PlayerRagdoll>();
        }

        //check ragdolled
        if (PlrRagdoll.IsRagdolled)
        {
            return;
        }

        if(PlrShield == null)
        {
            PlrShield = obj.GetComponent<PlayerShield>();
        }

        if (PlrShield.ShieldActive && !Indestructible)
        {
            Deactivate(PlrShield);           
        }

        else
        {
            // An indestructible obstacle spends the shield and still knocks the player out.
            if (PlrShield.ShieldActive && Indestructible){ PlrShield.Consume(false); }

            //data
            EventManager.FireKnockout();
            EventManager.FireKnockoutDetailed(new KnockoutEventArgs(GetSource()));

            if (c != null && c.contacts != null && c.contacts.Length > 0)
            {
                ContactPoint contact = c.contacts[0];
                Instantiate(Vfx.PfbKnockoutHit, contact.point, Quaternion.LookRotation(-contact.normal));
            }

            //impulse
            if (Impulse > 0)
            {                
                if(c != null && c.contacts != null && c.contacts.Length > 0)
                {
                    // Pushes the player along the reversed first contact normal, away from the
                    // obstacle.
                    PlrRagdoll.AddForce(-c.contacts[0].normal * Impulse);
                }

                // Debug output lists every contact and draws each normal in red for 3 seconds.
                if (CX.DbgGame && c != null)
                {
                    CX cx = new CX(LC.Game);
                    cx.AppendFormat("Impulse applied from {0} to {1}", name, obj.name);
                    foreach(ContactPoint contact in c.contacts)
                    {
                        cx.AppendFormat("\n {0} hit {1} at point {2} with normal {3}", contact.thisCollider.name, contact.otherCollider.name, contact.point, contact.normal);
                        Debug.DrawRay(contact.point, contact.normal, Color.red, 3f);

                    }
                    cx.Output();
                }
            }
        }
    }
}
