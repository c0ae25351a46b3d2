using UnityEngine;

/// <summary>
/// Base of the game's cameras: Activate turns the camera on, Deactivate turns it off, and
/// BloomOn/BloomOff switch the bloom effect set on it. Whether a camera starts on is left as
/// the scene set its Camera.
/// </summary>
[RequireComponent(typeof(Camera))]
public class GenericCamera : MonoBehaviour
{
	[SerializeField]
	private Behaviour Bloom; // the camera's bloom image effect; none means no bloom

	protected Camera Cam;

	protected virtual void Awake()
	{
		Cam = GetComponent<Camera>();
	}

	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
	}

	protected virtual void Activate()
	{
		Cam.enabled = true;
	}

	protected virtual void Deactivate()
	{
		Cam.enabled = false;
	}

	protected void BloomOn()
	{
		SetBloom(true);
	}

	protected void BloomOff()
	{
		SetBloom(false);
	}

	private void SetBloom(bool on)
	{
		if (Bloom != null)
		{
			Bloom.enabled = on;
		}
	}
}
