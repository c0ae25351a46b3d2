using System.Collections.Generic;
using Crystal;
using UnityEngine;

public class PlayerRagdoll : MonoBehaviour
{
    private Rigidbody MoveRbody;
    private Collider MoveCol;

    private List<Rigidbody> RagdollRbody;
    private List<Collider> RagdollCol;

    private Rigidbody RootRbody;

    private Transform TfmHead;
    private GameObject VfxDizzy;

    private Animator Anim;

    public bool IsRagdolled { get; private set; }

    /// <summary>
    /// Need MoveRbody on Player root and collider for both standup logic and movement, separate from the Ragdoll rig in children.
    /// </summary>
    private void Awake()
    {
        //store move components
        MoveRbody = GetComponent<Rigidbody>();
        MoveCol = GetComponent<Collider>();

        //store ragdoll components
        RagdollRbody = new List<Rigidbody>(GetComponentsInChildren<Rigidbody>());
        // The root's own rigidbody and collider are removed so the lists hold only the ragdoll
        // rig.
        RagdollRbody.Remove(MoveRbody);
        RagdollCol = new List<Collider>(GetComponentsInChildren<Collider>());
        RagdollCol.Remove(MoveCol);

        //store ragdoll root
        RootRbody = transform.Find("Robo01Hub001").GetComponent<Rigidbody>();

        //store ragdoll head
        TfmHead = Util.FindChild("Robo01Head", RootRbody.transform);

        // Configure must run after the lists are filled, so each ragdoll rigidbody gets a
        // PlayerPart.
        Configure();

        Anim = GetComponent<Animator>();

        // Starts animated, with the ragdoll kinematic and its colliders off.
        Deactivate();
    }

    /// <summary>
    /// Adds event subscriptions.
    /// </summary>
    private void OnEnable()
    {
        EventManager.OnKnockout += Activate;
    }

    /// <summary>
    /// Removes event suscbriptions.
    /// </summary>
    private void OnDisable()
    {
        EventManager.OnKnockout -= Activate;
    }

    private void Activate()
    {
        Enable(true);
    }

    public void Deactivate()
    {
        Enable(false);
    }

    private void Enable(bool enable)
    {
        if (enable && RagdollRbody.Count == 0)
        {
            LogWrap.LogError("No ragdoll rig found on player " + name);
        }

        //physics
        MoveRbody.detectCollisions = !enable;
        MoveRbody.useGravity = !enable;
        MoveCol.enabled = !enable;

        if (enable)
        {
            // Root motion stops so the root stays in place while the ragdoll falls.
            MoveRbody.velocity = Vector3.zero;
            MoveRbody.angularVelocity = Vector3.zero;

            Anim.applyRootMotion = false;
        }

        //ragdoll rig
        foreach (Rigidbody ragdolled in RagdollRbody)
        {
            ragdolled.isKinematic = !enable;
        }
        foreach (Collider col in RagdollCol)
        {
            col.enabled = enable;
        }

        SetDizzy(enable);

        //controller
        Anim.enabled = !enable;

        IsRagdolled = enable;
    }

    private void SetDizzy(bool enable)
    {
        if (enable)
        {
            // Each activation spawns a new dizzy effect; activating twice leaves the earlier one
            // unreferenced.
            VfxDizzy = Instantiate(Vfx.PfbDizzy);
            VfxDizzy.transform.SetParent(TfmHead);
            VfxDizzy.transform.localPosition = new Vector3(-0.4f, 0f, 0f);
            VfxDizzy.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
        }
        else
        {
            Destroy(VfxDizzy);
        }
    }

    /// <summary>
    /// Audio event transfer via component.
    /// </summary>
    private void Configure()
    {
        PlayerAudio plrAudio = GetComponent<PlayerAudio>();

        foreach (Rigidbody rb in RagdollRbody)
        {
            rb.drag = 1.5f;

            PlayerPart plrPart = rb.gameObject.AddComponent<PlayerPart>();
            plrPart.SetAudio(plrAudio);
        }
    }

    /// <summary>
    /// Add force to the ragdoll.
    /// </summary>
    public void AddForce(Vector3 force)
    {
        RootRbody.AddForce(force, ForceMode.Impulse);
    }

    /// <summary>
    /// Add torque to the ragdoll.
    /// </summary>
    public void AddTorque(Vector3 torque)
    {
        // Raises the angular velocity cap to the largest torque component, whatever its sign, so
        // the spin is not clipped by the default cap.
        RootRbody.maxAngularVelocity = Mathf.Max(new float[] { RootRbody.maxAngularVelocity, Mathf.Abs(torque.x), Mathf.Abs(torque.y), Mathf.Abs(torque.z) });
        RootRbody.AddTorque(torque, ForceMode.Force);
    }

    public Transform GetRagdollRoot()
    {
        return RootRbody.transform;
    }
}
