/*
 * Bundles one displayed avatar with its magnet and the magnet's two cog transforms, recording the
 * animator controller id present at construction so callers can tell whether it was later
 * replaced. HashDrag is set only once Init runs.
 */
using UnityEngine;

public class AvatarPuppet {

	public int Idx;
	public GameObject Avatar { get; private set; }
	public Animator Anim { get; private set; }
	public int IntroRacId { get; private set; }
	public static int HashDrag { get; private set; }

	// Magnet
	public GameObject Magnet { get; private set; }
	public Transform MidCog { get; private set; }
	public Transform OuterCog { get; private set; }

	public AvatarPuppet(int idx, GameObject avatar, GameObject magnet) {
		Idx = idx;
		Avatar = avatar;
		Anim = avatar.GetComponent<Animator>();
		IntroRacId = Anim.runtimeAnimatorController.GetInstanceID();
		this.Magnet = magnet;
		MidCog = magnet.transform.Find("MidCog");
		OuterCog = magnet.transform.Find("OuterCog");
	}

	public static void Init() {
		HashDrag = Animator.StringToHash("Drag");
	}

	/// <summary>
	/// Destroys both objects and clears their references, while Idx stays set.
	/// </summary>
	public void Destroy() {
		Object.Destroy(Avatar);
		Object.Destroy(Magnet);
		Avatar = null;
		Magnet = null;
	}
}
