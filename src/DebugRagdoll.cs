using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Test rig that switches a character between animated movement and ragdoll physics, and lets it be
/// driven left or right along a rail.
/// </summary>
public class DebugRagdoll : MonoBehaviour
{
    // Fields
    [SerializeField] private Transform Rail;        // Rail to follow runner
    [SerializeField] private GameObject PfbRtRagdoll;   // Ragdoll R type prefab
    [SerializeField] private float RailSpeed = 3f;      // Speed of running
    private Animator Anim;                          // Animator execution
    private Rigidbody MoveRbody;                    // Rigidbody control of movement
    private Collider MoveCol;                       // Collider control of movement
    private List<Rigidbody> RagdollRbody;           // Ragdoll rigidbodies
    private List<Collider> RagdollCol;              // Ragdoll colliders
    private Rigidbody RagdollRoot;                  // Ragdoll root

    /// <summary>
    /// The prefab must be copied in before the child lists are built, so that its rigidbodies and
    /// colliders are picked up by GetComponentsInChildren.
    /// </summary>
    private void Awake()
    {
        // Set up robot avatars
        CopyRagdoll(PfbRtRagdoll);

        // Load components
        Anim = GetComponent<Animator>();
        MoveRbody = GetComponent<Rigidbody>();
        MoveCol = GetComponent<Collider>();

        // Set up rigidbodies and colliders
        RagdollRbody = new List<Rigidbody>(GetComponentsInChildren<Rigidbody>());
        // The movement body is removed from the list so ragdoll toggling never flips it along with
        // the limbs.
        RagdollRbody.Remove(MoveRbody);
        RagdollCol = new List<Collider>(GetComponentsInChildren<Collider>());
        RagdollCol.Remove(MoveCol);

        // Set up ragdoll root, deactivate
        RagdollRoot = Crystal.Util.FindChild("Robo01Hub001", transform).GetComponent<Rigidbody>();
        // The character starts animated, with ragdoll physics off.
        Deactivate();
    }

    /// <summary>
    /// Activate ragdoll
    /// </summary>
    public void Activate()
    {
        // Enable ragdoll, disable physics
        Enable(true);
    }

    /// <summary>
    /// Activate ragdoll on rail
    /// </summary>
    public void ActivateRail()
    {
        // Enable ragdoll, disable physics, disable root for rail
        Enable(true, true);
    }

    /// <summary>
    /// Deactivate ragdoll
    /// </summary>
    public void Deactivate()
    {
        // Disable ragdoll, enable physics
        Enable(false);
    }

    /// <summary>
    /// Enables or disables the ragdoll
    /// </summary>
    /// <param name="enable">Enable ragdoll if true</param>
    /// <param name="rail">On rail when enabled if true</param>
    private void Enable(bool enable, bool rail = false)
    {
        // Enable/disable physics
        foreach(Rigidbody r in RagdollRbody)
        {
            // Check root
            r.isKinematic = !enable;
            // On the rail the root stays kinematic without gravity, so it follows the rail while
            // the limbs stay loose.
            if(rail && r == RagdollRoot)
            {
                // Disable ready for rail
                r.useGravity = false;
                r.isKinematic = true;
            }
            else if(r == RagdollRoot)
            {
                // Off the rail the root falls again
                r.useGravity = true;
            }
        }
        foreach(Collider c in RagdollCol) { c.enabled = enable; }

        // Enable/disable animator, invert parent
        Anim.enabled = !enable;
        MoveRbody.isKinematic = !enable;
        MoveRbody.detectCollisions = !enable;
        MoveRbody.useGravity = !enable;

        // If enabling, reset forces
        if(enable)
        {
            // Reset forces
            MoveRbody.velocity = Vector3.zero;
            MoveRbody.angularVelocity = Vector3.zero;
        }

        // Enable collider
        MoveCol.enabled = !enable;
    }

    private void FixedUpdate()
    {
        // Check selected
        if(!Crystal.XInput.IsGuiSelected() && Crystal.XInput.HeldCount() == 1)
        {
            // Move ragdoll
            float dir = Input.GetMouseButton(1) ? -1 : 1;
            // At the default speed of 3, each step moves 3 * deltaTime units along x, about 0.06
            // at a 0.02 fixed step.
            MoveRbody.MovePosition(transform.position + new Vector3(dir * RailSpeed * Time.deltaTime, 0, 0));

            // Move rail with root
            Rail.position = new Vector3(MoveRbody.position.x, Rail.position.y, Rail.position.z);
        }
    }

    /// <summary>
    /// Copy ragdoll to character
    /// </summary>
    /// <param name="pfbRig">Ragdoll character</param>
    private void CopyRagdoll(GameObject pfbRig)
    {
        // Check valid
        if(pfbRig != null)
        {
            // Find pelvis
            string name = pfbRig.name;
            // The child transform must share the prefab's name, otherwise Find returns null and
            // this line throws.
            Transform pelvis = transform.Find(name).transform;
            
            // Spawn new character at pelvis position, add to parent
            GameObject copy = Instantiate(pfbRig, pelvis.position, pelvis.rotation);
            copy.transform.parent = transform;

            // Assign ragdoll as new root bone so it appears in character
            SkinnedMeshRenderer render = transform.Find("Robot01_Tinker").GetComponent<SkinnedMeshRenderer>();
            // Making the copied ragdoll the root bone makes the skinned mesh follow the ragdoll
            // bones.
            render.rootBone = copy.transform;
        }
    }
}
