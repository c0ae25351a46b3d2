// Stand-in for PUN 1.x's PhotonStream: a queue one side writes with SendNext and the other reads with ReceiveNext.
using System.Collections.Generic;

/// <summary>
/// A writing stream collects values; ToArray hands them to a reading stream built over them, so a
/// test can pass what the owner's OnPhotonSerializeView writes to a remote copy's.
/// </summary>
public class PhotonStream
{
	private readonly bool write;
	private readonly List<object> data;
	private int readPos;

	public PhotonStream(bool write, object[] incomingData)
	{
		this.write = write;
		data = incomingData == null ? new List<object>() : new List<object>(incomingData);
	}

	public bool isWriting
	{
		get { return write; }
	}

	public void SendNext(object obj)
	{
		if (!write)
		{
			UnityEngine.Debug.LogError("PhotonStream: SendNext called on a reading stream.");
			return;
		}
		data.Add(obj);
	}

	public object ReceiveNext()
	{
		if (write)
		{
			UnityEngine.Debug.LogError("PhotonStream: ReceiveNext called on a writing stream.");
			return null;
		}
		if (readPos >= data.Count)
		{
			UnityEngine.Debug.LogError("PhotonStream: ReceiveNext read past the end of the stream.");
			return null;
		}
		return data[readPos++];
	}

	public object[] ToArray()
	{
		return data.ToArray();
	}
}
