/*
 * Asset holding one avatar's sound clip sets for hits, jumps, knockouts, steps and victories,
 * along with a shared pitch, a steps-sequential flag and per-category volumes.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AvatarAudio", menuName = "Obstacles/Avatar Audio")]
public class AvatarAudio : ScriptableObject
{
	public AudioClip[] Hits;
	public AudioClip[] Jumps;
	public AudioClip[] Knockouts;
	public AudioClip[] Steps;
	public AudioClip[] Victories;

	public bool StepsSequential;

	/// <summary>
	/// The inspector limits pitch to -3 through 3, and each volume below to 0 through 1.
	/// </summary>
	[Range(-3f,3f)]
	public float Pitch = 1f;

	[Range(0f,1f)]
	public float HitsVol = 1f;
	[Range(0f,1f)]
	public float JumpsVol = 1f;
	[Range(0f,1f)]
	public float KnockoutsVol = 1f;
	[Range(0f,1f)]
	public float ShieldVol = 1f;
	[Range(0f,1f)]
	public float StepsVol = 1f;
	[Range(0f,1f)]
	public float VictoriesVol = 1f;
}
