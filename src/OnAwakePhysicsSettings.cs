/*
 * On awake, makes the object's physics body kinematic when its PhotonView is not locally owned,
 * checking for a 3D Rigidbody first and looking for a Rigidbody2D only when none exists.
 */
using Photon;
using UnityEngine;

// Add this to a remote 3D/2D character for 2D physics settings.


[RequireComponent(typeof(PhotonView))]
public class OnAwakePhysicsSettings : Photon.MonoBehaviour
{
    public void Awake()
    {
        if (!this.photonView.isMine)
        {
            Rigidbody rigidbody = this.GetComponent<Rigidbody>();
            if (rigidbody != null)
            {
                rigidbody.isKinematic = true;
            }
            else
            {
                Rigidbody2D rigidbody2D = this.GetComponent<Rigidbody2D>();
                if (rigidbody2D != null)
                {
                    rigidbody2D.isKinematic = true;
                }
            }
        }
    }
}
