/*
 * Builds the player object in stages as game events fire. Play adds audio and turns on shadow
 * casting, and intro adds the intro behaviour. Game adds a rigidbody and capsule, sets up physics
 * and the start pose, then adds control, movement and ragdoll. A restart destroys the object.
 * Handlers are attached in OnEnable and removed in OnDisable, so a disabled or destroyed player
 * receives no events.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	public AvatarDef Definition;

	public static Vector3 StartPos
	{
		get
		{
			return new Vector3(-4.25f, 0.01f, 0f);
		}
	}

	public static Quaternion StartRot
	{
		get
		{
			return Quaternion.Euler(0f, 90f, 0f);
		}
	}

	private void Awake()
	{
		base.tag = "Player";
	}

	private void OnEnable()
	{
		EventManager.OnPlay += InitPlay;
		EventManager.OnIntro += InitIntro;
		EventManager.OnGame += InitGame;
		EventManager.OnRestart += Deactivate;
	}

	private void OnDisable()
	{
		EventManager.OnPlay -= InitPlay;
		EventManager.OnIntro -= InitIntro;
		EventManager.OnGame -= InitGame;
		EventManager.OnRestart -= Deactivate;
	}

	private void InitPlay()
	{
		base.gameObject.AddComponent<PlayerAudio>();
		InitShadows();
	}

	private void InitIntro()
	{
		base.gameObject.AddComponent<PlayerIntro>();
	}

	private void InitGame()
	{
		base.gameObject.AddComponent<Rigidbody>();
		base.gameObject.AddComponent<CapsuleCollider>();
		// InitPhysics looks up both components with GetComponent, so it has to follow the two
		// AddComponent calls.
		InitPhysics();
		base.gameObject.AddComponent<PlayerControl>();
		base.gameObject.AddComponent<PlayerMovement>();
		base.gameObject.AddComponent<PlayerRagdoll>();
	}

	private void InitPhysics()
	{
		Rigidbody rb = GetComponent<Rigidbody>();
		CapsuleCollider capsule = GetComponent<CapsuleCollider>();
		rb.mass = 50f;
		rb.drag = 1f;
		rb.interpolation = RigidbodyInterpolation.None;
		rb.isKinematic = false;
		rb.freezeRotation = true;
		capsule.center = new Vector3(0f, 0.6f, 0f);
		capsule.radius = 0.2f;
		capsule.height = 1.2f;
		base.transform.position = StartPos;
		base.transform.rotation = StartRot;
		base.transform.localScale = Vector3.one;
	}

	private void InitShadows()
	{
		base.GetComponentInChildren<SkinnedMeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
	}

	private void Deactivate()
	{
		Object.Destroy(base.gameObject);
	}
}
