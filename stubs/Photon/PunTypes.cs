// Stand-in for PUN 1.x's small types: PunRPC, PhotonTargets, RoomOptions, TypedLobby, PhotonMessageInfo; and SentRpc, what the PhotonNetwork stand-in keeps of an RPC sent to other clients.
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

/// <summary>An RPC this client sent to other clients, as the PhotonNetwork stand-in keeps it.</summary>
public class SentRpc
{
	public readonly PhotonView View;
	public readonly string MethodName;
	public readonly PhotonTargets Target;
	public readonly object[] Parameters;

	public SentRpc(PhotonView view, string methodName, PhotonTargets target, object[] parameters)
	{
		View = view;
		MethodName = methodName;
		Target = target;
		Parameters = parameters ?? new object[0];
	}
}
