/*
 * Shows a row of avatar models that the player drags along world z to pick one. A single held
 * touch moves one parent object carrying every puppet. On release, a slot target is computed from
 * the snapped position plus a fling taken from the averaged drag velocity, and the parent eases
 * toward it each frame. Each frame the puppet nearest world z zero becomes the selection, and
 * puppets are recycled from one end of the list to the other to keep the window centred. A
 * coroutine reads the parent's motion to drive the drag sound, magnet cogs and intro animation.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Crystal;

public class AvatarPanel : XInputMono {

	// Assigned
	[SerializeField] private GameObject PfbMagnet;

	// Found
	private Transform PlrSpawn;
	/// <summary>
	/// Parent of every puppet avatar and magnet, so changing its z shifts the whole row at once; it
	/// also hosts both audio sources and is destroyed with this panel.
	/// </summary>
	private GameObject DragMaster;
	private Camera MainCam;
	private AvatarPuppet ActivePuppet;
	private List<AvatarPuppet> Puppets = new List<AvatarPuppet>();
	private Shop Shopfront;

	// Static
	private const float PuppetGap = 1.1f;

	// Drag Logic
	private float CamToSpawnDist;
	private bool DragOn;
	private float DragVel;
	/// <summary>
	/// Rolling window of at most VelHistory per-frame z velocities; the oldest sample is dropped
	/// first and the mean becomes DragVel.
	/// </summary>
	private List<float> DragVels = new List<float>() { 0 };
	private const int VelHistory = 5;
	[SerializeField] private float SnapPower = 4;
	/// <summary>
	/// While dragging this tracks the parent's own position so easing stays idle; after release it
	/// holds the snapped slot.
	/// </summary>
	private Vector3 DragTarget;
	/// <summary>
	/// Distance at which easing stops and IsMoving turns false; PlayAudio also uses it as the
	/// minimum speed for the drag sound.
	/// </summary>
	private const float DragRest = 0.01f;

	// Audio
	[SerializeField] private bool UsePitch;
	private AudioSource AudDrag, AudDragStop;
	[SerializeField] [Range(-3, 3)] private float PitchMin = 1, PitchMax = 3;
	[SerializeField] [Range(0, 1)] private float VolDragLoop = 1, VolDragStop = 1;
	[SerializeField] private AudioClip SndDragLoop, SndDragStop;

	protected override void Awake() {
		base.Awake();

		// Find
		PlrSpawn = GameObject.FindWithTag("PlayerSpawn").transform;
		MainCam = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
		Shopfront = GameObject.FindWithTag("Shop").GetComponent<Shop>();
	}

	private void Start() {

		// Setup
		DragMaster = new GameObject();
		DragMaster.name = "DragMaster";
		// DragMaster must exist before this, since loading resets its position and parents each
		// puppet under it.
		LoadPuppets();
		// Used as screen-point depth so touch pixels map onto the plane at the spawn's distance
		// from the camera.
		CamToSpawnDist = Vector3.Distance(MainCam.transform.position, PlrSpawn.transform.position);
		AudDrag = AudioWrap.AddSource(DragMaster, AudioBank.Get.GrpAvatar, 1, 500, 0, 1, 1);
		AudDragStop = AudioWrap.AddSource(DragMaster, AudioBank.Get.GrpAvatar, 1, 500, 0, VolDragStop, 1);
		StartCoroutine(PlayAudio());
	}

	private void OnEnable() {
		EventManager.OnDragStop += OnDragStop;
		// Persists the selected avatar index when play begins.
		EventManager.OnPlay += Avatars.SaveIdx;
		EventManager.OnMute += OnMute;
	}

	private void OnDisable() {
		EventManager.OnDragStop -= OnDragStop;
		EventManager.OnPlay -= Avatars.SaveIdx;
		EventManager.OnMute -= OnMute;
	}

	private void OnDestroy() {
		Destroy(DragMaster);
	}

	protected override void Update() {
		base.Update();

		// Input
		if (!XInput.IsGuiSelected() && XInput.HeldCount() == 1) {
			Vector2 currPxl = XInput.GetHeldPositionsPxlAvg();
			Vector2 lastPxl = currPxl - GetDeltaPxlAvg();
			Vector3 currWpos = MainCam.ScreenToWorldPoint(new Vector3(currPxl.x, currPxl.y, CamToSpawnDist));
			Vector3 lastWpos = MainCam.ScreenToWorldPoint(new Vector3(lastPxl.x, lastPxl.y, CamToSpawnDist));
			float deltaZ = currWpos.z - lastWpos.z;
			// Example: deltaZ 0.05 over a 0.02 s frame adds a sample of 2.5 units/s.
			DragVels.Add(deltaZ / Time.deltaTime);
			if (DragVels.Count > VelHistory) {
				DragVels.RemoveAt(0);
			}
			DragVel = DragVels.Sum() / DragVels.Count;
			DragMaster.transform.position += new Vector3(0, 0, deltaZ);
			DragTarget = DragMaster.transform.position;
			DragOn = true;
		}
		else {
			// Release counts only when no touch is held; with two fingers the row just holds
			// still, because the target already equals its position.
			if (DragOn && XInput.HeldCount() == 0) {
				DragOn = false;
				DragTarget = new Vector3(0, 0, FindTarget(DragMaster.transform.position.z, PuppetGap, DragVel));
			}
			else {
				if (Mathf.Abs(DragMaster.transform.position.z - DragTarget.z) > DragRest) {
					// Moves a fixed fraction of the remaining gap each frame: with SnapPower 4 at
					// 60 fps, about 6.7% per frame, as an exponential ease.
					float zMove = Mathf.Lerp(DragMaster.transform.position.z, DragTarget.z, Time.deltaTime * SnapPower);
					DragMaster.transform.position = new Vector3(DragMaster.transform.position.x, DragMaster.transform.position.y, zMove);
				}
			}
		}

		// View logic
		SelectClosest();
	}

	public bool IsMoving() {
		// True while a finger drags, or until the eased position is within DragRest of the target.
		return DragOn || (!DragOn && Mathf.Abs(DragMaster.transform.position.z - DragTarget.z) > DragRest);
	}

	/// <summary>
	/// Adds whole slots of fling to the snapped position: vel 5 gives 1.5, which rounds to 2, so
	/// two gaps (2.2) are added; vel 12 gives 3.6, which clamps to 3.
	/// </summary>
	private float FindTarget(float pos, float gap, float vel) {
		float target = Util.RoundTo(pos, gap);
		const float MaxFlingSlots = 3;
		float lastVel = vel * 0.3f;
		lastVel = lastVel > MaxFlingSlots ? MaxFlingSlots : lastVel < -MaxFlingSlots ? -MaxFlingSlots : Mathf.Round(lastVel);
		target += gap * lastVel;
		return target;
	}

	/// <summary>
	/// Rebuilds seven puppets centred on the current index; puppet i sits at (i - 3) * -1.1, so i =
	/// 0 is at +3.3, the centre at 0 and i = 6 at -3.3.
	/// </summary>
	private void LoadPuppets() {
		for (int i = 0; i < Puppets.Count; i++) {
			if (Puppets[i] != null) {
				Puppets[i].Destroy();
			}
		}
		Puppets.Clear();
		DragMaster.transform.position = DragTarget = Vector3.zero;
		int numAdj = 3;
		int[] idxs = Avatars.GetIndices(numAdj);
		for (int i = 0; i < idxs.Length; i++) {
			int idx = idxs[i];
			AvatarPuppet puppet = LoadPuppet(idx, (i - numAdj) * -PuppetGap);
			Puppets.Add(puppet);
			if (idx == Avatars.Idx) {
				SelectPuppet(puppet);
			}
		}
	}

	/// <summary>
	/// The intro controller is assigned before the AvatarPuppet is built, because its constructor
	/// records that controller's id; AlwaysAnimate keeps off-screen puppets animating.
	/// </summary>
	private AvatarPuppet LoadPuppet(int idx, float zPos) {
		AvatarDef def = Avatars.GetDefinition(idx);
		GameObject puppetRsc = Avatars.GetRscModel(idx);
		GameObject avatar = Instantiate(puppetRsc);
		Animator anim = avatar.GetComponent<Animator>();
		avatar.transform.position = PlrSpawn.position + new Vector3(0, 0, zPos);
		avatar.transform.rotation = PlrSpawn.rotation;
		avatar.transform.SetParent(DragMaster.transform);
		anim.runtimeAnimatorController = Util.LoadResourceRAC(ResourceNames.Get(def.IntroController));
		anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
		avatar.AddComponent<PlayerShield>();
		avatar.AddComponent<PlayerDrag>();
		GameObject magnet = Instantiate(PfbMagnet);
		magnet.transform.position += new Vector3(0, 0, zPos);
		magnet.transform.SetParent(DragMaster.transform);
		return new AvatarPuppet(idx, avatar, magnet);
	}

	private void SelectClosest() {
		AvatarPuppet closest = null;
		float minDist = 100;
		for (int i = 0; i < Puppets.Count; i++) {
			AvatarPuppet puppt = Puppets[i];
			float absPos = Mathf.Abs(puppt.Avatar.transform.position.z);
			if (absPos < minDist) {
				closest = puppt;
				minDist = absPos;
			}
		}
		// Selects only when the nearest puppet's index differs, so the selection event fires once
		// per change rather than every frame.
		if (Avatars.Idx != closest.Idx) {
			SelectPuppet(closest);
		}
	}

	/// <summary>
	/// After updating the global index and firing the event, this rebalances the list around its
	/// middle: with seven puppets the middle is 3, so selecting position 5 removes two from the
	/// front and appends two with following wrapped indices. Negative shifts mirror this, and the
	/// first selection (no previous puppet in the list) skips it.
	/// </summary>
	private void SelectPuppet(AvatarPuppet puppet) {
		int lastIdx = Puppets.IndexOf(ActivePuppet);
		Avatars.SetIdx(puppet.Idx);
		Avatars.FireNewSelection();
		ActivePuppet = puppet;

		// Bring on new partners
		if (lastIdx != -1) {
			int midIdx = (Puppets.Count - 1) / 2;
			int shiftCount = Puppets.IndexOf(puppet) - midIdx;
			if (shiftCount > 0) {
				for (int i = 0; i < shiftCount; i++) {
					Puppets[0].Destroy();
					Puppets.RemoveAt(0);
					AvatarPuppet lastPuppet = Puppets[Puppets.Count - 1];
					// Its z argument is the last puppet's current world z minus PuppetGap, and its
					// index wraps past the end back to 0.
					Puppets.Add(LoadPuppet(Avatars.WrapIdx(lastPuppet.Idx + 1), lastPuppet.Avatar.transform.position.z - PuppetGap));
				}
			}
			else {
				if (shiftCount < 0) {
					for (int i = 0; i > shiftCount; i--) {
						Puppets[Puppets.Count - 1].Destroy();
						Puppets.RemoveAt(Puppets.Count - 1);
						AvatarPuppet firstPuppet = Puppets[0];
						Puppets.Insert(0, LoadPuppet(Avatars.WrapIdx(firstPuppet.Idx - 1), firstPuppet.Avatar.transform.position.z + PuppetGap));
					}
				}
			}
		}
	}

	/// <summary>
	/// Velocity comes from the parent's actual movement, so easing after release also produces
	/// sound, cog spin and animation. Volume rises linearly up to 3 units/s: at 1.5 it is half of
	/// VolDragLoop, and with the default pitches it is 2.
	/// </summary>
	private IEnumerator PlayAudio() {

		// Drag
		float lastZ = DragMaster.transform.position.z, currZ = DragMaster.transform.position.z, deltaZ = 0;
		List<float> velsZ = new List<float>();
		float velZ = 0, absVelZ = 0, minVelZ = DragRest, maxVolZ = 3;

		// Drag sound
		OnMute(new MuteEventArgs(AudCat.Sfx, false));
		Vector3 magnetRotMid = new Vector3(0, 0, 12f);
		Vector3 magnetRotOuter = new Vector3(0, 0, 4f);
		while (DragMaster != null) {

			// Drag handle
			currZ = DragMaster.transform.position.z;
			deltaZ = currZ - lastZ;
			velsZ.Add(deltaZ / Time.deltaTime);
			if (velsZ.Count > VelHistory) {
				velsZ.RemoveAt(0);
			}
			velZ = velsZ.Sum() / velsZ.Count;
			absVelZ = Mathf.Abs(velZ);
			if (absVelZ > minVelZ) {
				if (!AudDrag.isPlaying) {
					AudioWrap.UnPause(AudCat.Sfx, AudDrag);
				}
				AudDrag.volume = absVelZ >= maxVolZ ? VolDragLoop : (absVelZ / maxVolZ) * VolDragLoop;
				if (UsePitch) {
					AudDrag.pitch = absVelZ >= maxVolZ ? PitchMax : PitchMin + (PitchMax - PitchMin) * absVelZ / maxVolZ;
				}

				// Rotate cogs
				foreach (AvatarPuppet puppet in Puppets) {
					// The cogs turn in opposite directions, 12 and 4 degrees per unit of velocity
					// per frame about z.
					puppet.MidCog.Rotate(-magnetRotMid * velZ);
					puppet.OuterCog.Rotate(magnetRotOuter * velZ);

					// Animate puppet (if it is still in intro)
					if (puppet.Anim.runtimeAnimatorController.GetInstanceID() == puppet.IntroRacId) {
						puppet.Anim.SetFloat(AvatarPuppet.HashDrag, velZ);
					}
				}
			}
			else {
				AudioWrap.Pause(AudDrag);
			}
			lastZ = currZ;

			yield return null;
		}
	}

	/// <summary>
	/// Skips when the stop sound is already playing, so repeated events don't restart it.
	/// </summary>
	private void OnDragStop() {
		if (!AudDragStop.isPlaying) {
			AudioWrap.Play(AudCat.Sfx, AudDragStop, SndDragStop);
		}
	}

	private void OnMute(MuteEventArgs e) {
		if (e.Cat == AudCat.Sfx && !e.Mute) {
			AudioWrap.Play(AudCat.Sfx, AudDrag, SndDragLoop, true);
			AudioWrap.Pause(AudDrag);
		}
	}

	// Interface
	public void PurchaseAvatar() {
		Shopfront.BuyProduct(Avatars.Idx);
	}
	/// <summary>
	/// Unparenting first keeps the chosen avatar and magnet from being destroyed along with
	/// DragMaster; PlayerDrag is swapped for Player, and the magnet returns to the prefab's
	/// position.
	/// </summary>
	public void ConfigureAvatar() {
		// Avatar
		ActivePuppet.Avatar.transform.SetParent(null);
		Destroy(ActivePuppet.Avatar.GetComponent<PlayerDrag>());
		Player player = ActivePuppet.Avatar.AddComponent<Player>();
		player.Definition = Avatars.GetActiveDefinition();

		// Magnet
		ActivePuppet.Magnet.transform.SetParent(null);
		ActivePuppet.Magnet.transform.position = PfbMagnet.transform.position;
		ActivePuppet.Magnet.AddComponent<DestroyOnGame>();
	}
}
