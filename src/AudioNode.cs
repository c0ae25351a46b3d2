using UnityEngine;
using Crystal;

/// <summary>
/// Audio source that follows the mute, pause, unpause and timescale events for its own category.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioNode : MonoBehaviour
{
    // Fields
    [SerializeField] private AudCat Cat;    // Mixer category | Set in Editor
    private AudioSource Src;                // Component
    public bool PlayOnStart = true;         // Play on start flag
    private float RunVol = 1f;              // Volume on Mute

    private void Awake()
    {
        // Load components
        Src = GetComponent<AudioSource>();
        // The source is stopped on Awake, so sound only starts through Play, on Start when
        // PlayOnStart is set.
        Stop();
    }

    private void OnEnable()
    {
        // Subscribe to mute event
        EventManager.OnMute += Mute;
        EventManager.OnPause += Pause;
        EventManager.OnUnpause += Unpause;
        EventManager.OnTimeScale += TimeScale;
    }

    private void OnDisable()
    {
        // Unsubscribe from  mute event
        EventManager.OnMute -= Mute;
        EventManager.OnPause -= Pause;
        EventManager.OnUnpause -= Unpause;
        EventManager.OnTimeScale -= TimeScale;
    }

    private void Start()
    {
        // Play
        if(PlayOnStart)
        {
            // Play
            Play();
        }
    }

    /// <summary>
    /// Manages volume on mute
    /// </summary>
    /// <param name="e">Mute event arguments</param>
    private void Mute(MuteEventArgs e)
    {
        // Check matches
        if(Cat == e.Cat)
        {
            // Handle mute
            if(e.Mute)
            {
                // Remove volume
                RunVol = Src.volume;
                Src.volume = 0;
            }
            else
            {
                // Restore volume
                Src.volume = RunVol;
            }
        }
    }

    /// <summary>
    /// Play audio
    /// </summary>
    public void Play()
    {
        // Play
        AudioWrap.Play(Cat, Src, Src.clip);
    }

    /// <summary>
    /// Stop audio
    /// </summary>
    private void Stop()
    {
        // Stop
        AudioWrap.Stop(Src);
    }

    /// <summary>
    /// Modify pitch
    /// </summary>
    /// <param name="mult">Multiplier to apply</param>
    public void ModifyPitch(float mult)
    {
        // Modify
        Src.pitch *= mult;
    }

    /// <summary>
    /// Skip to a specific point
    /// </summary>
    /// <param name="normalisedTime">Normalised time between 0 and 1</param>
    public void SkipTo(float normalisedTime)
    {
        // Check valid
        if(Src.clip == null)
        {
            // Error
            LogWrap.LogError("No clip linked on " + name);
        }
        else
        {
            // Skip
            Src.time = normalisedTime * Src.clip.length;
        }
    }

    /// <summary>
    /// Respond to pause
    /// </summary>
    private void Pause()
    {
        // Pause if not muted
        if(!IsMute()) { Src.Pause(); }
    }

    /// <summary>
    /// Respond to unpause
    /// </summary>
    /// <param name="e">Unpause event arguments</param>
    private void Unpause(UnpauseEventArgs e)
    {
        // Unpause if not muted
        if(!IsMute()) { Src.UnPause(); }
    }

    /// <summary>
    /// Respond to timescale change
    /// </summary>
    /// <param name="e">Timescale event arguments</param>
    private void TimeScale(TimeScaleEventArgs e)
    {
        // Apply timescale
        if(e.From != 0 && e.To != 0)
        {
            // Modify pitch
            ModifyPitch(e.To / e.From);
        }
    }

    /// <summary>
    /// Only the Sfx and Music categories can be muted; the other categories always report not
    /// muted.
    /// </summary>
    public bool IsMute()
    {
        // Return mute state
        return (Cat == AudCat.Sfx && Settings.GetMuteSfx()
            || Cat == AudCat.Music && Settings.GetMuteMusic());
    }
}
