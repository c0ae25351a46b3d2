// Stand-in for PUN 1.x's Photon.MonoBehaviour (photonView property) and Photon.PunBehaviour (overridable callbacks).
namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		private PhotonView pvCache;

		public PhotonView photonView
		{
			get
			{
				if (pvCache == null)
				{
					pvCache = PhotonView.Get(this);
				}
				return pvCache;
			}
		}
	}

	/// <summary>
	/// The callbacks the PhotonNetwork stand-in delivers by name; a subclass overrides the ones it needs.
	/// </summary>
	public class PunBehaviour : Photon.MonoBehaviour
	{
		public virtual void OnConnectedToMaster()
		{
		}

		public virtual void OnDisconnectedFromPhoton()
		{
		}

		public virtual void OnCreatedRoom()
		{
		}

		public virtual void OnJoinedRoom()
		{
		}

		public virtual void OnLeftRoom()
		{
		}

		public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg)
		{
		}

		public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
		{
		}

		public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
		{
		}
	}
}
