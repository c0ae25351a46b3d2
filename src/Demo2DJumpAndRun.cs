using UnityEngine;
// Boxes get spawned by the master client when it joins a room.

public class Demo2DJumpAndRun : MonoBehaviour
{
    private void OnJoinedRoom()
    {
        // Only the master spawns, so the boxes are created once per room.
        if (!PhotonNetwork.isMasterClient)
        {
            return;  // don't create new boxes if we are not the master
        }

        // Two columns of three boxes at x = -4.5 and x = 4.5, stacked one unit apart from y 3.5 to
        // 5.5.
        PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(-4.5f, 5.5f, 0), Quaternion.identity, 0, null);
        PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(-4.5f, 4.5f, 0), Quaternion.identity, 0, null);
        PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(-4.5f, 3.5f, 0), Quaternion.identity, 0, null);

        PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(4.5f, 5.5f, 0), Quaternion.identity, 0, null);
        PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(4.5f, 4.5f, 0), Quaternion.identity, 0, null);
        PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(4.5f, 3.5f, 0), Quaternion.identity, 0, null);
    }
}
