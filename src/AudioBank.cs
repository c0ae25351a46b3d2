/*
 * A ScriptableObject asset that holds the audio mixer, its mixer groups and a few shared clips.
 * Init loads it from Resources and stores it in the static Get reference, so Get is null until
 * Init has run.
 */
using UnityEngine;
using UnityEngine.Audio;
using Crystal;

[CreateAssetMenu(fileName = "AudioBank", menuName = "Obstacles/Audio Bank")]
public class AudioBank : ScriptableObject
{
    // Fields
    public static AudioBank Get;
    public AudioMixer AudMixer;
    public AudioMixerGroup GrpAvatar;
    public AudioMixerGroup GrpMusic;
    public AudioMixerGroup GrpObstacle;
    public AudioMixerGroup GrpSfx;
    public AudioMixerGroup GrpUI;

    // Globals
    public AudioClip ButtonDown, ButtonUp, ShieldBreak, Wriggle;
    /// <summary>
    /// The Range attribute shows this as a 0 to 1 slider in the Inspector, and it defaults to full
    /// volume.
    /// </summary>
    [Range(0, 1)] public float WriggleVol = 1;

    /// <summary>
    /// Initialize resources
    /// </summary>
    public static void Init()
    {
        // Load audio bank
        Get = (AudioBank)Util.LoadResourceSO("Audio/Bank/AudioBank");
    }
}
