using UnityEngine;
using System.Collections;

public class Foe : Prop {
	
	// Inspector Vars
	[SerializeField] GameObject PfbCharge;
	[SerializeField] GameObject PfbExplode;
	
	// Constants
	const string CrtPursue = "Pursue";
	const string FiringPoint = "FiringPoint";

	// Private Vars
	Transform PlayerTfm;
	Vector3 SpawnOffset = new Vector3(6f, 6f, 4f);
	Vector3 TargetOffset = new Vector3(6f, 2f, 4f);
	Vector3 OutrunOffset = new Vector3(2f, 0f, 0f);
	bool Shooting;
	[SerializeField] AudioClip SndIdle;
	[SerializeField] AudioClip SndCharge;
	[SerializeField] AudioClip SndShoot;
	[SerializeField] AudioClip SndExplode;
	AudioSource AudIdle;
	AudioSource AudLaser;
	GameObject AudExplode;

	// Methods - Operators
	protected override void Awake () {
		base.Awake();
		// Needs an object tagged Player to exist before the foe spawns.
		PlayerTfm = GameObject.FindWithTag("Player").transform;
		// Starts above and ahead of the player: 6 units ahead in x, 6 up, 4 across.
		transform.position = PlayerTfm.position + SpawnOffset;
		AudIdle = Crystal.AudioWrap.AddSource(this.gameObject, AudioBank.Get.GrpSfx, 1f, 50f, 1f, 1f, 1f);
		AudLaser = Crystal.AudioWrap.AddSource(this.gameObject, AudioBank.Get.GrpSfx, 1f, 50f, 1f, 1f, 1f);
	}
	void Start () {
		Crystal.AudioWrap.Play(Crystal.AudCat.Sfx, AudIdle, SndIdle, true);
		StartCoroutine(CrtPursue);
		EventManager.FireFoe(new FoeEventArgs(true));
	}
	// Methods - Observers
	void OnEnable () {
		EventManager.OnPause      += OnPause;
		EventManager.OnUnpause    += OnUnpause;
		EventManager.OnKnockout += Stop;
		EventManager.OnTeleport   += Deactivate;
		EventManager.OnRestart    += Deactivate;
	}
	void OnDisable () {
		EventManager.OnPause      -= OnPause;
		EventManager.OnUnpause    -= OnUnpause;
		EventManager.OnKnockout -= Stop;
		EventManager.OnTeleport   -= Deactivate;
		EventManager.OnRestart    -= Deactivate;
	}
	void Stop () {
		// Stops only the chase; a Shoot already running carries on to the end.
		StopCoroutine(CrtPursue);
		Crystal.AudioWrap.Stop(AudIdle);
	}
	void Deactivate () {
		StopAllCoroutines();
		EventManager.FireFoe(new FoeEventArgs(false));
		// The explosion sound object is separate from the foe, so it must be destroyed here too.
		Destroy(AudExplode);
		Destroy(this.gameObject);
	}
	void OnPause () {
		Crystal.AudioWrap.Pause(AudIdle);
		// Only pauses the laser when it is playing, but unpause resumes both sources.
		if(AudLaser.isPlaying) {
			Crystal.AudioWrap.Pause(AudLaser);
		}
	}
	void OnUnpause (UnpauseEventArgs e) {
		if(e.IsGameplay) {
			Crystal.AudioWrap.UnPause(Crystal.AudCat.Sfx, AudIdle);
			Crystal.AudioWrap.UnPause(Crystal.AudCat.Sfx, AudLaser);
		}
	}
	// Methods - Coroutines
	IEnumerator Pursue () {
		// The x target is fixed at spawn, so the foe aims at where the player stood idle, not
		// where the player is now.
		float targetX = PlayerTfm.position.x;
		float speed = 1f;
		float threshold = 0.1f;
		bool engaging = true;
		// Pursue the player
		while(engaging) {
			// Pause update while shooting
			if(!Shooting) {
				// Get the target position - the final stop before shooting
				Vector3 target = PlayerYZ(targetX) + TargetOffset;
				// Keep going if the player outruns the foe
				if(transform.position.x < PlayerTfm.position.x + OutrunOffset.x) {
					engaging = false;
				}
				// Shoot when the foe reaches its target
				else if(Vector3.Distance(transform.position, target) <= threshold) {
					// Shooting is set on the first step of Shoot, so this starts only one shot per
					// stop.
					StartCoroutine(Shoot());
				}
				// Otherwise, move towards the target
				else if(Vector3.Distance(transform.position, target) > threshold) {
					transform.position = Vector3.MoveTowards(transform.position, target, Time.deltaTime * speed);
				}
			}	
			// Yield
			yield return null;
		}
		// Leave the scene once the player has out-run the foe		
		Crystal.LogWrap.Log(Crystal.LogCat.Game, "Player has outrun the foe - the foe is disengaging");
		// Retreats to the spawn offset around the old x before destroying itself.
		while(Vector3.Distance(transform.position, PlayerYZ(targetX) + SpawnOffset) > threshold) {
			transform.position = Vector3.MoveTowards(transform.position, PlayerYZ(targetX) + SpawnOffset, Time.deltaTime * speed);
			// Yield
			yield return null;
		}
		// Tell listeners the foe is gone and destroy the gameObject
		Deactivate();
	}
	IEnumerator Shoot () {
		// Pause chase while shooting
		Shooting = true;
		Crystal.LogWrap.Log(Crystal.LogCat.Game, "Foe reached its target - foe is shooting at the player");
		// Cache components
		LineRenderer line = GetComponent<LineRenderer>();
		Transform firingPoint = ThemedMesh.transform.Find(FiringPoint);
		Vector3 lineOrigin = (firingPoint != null) ? firingPoint.position : line.transform.position;
		// Aim is taken once, so the beam hits where the player was when charging began.
		Ray ray = new Ray(lineOrigin, PlayerTfm.position - lineOrigin);
		Vector3 lineStart = ray.origin;
		Vector3 lineEnd = PlayerTfm.position;
		float lineDist = Vector3.Distance(lineStart, lineEnd);
		// Create charging particle effect
		float chargeTime = 3f;
		GameObject charge = Instantiate(PfbCharge, lineOrigin, Quaternion.identity);
		charge.transform.SetParent(transform, true);
		// Cache the particle systems
		ParticleSystem[] pss = charge.GetComponentsInChildren<ParticleSystem>();
		// Make sure the particle's start at a chargeSize of zero
		foreach(ParticleSystem ps in pss) {
			var main = ps.main;
			main.startSize = 0f;
		}
		// Sound - charging
		Crystal.AudioWrap.Play(Crystal.AudCat.Sfx, AudLaser, SndCharge);
		// Upate charge
		float elapsed = 0f;
		// Particle size grows from 0 to 5 over the 3-second charge.
		while(elapsed < chargeTime) {
			// Update particleSize
			foreach(ParticleSystem ps in pss) {
				var main = ps.main;
				main.startSize = 5f * elapsed / chargeTime;
			}
			// Yield
			yield return null;
			// Elapsed is advanced after the yield, so the first frame always uses zero.
			elapsed += Time.deltaTime;
		}
		// Turn on the lineRenderer at the foe's firingPoint
		line.SetPosition(0, ray.origin);
		line.SetPosition(1, ray.origin);
		line.enabled = true;
		// The amount of time the line takes to reach its destination
		float lineTime = 0.25f;
		// Sound - shooting
		Crystal.AudioWrap.Play(Crystal.AudCat.Sfx, AudLaser, SndShoot);
		// Shoot the laser
		elapsed = 0f;
		while(elapsed < lineTime) {
			// Line
			line.SetPosition(1, ray.GetPoint(lineDist * (elapsed / lineTime)));
			// Charge
			foreach(ParticleSystem ps in pss) {
				var main = ps.main;
				main.startSize = 5f * (1f - (elapsed / lineTime));
			}
			// Yield
			yield return null;
			elapsed += Time.deltaTime;
		}
		// Make sure the chargeSize is zero
		foreach(ParticleSystem ps in pss) {
			var main = ps.main;
			main.startSize = 0f;
		}
		// Spawn explosion particle effect
		GameObject explode = Instantiate(PfbExplode, lineEnd, Quaternion.identity);
		explode.transform.SetParent(transform, true);
		// Create explosion sound
		AudExplode = new GameObject("FoeAudExplode");
		AudExplode.transform.position = lineEnd;
		var srcExplode = Crystal.AudioWrap.AddSource(AudExplode, AudioBank.Get.GrpSfx, 1f, 50f, 1f, 1f, 1f);
		Crystal.AudioWrap.Play(Crystal.AudCat.Sfx, srcExplode, SndExplode);
		// Check whether the player was hit
		if(Physics.OverlapSphere(lineEnd, 1f, Layers.GetLayerMask(Layers.Player)).Length > 0) {
			var ragdoll = PlayerTfm.GetComponent<PlayerRagdoll>();
			// A player already knocked out is not hit again.
			if(!ragdoll.IsRagdolled) {
				var shield = PlayerTfm.GetComponent<PlayerShield>();
				// Consume the player's shield if it was active
				if(shield != null && shield.ShieldActive) {
					// A shield absorbs the hit instead of a knockout.
					shield.Consume(true);
				}
				// Otherwise, ragdoll the player
				else {
					EventManager.FireKnockout();
					EventManager.FireKnockoutDetailed(new KnockoutEventArgs(PropRsc.Foe.ToString().ToLower()));
					// Knockout is fired before the force is added, so listeners such as Stop run
					// first.
					PlayerTfm.GetComponent<PlayerRagdoll>().AddForce(Vector3.up * 250f);
				}
				Crystal.LogWrap.Log(Crystal.LogCat.Game, "Foe hit the player");
			}
		}
		// Player was not hit
		else {
			PlayerRagdoll ragdoll = GameObject.FindWithTag("Player").GetComponent<PlayerRagdoll>();
			if(ragdoll != null && !ragdoll.IsRagdolled) {
					SocialManager.ReportAchievement("UNTOUCHABLE_ACHIEVEMENT_ID", SocialManager.ProgressComplete, false);
			}
		}
		// Destroy the AudExplode - this is done after the if-statement, as you cannot play a sound on a destroyed AudioSource
		elapsed = 0f;
		while(elapsed < lineTime) {
			// Hide the line
			line.SetPosition(0, ray.GetPoint(lineDist * (elapsed / lineTime)));
			// Yield
			yield return null;
			elapsed += Time.deltaTime;
		}
		line.enabled = false;
		// Let the particles finish
		yield return new WaitForSeconds(3f);
		Destroy(AudExplode);
		// Resume chase
		Shooting = false;
	}
	// Methods - Getters
	Vector3 PlayerYZ (float x = 0f) {
		return new Vector3(x, PlayerTfm.position.y, PlayerTfm.position.z);
	}
}
