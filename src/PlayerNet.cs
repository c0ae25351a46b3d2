/*
 * Mirrors the player across the Photon network. The instance owned by this client follows the
 * object tagged Player each frame and sends that object's Running animator flag. Any other
 * instance builds the remote avatar's model from its instantiation data, strips its physics, and
 * applies each received Running flag to that model's animator.
 */
using Crystal;
using UnityEngine;

public class PlayerNet : Photon.MonoBehaviour
{
    private Transform TfmLocal;
    private Animator AnmLocal;

    private GameObject ObjRemote;
    private Animator AnmRemote;

    private int HashRunning;

    private void Awake()
    {
        TfmLocal = GameObject.FindWithTag("Player").transform;
        AnmLocal = TfmLocal.GetComponent<Animator>();

        HashRunning = Animator.StringToHash("Running");

        name = photonView.isMine ? "PlayerNetLocal" : "PlayerNetRemote";

        // Only remote copies get a visible avatar; the owner's own player is the real object found
        // by tag.
        if (!photonView.isMine)
        {
            //set remote player avatar
            int idx = (int)photonView.instantiationData[0];
            idx = Avatars.ValidateIdx(idx);
            LogWrap.Log(LogCat.Game, "Remote avatar index is " + idx);
            GameObject prfbRemote = Avatars.GetRscModel(idx);
            ObjRemote = Instantiate(prfbRemote);
            ObjRemote.transform.SetParent(transform);
            ObjRemote.transform.localPosition = Vector3.zero;
            ObjRemote.transform.localRotation = Quaternion.identity;
            AnmRemote = ObjRemote.GetComponent<Animator>();
            AnmRemote.runtimeAnimatorController = Util.LoadResourceRAC(ResourceNames.Get(Avatars.GetDefinition(idx).Controller));
            AnmRemote.applyRootMotion = false;

            //remove physics components
            CharacterJoint[] cjList = GetComponentsInChildren<CharacterJoint>();
            // These lists are gathered after the avatar model is parented here, so they include
            // its components and this object's own. Joints are destroyed before rigidbodies
            // because Unity won't remove a Rigidbody while a CharacterJoint still depends on it.
            Rigidbody[] rbList = GetComponentsInChildren<Rigidbody>();
            Collider[] colList = GetComponentsInChildren<Collider>();
            Transform[] tfmList = GetComponentsInChildren<Transform>();

            for (int i = 0; i < cjList.Length; i++)
            {
                DestroyImmediate(cjList[i]);
            }
            for (int i = 0; i < rbList.Length; i++)
            {
                DestroyImmediate(rbList[i]);
            }
            for (int i = 0; i < colList.Length; i++)
            {
                DestroyImmediate(colList[i]);
            }
            // Retagging keeps lookups by the RagdollRoot tag from finding this remote copy.
            for(int i = 0; i < tfmList.Length; i++)
            {
                if (tfmList[i].CompareTag("RagdollRoot"))
                {
                    tfmList[i].tag = "Untagged";
                }
            }
        }
    }

    private void Update()
    {
        if (photonView.isMine)
        {
            if (TfmLocal != null)
            {
                transform.position = TfmLocal.position;
                transform.rotation = TfmLocal.rotation;
            }
        }
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // The reading side takes exactly one bool per update, matching the single value written
        // here.
        if (stream.isWriting)
        {
            stream.SendNext(AnmLocal.GetBool(HashRunning));
        }
        else
        {
            AnmRemote.SetBool(HashRunning, (bool)stream.ReceiveNext());
        }
    }
}
