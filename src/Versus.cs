/*
 * Runs head-to-head matches over Photon. Matched clients agree on an ante, the master client opens
 * the matched menu over the network, and StartGame seeds randomness and presses the play button.
 * When a game starts each client spawns a networked player and pays the ante, and a knockout sends
 * WinPot to the other side. Restart and mode changes leave the room, and leaving destroys the
 * networked player.
 */
using UnityEngine;

public class Versus: Photon.PunBehaviour
{
	public static int[] Antes = { 100, 250, 500 };
	public static int CurrAnte = 0;
	/// <summary>
	/// Both players pay the ante, so an ante of 250 makes a pot of 500.
	/// </summary>
	public static int CurrPot { get { return CurrAnte * 2; } }

	private const string RscMatchedMenu = "PnlMatchedMenu";
	private const string RscPlrNet = "PlayerNet";

	private GameObject PlrNet;

	private void Awake()
	{
		PhotonNetwork.autoJoinLobby = false;
	}

	private void OnEnable()
	{
		EventManager.OnGame += OnGame;
		EventManager.OnKnockout += OnKnockout;
		EventManager.OnRestart += OnRestart;
		EventManager.OnMode += OnMode;
		EventManager.OnSignIn += RefreshUsername;
		EventManager.OnSignOut += RefreshUsername;
	}

	private void OnDisable()
	{
		EventManager.OnGame -= OnGame;
		EventManager.OnKnockout -= OnKnockout;
		EventManager.OnRestart -= OnRestart;
		EventManager.OnMode -= OnMode;
		EventManager.OnSignIn -= RefreshUsername;
		EventManager.OnSignOut -= RefreshUsername;
	}

	private void Start()
	{
		RefreshUsername();
	}

	private void RefreshUsername()
	{
		PhotonNetwork.playerName = SocialManager.GetUsername();
	}
	
	public static string[] GetOtherNames()
	{
		var others = PhotonNetwork.otherPlayers;
		var names = new string[others.Length];

		for (var i = 0; i < names.Length; i++)
		{
			names[i] = others[i].NickName;
		}

		return names;
	}

	public static int GetAnteAmt(int anteId)
	{
		// Out-of-range ids fall back to the first ante, so id 3 or -1 gives 100.
		return (anteId >= 0) && (anteId < Antes.Length) ? Antes[anteId] : Antes[0];
	}

	[PunRPC]
	public void ShowMatched(int anteId)
	{
		CurrAnte = GetAnteAmt(anteId);
		
		// needs a network connection to pass events, so instantiate it instead.
		if (PhotonNetwork.isMasterClient)
		{
			PhotonNetwork.Instantiate(RscMatchedMenu, Vector3.zero, Quaternion.identity, 0);
		}
	}

	[PunRPC]
	public void StartGame(int seed, PhotonMessageInfo info)
	{
		// Clients that receive the same seed get the same random sequences.
		Crystal.Util.SeedSet(seed);
		GameObject.FindWithTag("PlayBuy").GetComponent<PlayBuy>().ClkPlayBuy();
	}
	
	public static void LeaveRoom()
	{
		if (PhotonNetwork.inRoom)
		{
			PhotonNetwork.LeaveRoom();
		}
	}
	
	private void OnGame()
	{
		if (PhotonNetwork.connected && PhotonNetwork.inRoom)
		{
			// The avatar index travels to the other clients as instantiation data.
			PlrNet = PhotonNetwork.Instantiate(RscPlrNet, Vector3.zero, Quaternion.identity, 0, new object[] { Avatars.Idx });
			// The ante is only charged when one is set, so with CurrAnte at 0 a game costs
			// nothing.
			if (CurrAnte > 0) { Coins.Subtract(CurrAnte); }
		}
	}

	private void OnKnockout()
	{
		if (PhotonNetwork.inRoom)
		{
			// The one knocked out tells the other side, which wins the pot; clearing the ante on
			// both sides pays the pot once, whoever falls next.
			photonView.RPC("WinPot", PhotonTargets.Others);
			CurrAnte = 0;
		}
	}

	[PunRPC]
	public void WinPot()
	{
		// CurrPot is derived from the ante, so the pot must be added before the ante is cleared.
		Coins.Add(CurrPot);
		CurrAnte = 0;
	}

	private void OnRestart()
	{
		CurrAnte = 0;
		LeaveRoom();
	}

	private void OnMode(ModeEventArgs e)
	{
		LeaveRoom();
	}

	public override void OnLeftRoom()
	{
		if (PlrNet != null) { PhotonNetwork.Destroy(PlrNet); }
	}
}
