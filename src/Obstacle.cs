/*
 * Base for level obstacles. Awake picks the themed mesh resource, caches the rigidbody, and sorts
 * the object into platform or hazard by whether a DamageTrigger is attached, setting tag and layer
 * to match. Start detaches and pins the optional shadow, and subclasses call UpdateShadow to keep
 * it following. Disable and Reset hide and restore the object together with its shadow, and Reset
 * also replays audio from the stored pose.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Collider))]
public class Obstacle : ThemedAsset
{
	[SerializeField]
	private ObstacleRsc RscMesh;

	[SerializeField]
	protected AudioNode AudNode;

	[SerializeField]
	private ObstacleShadow Shadow;

	protected Rigidbody Rbody;

	protected bool IsPlatform;

	protected Vector3 ResetPos = Vector3.zero;

	protected Quaternion ResetRot = Quaternion.identity;

	protected override void Awake()
	{
		// RscBase is assigned ahead of base.Awake; moving this after the call would leave it unset
		// while the base Awake runs.
		if (ResourceNames.IsValid(RscMesh, base.gameObject))
		{
			RscBase = ResourceNames.Get(RscMesh);
		}
		base.Awake();
		Rbody = GetComponent<Rigidbody>();
		// Without a DamageTrigger the object is handled as a platform: it is untagged, so
		// ObstacleReset ignores it, and it goes on the Environment layer.
		IsPlatform = GetComponent<DamageTrigger>() == null;
		if (IsPlatform)
		{
			base.tag = "Untagged";
			Layers.SetLayer(base.gameObject, Layers.Environment, true);
		}
		else
		{
			base.tag = "Obstacle";
			Layers.SetLayer(base.gameObject, Layers.Obstacle, true);
		}
	}

	protected virtual void OnDestroy()
	{
		Object.Destroy(Shadow.Obj);
	}

	protected virtual void Start()
	{
		InitShadow();
	}

	public void Disable()
	{
		base.gameObject.SetActive(false);
		if (Shadow.Obj != null)
		{
			Shadow.Obj.SetActive(false);
		}
	}

	/// <summary>
	/// The pose is stored so that later parameterless Reset calls, including Mover's, return the
	/// object here.
	/// </summary>
	public virtual void Reset(Vector3 pos, Quaternion rot)
	{
		ResetPos = pos;
		ResetRot = rot;
		Reset();
	}

	public virtual void Reset()
	{
		base.transform.position = ResetPos;
		base.transform.rotation = ResetRot;
		base.gameObject.SetActive(true);
		if (Shadow.Obj != null)
		{
			UpdateShadow();
			Shadow.Obj.SetActive(true);
		}
		if (AudNode != null)
		{
			AudNode.Play();
		}
	}

	public ObstacleRsc GetRscType()
	{
		return RscMesh;
	}

	protected void SetAudio(float pitch, float startTimeNormalised)
	{
		if (AudNode != null)
		{
			AudNode.ModifyPitch(pitch);
			AudNode.SkipTo(startTimeNormalised);
		}
	}

	private void InitShadow()
	{
		if (Shadow.Obj != null)
		{
			if (Shadow.Unparent)
			{
				Shadow.Obj.transform.SetParent(null, true);
			}
			if (Shadow.WorldOverride)
			{
				// Only Y is forced to WorldY; X and Z keep the shadow's current placement.
				Shadow.Obj.transform.position = new Vector3(Shadow.Obj.transform.position.x, Shadow.WorldY, Shadow.Obj.transform.position.z);
				Shadow.Obj.transform.eulerAngles = Shadow.Obj.transform.eulerAngles + Shadow.WorldRotOffset;
			}
		}
	}

	protected void UpdateShadow()
	{
		if (Shadow.IsFollow())
		{
			// Each axis either copies the obstacle's position or keeps the shadow's own; for
			// example, with only FollowX set, the shadow slides along X alone.
			Shadow.Obj.transform.position = new Vector3(Shadow.FollowX ? base.transform.position.x : Shadow.Obj.transform.position.x, Shadow.FollowY ? base.transform.position.y : Shadow.Obj.transform.position.y, Shadow.FollowZ ? base.transform.position.z : Shadow.Obj.transform.position.z);
		}
	}
}
