/*
 * Collectible that shows a themed mesh turning at its idle rotation. On contact with a
 * Player-tagged collider it grants coins or shields, plays a collect animation and destroys
 * itself. Awake picks the resource path before the base loads the mesh, and the rotate and
 * translate components are added to that loaded mesh.
 */
using System.Collections;
using Crystal;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Pickup : ThemedAsset
{
	[SerializeField] private PickupRsc RscMesh;
	[SerializeField] private Vector3 IdleRot;
	[SerializeField] private Vector3 CollectRot;
	[SerializeField] private Vector3 CollectTrans;
	[SerializeField] private TweenCurve CollectCurve;
	[SerializeField] private float CollectTime;
	[SerializeField] private ParticleSystem CollectVfx;
	[SerializeField] private Text3d CollectText;

	private Collider Col;
	private PropRotate PropRot;

	protected override void Awake()
	{
		// RscBase must be set before base.Awake, since ThemedAsset loads the mesh from it there.
		if (ResourceNames.IsValid(RscMesh, gameObject))
		{
			RscBase = ResourceNames.Get(RscMesh);
		}

		base.Awake();

		Col = GetComponent<Collider>();

		PropRot = ThemedMesh.AddComponent<PropRotate>();
		PropRot.Set(IdleRot);
	}

	private void OnTriggerEnter(Collider c)
	{
		if (c.gameObject.CompareTag("Player"))
		{
			// Disabling the trigger first keeps a second overlap from granting the pickup twice
			// while the collect animation runs.
			Col.enabled = false;
			Process();

			StartCoroutine(Consume());
		}
	}

	private void Process()
	{
		switch (RscMesh)
		{
			case PickupRsc.Coin:
				Coins.Add(Coins.Mult);
				break;
			case PickupRsc.MegaCoin:
				// A mega coin pays Mega times the current multiplier and also reports its
				// achievement as complete.
				Coins.Add(Coins.Mega * Coins.Mult);
				SocialManager.ReportAchievement("ACHIEVEMENT_ID", SocialManager.ProgressComplete, false);
				break;
			case PickupRsc.Shield:
				Shields.Add(Shields.Mult);
				break;
			default:
				LogWrap.LogError("Invalid pickup resource ID on " + name);
				break;
		}
	}

	private IEnumerator Consume()
	{
		PropRot.Set(CollectRot);

		PropTranslate propTrans = ThemedMesh.AddComponent<PropTranslate>();
		propTrans.Set(CollectCurve, CollectTime, true, CollectTrans);

		if (CollectVfx != null)
		{
			Instantiate(CollectVfx.gameObject, transform.position, Quaternion.identity);
		}

		if (CollectText != null)
		{
			Instantiate(CollectText.gameObject, transform.position, Quaternion.identity);
		}

		// Destruction waits CollectTime, the same time given to the translate tween, so the tween
		// can play out before the object goes.
		yield return new WaitForSeconds(CollectTime);

		Destroy(gameObject);
	}
}
