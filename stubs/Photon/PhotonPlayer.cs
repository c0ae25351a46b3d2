// Stand-in for PUN 1.x's PhotonPlayer: a player in the in-process room, local or added by a test.
/// <summary>ID is the actor number in the current room, -1 outside a room.</summary>
public class PhotonPlayer
{
	public readonly bool IsLocal;

	public int ID { get; internal set; }

	public string NickName { get; set; }

	public PhotonPlayer(bool isLocal, int actorID, string name)
	{
		IsLocal = isLocal;
		ID = actorID;
		NickName = name;
	}

	public override string ToString()
	{
		return "#" + ID + " '" + NickName + "'";
	}
}
