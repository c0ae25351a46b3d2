// Stand-in for PUN 1.x's Room: a room held in process by the PhotonNetwork stand-in.
using System.Collections.Generic;

using Hashtable = ExitGames.Client.Photon.Hashtable;

public class Room
{
	internal readonly List<PhotonPlayer> Players = new List<PhotonPlayer>();
	internal int MasterClientId;
	internal int LastActorNumber;
	internal string[] PropertiesListedInLobby;

	public string Name { get; private set; }

	public bool IsOpen { get; set; }

	public bool IsVisible { get; set; }

	/// <summary>0 means no limit.</summary>
	public byte MaxPlayers { get; set; }

	public Hashtable CustomProperties { get; private set; }

	internal Room(string name, RoomOptions options)
	{
		Name = name;
		options = options ?? new RoomOptions();
		IsOpen = options.IsOpen;
		IsVisible = options.IsVisible;
		MaxPlayers = options.MaxPlayers;
		CustomProperties = new Hashtable();
		if (options.CustomRoomProperties != null)
		{
			foreach (KeyValuePair<object, object> pair in options.CustomRoomProperties)
			{
				CustomProperties[pair.Key] = pair.Value;
			}
		}
		PropertiesListedInLobby = options.CustomRoomPropertiesForLobby ?? new string[0];
	}

	public int PlayerCount
	{
		get { return Players.Count; }
	}

	internal bool IsFull
	{
		get { return MaxPlayers > 0 && Players.Count >= MaxPlayers; }
	}

	internal bool Contains(PhotonPlayer player)
	{
		return Players.Contains(player);
	}

	/// <summary>Adds a player under the next actor number; the first one in becomes master.</summary>
	internal void Add(PhotonPlayer player)
	{
		player.ID = ++LastActorNumber;
		Players.Add(player);
		if (Players.Count == 1)
		{
			MasterClientId = player.ID;
		}
	}

	/// <summary>Removes a player; if it was the master, the lowest actor number left takes over. Answers the new master, or null if unchanged.</summary>
	internal PhotonPlayer Remove(PhotonPlayer player)
	{
		bool wasMaster = player.ID == MasterClientId;
		Players.Remove(player);
		if (!wasMaster || Players.Count == 0)
		{
			return null;
		}
		PhotonPlayer next = Players[0];
		for (int i = 1; i < Players.Count; i++)
		{
			if (Players[i].ID < next.ID)
			{
				next = Players[i];
			}
		}
		MasterClientId = next.ID;
		return next;
	}

	public override string ToString()
	{
		return "Room '" + Name + "' " + PlayerCount + "/" + MaxPlayers + (IsOpen ? " open" : " closed");
	}
}
