/*
 * Versus matchmaking. After StartMatchmaking supplies a maximum ante id, it waits for the avatar
 * panel to stop moving and checks that the selected avatar is owned. It then connects to Photon,
 * or joins directly if already connected, looking for a random two-player room whose lobby ante
 * property matches. Each failed join lowers the ante by one and retries; a failure at zero creates
 * a room at the maximum ante. When a second player arrives, the master closes the room and sends
 * ShowMatched with the room's ante. Cancel stays disabled for the first five seconds, and
 * permanently once matched.
 */
using UnityEngine;
using UnityEngine.UI;

using ExitGames.Client.Photon;

using System.Collections;

using Crystal;

using Hashtable = ExitGames.Client.Photon.Hashtable;

public class MatchingMenu : Photon.PunBehaviour {
    [SerializeField] private Button BtnCancel;

    private Crystal.TweenCollection TwnCol;

    private Versus Vs;
    private bool MatchFound;
    private RoomOptions RoomOps;

    // Room mutables
    private const string AnteKey = "a";
    /// <summary>
    /// Set by StartMatchmaking; Awake builds the options with 0 before the real maximum is known.
    /// </summary>
    private int MaxAnteId = 0;

    private float CancelDelay = 5f;

    // Setup
    private void Awake() {
        // This builds RoomOps before any join, so the update and join helpers have options to
        // write into.
        CreateRoomOptions(MaxAnteId);
        
        TwnCol = GetComponent<Crystal.TweenCollection>();

        // Initialize versus references
        Vs = GameObject.FindWithTag("Versus").GetComponent<Versus>();
    }

    private IEnumerator Start() {
        // Disable cancel button for a little bit
        yield return new WaitForSeconds(CancelDelay);
        // If a match was found during the delay, the button stays disabled.
        BtnCancel.interactable = !MatchFound;
    }

    public void StartMatchmaking(int anteId) {
        MaxAnteId = anteId;
        StartCoroutine(Matchmaking());
    }

    private IEnumerator Matchmaking() {
        LogWrap.Log(LogCat.Game, "Start matchmaking with max ante " + MaxAnteId);

        // Set the room options
        UpdateRoomOptions(MaxAnteId);

        // Wait till we're not transitioning avatar panels
        AvatarPanel avatarPanel = GameObject.FindWithTag("AvatarPanel").GetComponent<AvatarPanel>();
        while (avatarPanel.IsMoving()) {
            LogWrap.Log(LogCat.Game, "Waiting for avatar panel to settle...");
            yield return new WaitForSeconds(1f);
        }

        // Verify the client has purchased their avatar before their entering a match
        if (Avatars.IsUnlockOwned(Avatars.Idx)) {
            if (PhotonNetwork.connected) {
                JoinRoom(MaxAnteId);
            } else {
                // The connection completes later, and OnConnectedToMaster then starts the first
                // join.
                PhotonNetwork.ConnectUsingSettings(Settings.VersionStr);
            }
        } else {
            EventManager.FireModalMsg(new ModalMsgEventArgs(true, "Err", "ErrOcc", ModalMsgId.None));
            Destroy(gameObject);
        }
    }

    public void SetMatchFound() {
        MatchFound = true;
        BtnCancel.interactable = false;
    }

    // Called from the cancel-button
    public void ClkCancel() {
        TwnCol.RunTweenOuts();
        Versus.LeaveRoom();
    }

    // Room management

    private void CreateRoomOptions(int anteId) {
        // Set an ante ID as a room property
        RoomOps = new RoomOptions();
        string[] lobbyProps = { AnteKey };
        // Listing the key as a lobby property lets JoinRandomRoom filter on it.
        RoomOps.CustomRoomPropertiesForLobby = lobbyProps;
        Hashtable customProps = new Hashtable() { { AnteKey, anteId } };
        RoomOps.CustomRoomProperties = customProps;
        RoomOps.MaxPlayers = 2;
    }

    private void UpdateRoomOptions(int anteId) {
        if (RoomOps != null) {
            RoomOps.CustomRoomProperties[AnteKey] = anteId;
        }
    }

    private int GetRoomAnteId() {
        return (RoomOps != null ? (int) RoomOps.CustomRoomProperties[AnteKey] : 0);
    }

    private void JoinRoom(int anteId) {
        UpdateRoomOptions(anteId);
        // This filters on the current ante alone, so each call probes one ante level.
        PhotonNetwork.JoinRandomRoom(RoomOps.CustomRoomProperties, RoomOps.MaxPlayers);
    }

    private void CreateRoom(int anteId) {
        UpdateRoomOptions(anteId);
        PhotonNetwork.CreateRoom(null, RoomOps, null);
    }

    private void JoinOrCreateRoom() {
        PhotonNetwork.JoinOrCreateRoom("o", new RoomOptions(), null);
    }

    // Photon events

    public override void OnConnectedToMaster() {
        LogWrap.Log(LogCat.Game, "Connected to Photon Master");
        JoinRoom(MaxAnteId);
    }

    public override void OnDisconnectedFromPhoton() {
        LogWrap.LogError("Disconnected from Photon");
    }

    public override void OnCreatedRoom() {
        LogWrap.LogFormat(LogCat.Game, "Created room {0} with ante {1}", 
                          PhotonNetwork.room.Name, GetRoomAnteId());
    }

    public override void OnJoinedRoom() {
        LogWrap.LogFormat(LogCat.Game, "Local machine joined room {0}, player count is {1}", 
                                        PhotonNetwork.room.Name, 
                                        PhotonNetwork.room.PlayerCount);
        
        // The joining player sees both players here on arrival; the room's creator learns of the
        // second player in OnPhotonPlayerConnected instead.
        if (PhotonNetwork.room.PlayerCount == 2 && !MatchFound) {
            SetMatchFound();
        }
    }

    public override void OnPhotonRandomJoinFailed(object[] codeAndMsg) {
        // Create a room or probe join for another with a lower ante
        int roomAnte = GetRoomAnteId();
        LogWrap.LogFormat(LogCat.Game, "Join random room failed with room options: Ante={0}", 
                                        roomAnte);

        // For example, a maximum of 3 tries antes 3, 2, 1 and 0, and the failure at 0 creates a
        // room with ante 3.
        if (roomAnte <= 0) {
            CreateRoom(MaxAnteId);
        } else {
            JoinRoom(roomAnte - 1);
        }
    }

    public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer) {
        LogWrap.Log(LogCat.Game, "Remote player joined the room. Count = " + PhotonNetwork.room.PlayerCount);
        if (PhotonNetwork.room.PlayerCount == 2 && !MatchFound) {
            SetMatchFound();
            if (PhotonNetwork.isMasterClient) {
                // Closing the room stops further random joins into a filled match.
                PhotonNetwork.room.IsOpen = false;
                // First to connect sets the ante
                Vs.photonView.RPC("ShowMatched", PhotonTargets.AllViaServer, new object[] { 
                    (int) PhotonNetwork.room.CustomProperties[AnteKey]
                });
            }
        }
    }

    public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) {
        LogWrap.Log(LogCat.Game, "Remote player left the room");
    }

    public override void OnLeftRoom() {
        LogWrap.Log(LogCat.Game, "Local client left the room");
    }
}
