// Stand-in for PUN 1.x's small types: PunRPC, PhotonTargets, RoomOptions, TypedLobby, PhotonMessageInfo.
using System;

using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>Marks a method that PhotonView.RPC may call by name.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public enum PhotonTargets
{
	All,
	Others,
	MasterClient,
	AllBuffered,
	OthersBuffered,
	AllViaServer,
	AllBufferedViaServer
}

/// <summary>Settings a room is created with; the room keeps its own copy.</summary>
public class RoomOptions
{
	public bool IsVisible = true;
	public bool IsOpen = true;
	public byte MaxPlayers;
	public Hashtable CustomRoomProperties;
	public string[] CustomRoomPropertiesForLobby;
}

/// <summary>A lobby by name; rooms here are all in the one default lobby.</summary>
public class TypedLobby
{
	public string Name;
}

/// <summary>Who sent an RPC or a serialized update, and through which view.</summary>
public struct PhotonMessageInfo
{
	public readonly PhotonPlayer sender;
	public readonly double timestamp;
	public readonly PhotonView photonView;

	public PhotonMessageInfo(PhotonPlayer player, double timestamp, PhotonView view)
	{
		this.sender = player;
		this.timestamp = timestamp;
		this.photonView = view;
	}
}
