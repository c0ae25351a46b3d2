// Stand-in for PUN 1.x's PhotonNetwork: an in-process game server; rooms live in this process and callbacks are delivered at once.
using System;
using System.Collections.Generic;

using UnityEngine;

using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Connecting and joining work on this machine. A room holds the local player until a test adds
/// another (AddRemotePlayer); a test may also open a room held by a remote player (AddRemoteRoom)
/// for JoinRandomRoom to find. RPCs reach the [PunRPC] methods in process for targets that include
/// this client; those that reach other clients are kept in SentRpcs, and a test delivers another
/// client's RPC or Instantiate with ReceiveRpc/ReceiveInstantiate. Instantiate loads the prefab
/// through Resources and carries instantiationData.
/// </summary>
public static class PhotonNetwork
{
	/// <summary>Photon's error code for "no random match found".</summary>
	public const short ErrorNoRandomMatchFound = 32760;
	public const short ErrorGameIdAlreadyExists = 32766;
	public const short ErrorGameFull = 32765;
	public const short ErrorGameClosed = 32764;

	private const int MaxViewIds = 1000;

	private static readonly List<Room> Rooms = new List<Room>();
	private static readonly List<GameObject> Instantiated = new List<GameObject>();
	private static int lastViewNumber;
	private static int lastRoomNumber;

	/// <summary>The RPCs this client sent that reach other clients (all but MasterClient on the master), in order.</summary>
	public static readonly List<SentRpc> SentRpcs = new List<SentRpc>();

	public static bool autoJoinLobby = true;

	public static bool connected { get; private set; }

	public static bool insideLobby { get; private set; }

	public static string gameVersion { get; private set; }

	public static Room room { get; private set; }

	public static PhotonPlayer player { get; private set; } = new PhotonPlayer(true, -1, string.Empty);

	public static bool inRoom
	{
		get { return room != null; }
	}

	public static string playerName
	{
		get { return player.NickName; }
		set { player.NickName = value; }
	}

	public static bool isMasterClient
	{
		get { return room != null && room.MasterClientId == player.ID; }
	}

	public static PhotonPlayer masterClient
	{
		get { return room == null ? null : FindPlayer(room.MasterClientId); }
	}

	public static PhotonPlayer[] otherPlayers
	{
		get
		{
			if (room == null)
			{
				return new PhotonPlayer[0];
			}
			return room.Players.FindAll(p => p != player).ToArray();
		}
	}

	// Connection

	public static bool ConnectUsingSettings(string version)
	{
		if (connected)
		{
			Debug.LogWarning("PhotonNetwork: ConnectUsingSettings() called while already connected.");
			return false;
		}
		gameVersion = version;
		connected = true;
		if (autoJoinLobby)
		{
			insideLobby = true;
			PhotonCallbacks.Send("OnJoinedLobby");
		}
		else
		{
			PhotonCallbacks.Send("OnConnectedToMaster");
		}
		return true;
	}

	// Rooms

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!CanEnterRoom("CreateRoom"))
		{
			return false;
		}
		if (roomName != null && FindRoom(roomName) != null)
		{
			PhotonCallbacks.Send("OnPhotonCreateRoomFailed", new object[] { ErrorGameIdAlreadyExists, "A game with this name already exists." });
			return true;
		}
		CreateAndEnter(roomName, roomOptions);
		return true;
	}

	public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!CanEnterRoom("JoinOrCreateRoom"))
		{
			return false;
		}
		Room existing = FindRoom(roomName);
		if (existing == null)
		{
			CreateAndEnter(roomName, roomOptions);
		}
		else if (!existing.IsOpen || existing.IsFull)
		{
			PhotonCallbacks.Send("OnPhotonJoinRoomFailed", new object[] { existing.IsOpen ? ErrorGameFull : ErrorGameClosed, "Game " + (existing.IsOpen ? "full" : "closed") + "." });
		}
		else
		{
			Enter(existing);
		}
		return true;
	}

	/// <summary>Joins an open, visible, not full room whose lobby-listed properties equal every expected one (and whose player limit is the expected one, unless that is 0).</summary>
	public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
	{
		if (!CanEnterRoom("JoinRandomRoom"))
		{
			return false;
		}
		Room found = Rooms.Find(r => Matches(r, expectedCustomRoomProperties, expectedMaxPlayers));
		if (found == null)
		{
			PhotonCallbacks.Send("OnPhotonRandomJoinFailed", new object[] { ErrorNoRandomMatchFound, "No match found" });
		}
		else
		{
			Enter(found);
		}
		return true;
	}

	/// <summary>Leaves the room: objects instantiated through PhotonNetwork are destroyed on this client, then OnLeftRoom.</summary>
	public static bool LeaveRoom()
	{
		if (room == null)
		{
			Debug.LogWarning("PhotonNetwork: LeaveRoom() called while not in a room.");
			return false;
		}
		Room left = room;
		left.Remove(player);
		if (left.PlayerCount == 0)
		{
			Rooms.Remove(left);
		}
		room = null;
		player.ID = -1;
		GameObject[] objects = Instantiated.ToArray();
		Instantiated.Clear();
		for (int i = 0; i < objects.Length; i++)
		{
			if (objects[i] != null)
			{
				UnityEngine.Object.Destroy(objects[i]);
			}
		}
		PhotonCallbacks.Send("OnLeftRoom");
		return true;
	}

	// Objects

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
	{
		return Instantiate(prefabName, position, rotation, group, null);
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
	{
		if (room == null)
		{
			Debug.LogError("PhotonNetwork: Instantiate(" + prefabName + ") needs a room.");
			return null;
		}
		return InstantiateOwned(prefabName, position, rotation, player.ID, data);
	}

	/// <summary>A room object owned by the master client; only the master client may create one.</summary>
	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
	{
		if (!isMasterClient)
		{
			Debug.LogError("PhotonNetwork: InstantiateSceneObject(" + prefabName + ") needs the master client in a room.");
			return null;
		}
		return InstantiateOwned(prefabName, position, rotation, 0, data);
	}

	public static void Destroy(GameObject targetGo)
	{
		if (targetGo == null)
		{
			return;
		}
		PhotonView view = targetGo.GetComponent<PhotonView>();
		if (room != null && view != null && !view.isMine && !isMasterClient)
		{
			Debug.LogError("PhotonNetwork: Destroy(" + targetGo.name + ") refused: client is neither owner nor master client.");
			return;
		}
		Instantiated.Remove(targetGo);
		UnityEngine.Object.Destroy(targetGo);
	}

	// RPC

	internal static void RPC(PhotonView view, string methodName, PhotonTargets target, object[] parameters)
	{
		if (room == null)
		{
			Debug.LogWarning("PhotonNetwork: RPC " + methodName + " can only be sent in a room.");
			return;
		}
		bool toLocal = target == PhotonTargets.All || target == PhotonTargets.AllBuffered || target == PhotonTargets.AllViaServer
			|| target == PhotonTargets.AllBufferedViaServer || (target == PhotonTargets.MasterClient && isMasterClient);
		if (target != PhotonTargets.MasterClient || !isMasterClient)
		{
			SentRpcs.Add(new SentRpc(view, methodName, target, parameters));
		}
		if (!toLocal)
		{
			return;
		}
		if (view.ExecuteRpc(methodName, parameters, player) == 0)
		{
			Debug.LogError("PhotonView with ID " + view.viewID + " has no method \"" + methodName + "\" marked with [PunRPC] that takes these parameters.");
		}
	}

	// Test-side calls: what another client or the server would do.

	/// <summary>Another player joins the local player's room; raises OnPhotonPlayerConnected. Answers null if the room is closed or full.</summary>
	public static PhotonPlayer AddRemotePlayer(string name)
	{
		if (room == null)
		{
			throw new InvalidOperationException("AddRemotePlayer needs the local player in a room.");
		}
		if (!room.IsOpen || room.IsFull)
		{
			Debug.LogWarning("PhotonNetwork: remote player " + name + " cannot join " + room);
			return null;
		}
		PhotonPlayer remote = new PhotonPlayer(false, -1, name);
		room.Add(remote);
		PhotonCallbacks.Send("OnPhotonPlayerConnected", remote);
		return remote;
	}

	/// <summary>An RPC from a remote player in the room arrives at this client's view, with that player as the PhotonMessageInfo sender.</summary>
	public static void ReceiveRpc(PhotonView view, string methodName, PhotonPlayer sender, params object[] parameters)
	{
		if (room == null || sender == null || sender == player || !room.Contains(sender))
		{
			throw new InvalidOperationException("ReceiveRpc needs a remote player in the local player's room.");
		}
		if (view.ExecuteRpc(methodName, parameters, sender) == 0)
		{
			Debug.LogError("PhotonView with ID " + view.viewID + " has no method \"" + methodName + "\" marked with [PunRPC] that takes these parameters.");
		}
	}

	/// <summary>A remote player's PhotonNetwork.Instantiate arrives: this client's copy, owned by that player.</summary>
	public static GameObject ReceiveInstantiate(PhotonPlayer sender, string prefabName, Vector3 position, Quaternion rotation, object[] data)
	{
		if (room == null || sender == null || sender == player || !room.Contains(sender))
		{
			throw new InvalidOperationException("ReceiveInstantiate needs a remote player in the local player's room.");
		}
		return InstantiateOwned(prefabName, position, rotation, sender.ID, data);
	}

	/// <summary>A room made by a remote player (its master), for JoinRandomRoom or JoinOrCreateRoom to find. Every custom property is listed in the lobby.</summary>
	public static Room AddRemoteRoom(string roomName, Hashtable customProperties, byte maxPlayers, string masterName)
	{
		RoomOptions options = new RoomOptions();
		options.MaxPlayers = maxPlayers;
		options.CustomRoomProperties = customProperties;
		if (customProperties != null)
		{
			List<string> keys = new List<string>();
			foreach (object key in customProperties.Keys)
			{
				keys.Add(key as string);
			}
			options.CustomRoomPropertiesForLobby = keys.ToArray();
		}
		Room made = new Room(roomName ?? NewRoomName(), options);
		made.Add(new PhotonPlayer(false, -1, masterName));
		Rooms.Add(made);
		return made;
	}

	/// <summary>Back to the first state: disconnected, no rooms, no objects; nothing is called back.</summary>
	public static void Reset()
	{
		Rooms.Clear();
		Instantiated.Clear();
		SentRpcs.Clear();
		room = null;
		connected = false;
		insideLobby = false;
		autoJoinLobby = true;
		gameVersion = null;
		lastViewNumber = 0;
		lastRoomNumber = 0;
		player = new PhotonPlayer(true, -1, string.Empty);
	}

	// Internals

	internal static PhotonPlayer FindPlayer(int actorID)
	{
		if (room == null)
		{
			return actorID == player.ID ? player : null;
		}
		return room.Players.Find(p => p.ID == actorID);
	}

	private static bool CanEnterRoom(string operation)
	{
		if (!connected)
		{
			Debug.LogError("PhotonNetwork: " + operation + "() needs a connection; call ConnectUsingSettings() first.");
			return false;
		}
		if (room != null)
		{
			Debug.LogError("PhotonNetwork: " + operation + "() called while already in room " + room.Name + ".");
			return false;
		}
		return true;
	}

	private static Room FindRoom(string roomName)
	{
		return Rooms.Find(r => r.Name == roomName);
	}

	private static string NewRoomName()
	{
		return "Room" + (++lastRoomNumber);
	}

	private static bool Matches(Room candidate, Hashtable expected, byte expectedMaxPlayers)
	{
		if (!candidate.IsOpen || !candidate.IsVisible || candidate.IsFull)
		{
			return false;
		}
		if (expectedMaxPlayers > 0 && candidate.MaxPlayers != expectedMaxPlayers)
		{
			return false;
		}
		if (expected == null)
		{
			return true;
		}
		foreach (KeyValuePair<object, object> pair in expected)
		{
			// Only properties listed for the lobby are visible to matchmaking.
			if (Array.IndexOf(candidate.PropertiesListedInLobby, pair.Key as string) < 0)
			{
				return false;
			}
			if (!candidate.CustomProperties.ContainsKey(pair.Key) || !object.Equals(candidate.CustomProperties[pair.Key], pair.Value))
			{
				return false;
			}
		}
		return true;
	}

	private static void CreateAndEnter(string roomName, RoomOptions options)
	{
		Room made = new Room(roomName ?? NewRoomName(), options);
		Rooms.Add(made);
		insideLobby = false;
		made.Add(player);
		room = made;
		PhotonCallbacks.Send("OnCreatedRoom");
		PhotonCallbacks.Send("OnJoinedRoom");
	}

	private static void Enter(Room target)
	{
		insideLobby = false;
		target.Add(player);
		room = target;
		PhotonCallbacks.Send("OnJoinedRoom");
	}

	private static GameObject InstantiateOwned(string prefabName, Vector3 position, Quaternion rotation, int ownerId, object[] data)
	{
		GameObject prefab = Resources.Load<GameObject>(prefabName);
		if (prefab == null)
		{
			Debug.LogError("PhotonNetwork: no prefab '" + prefabName + "' in Resources.");
			return null;
		}
		PhotonView[] prefabViews = prefab.GetComponentsInChildren<PhotonView>(true);
		if (prefabViews.Length == 0)
		{
			Debug.LogError("PhotonNetwork: prefab '" + prefabName + "' has no PhotonView and cannot be instantiated over the network.");
			return null;
		}
		int[] viewIds = new int[prefabViews.Length];
		for (int i = 0; i < viewIds.Length; i++)
		{
			viewIds[i] = ownerId * MaxViewIds + (lastViewNumber++ % (MaxViewIds - 1)) + 1;
		}
		// The copy's Awake already reads its PhotonView, so the prefab carries the values while it is
		// copied, and the copy gets them again afterwards.
		int[] oldOwners = new int[prefabViews.Length];
		int[] oldIds = new int[prefabViews.Length];
		object[][] oldData = new object[prefabViews.Length][];
		for (int i = 0; i < prefabViews.Length; i++)
		{
			oldOwners[i] = prefabViews[i].ownerId;
			oldIds[i] = prefabViews[i].viewID;
			oldData[i] = prefabViews[i].instantiationData;
			Assign(prefabViews[i], ownerId, viewIds[i], data);
		}
		GameObject go;
		try
		{
			go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
		}
		finally
		{
			for (int i = 0; i < prefabViews.Length; i++)
			{
				prefabViews[i].ownerId = oldOwners[i];
				prefabViews[i].viewID = oldIds[i];
				prefabViews[i].instantiationData = oldData[i];
			}
		}
		PhotonView[] views = go.GetComponentsInChildren<PhotonView>(true);
		for (int i = 0; i < views.Length && i < viewIds.Length; i++)
		{
			Assign(views[i], ownerId, viewIds[i], data);
		}
		Instantiated.Add(go);
		return go;
	}

	private static void Assign(PhotonView view, int ownerId, int viewId, object[] data)
	{
		view.ownerId = ownerId;
		view.viewID = viewId;
		view.instantiationData = data;
	}
}
