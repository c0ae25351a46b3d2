/*
 * Plays a looping music track as a run of bar-length clips, scheduling each on the audio DSP clock
 * so bars join without gaps. Game events drive it: intro, game and revive start or resume
 * playback, pause cuts the sound, knockout stops further scheduling, and restart picks a new
 * random start point. Update schedules each next bar about 0.1 s before it is due, rotating track
 * clips through six sources and optional percussion through two more. Chunk events on stream 0
 * raise intensity, first by switching to the second track and then by adding percussion.
 */
using UnityEngine;
using UnityEngine.Audio;
using System;
using Crystal;

public class OBMusicQueue : MonoBehaviour
{
    [SerializeField] private double Bpm = 155;
    [SerializeField] private int BeatsPerBar = 4;
    [SerializeField] private AudioClip[] Track00;
    [SerializeField] private AudioClip[] Track01;
    [SerializeField] private AudioClip[] Track02;
    [SerializeField] private AudioMixerGroup MixGroup;

    private AudioClip[] CurrentTrack;
    /// <summary>
    /// Eight sources: indices 0 to 5 take track clips in turn and 6 to 7 take percussion, so each
    /// new bar goes to a different source than the one just scheduled.
    /// </summary>
    private AudioSource[] ShingleSources;

    private const int ShingleCount = 8;

    private int NumClips;
    private double BarLength;
    private double Numerator = 60;
    private double NextEventTime;
    private bool PlayFromStart;
    private bool Init;
    private int Flip;

    private int AtChunk;
    private int PercFlip;

    //---Init---
    void Awake()
    {
        // Seconds per bar: 60 / 155 * 4 ≈ 1.548 s with the default values.
        BarLength = Numerator / Bpm * BeatsPerBar;
        ShingleSources = new AudioSource[ShingleCount];
        CurrentTrack = Track00;
        // Chunk wraps at this count whichever track is current.
        NumClips = Track00.Length;
        PlayFromStart = true;
        // Percussion sources start at index 6.
        PercFlip = 6;

        Reset();
    }

    void OnEnable()
    {
        EventManager.OnIntro += Play;
        EventManager.OnGame += Play;
        EventManager.OnChunk += OnChunk;
        EventManager.OnPause += StopImmediate;
        EventManager.OnUnpause += OnUnpause;
        EventManager.OnKnockout += Stop;
        EventManager.OnRevive += Play;
        EventManager.OnRestart += Reset;
    }

    void OnDisable()
    {
        EventManager.OnIntro -= Play;
        EventManager.OnGame -= Play;
        EventManager.OnChunk -= OnChunk;
        EventManager.OnPause -= StopImmediate;
        EventManager.OnUnpause -= OnUnpause;
        EventManager.OnKnockout -= Stop;
        EventManager.OnRevive -= Play;
        EventManager.OnRestart -= Reset;
    }

    //---Update---
    void Update()
    {
        // Runs only after Play has built the sources; once DSP time comes within 0.1 s of the next
        // bar, that bar's clip is assigned and scheduled to start exactly on NextEventTime.
        if (Init && Running)
        {
            //Check if time threshold is passed
            if (AudioSettings.dspTime + 0.1 > NextEventTime)
            {
                //Play clip on current shingle source and assign volume
                ShingleSources [Flip].clip = CurrentTrack [Chunk];
                ShingleSources [Flip].volume = 1;

                if (AddPerc) 
                {
                    // Percussion always uses the first Track02 clip, alternating between sources 6
                    // and 7 each bar.
                    ShingleSources [PercFlip].clip = Track02 [0];
                    ShingleSources [PercFlip].volume = 1;
                    ShingleSources [PercFlip].PlayScheduled (NextEventTime);

                    PercFlip++;
                    if (PercFlip > 7) 
                    {
                        PercFlip = 6;
                    }
                }

                ShingleSources [Flip].PlayScheduled (NextEventTime);

                //Calculate next play event time based on number of beats per bar
                NextEventTime += BarLength;

                //Udpate flip to switch to next shingle source
                Flip++;
                // ShingleCount - 3 is 5, so track clips cycle through sources 0 to 5 and never
                // touch the percussion pair.
                if (Flip > ShingleCount - 3)
                {
                    Flip = 0;
                }

                //Increment chunk ID
                Chunk++;
                // Wraps back to the first clip, e.g. with 48 clips Chunk goes from 47 to 0.
                if (Chunk >= NumClips)
                {
                    Chunk = 0;
                }
            }
        }
    }

    //---Playback functions---
    public void Play()
    {
        // Ignored when music is muted in settings or already running, so repeated start events do
        // not schedule twice.
        if (Settings.GetMuteMusic() || Running)
            return;

        // After the first start, a resume reschedules from now and carries on at the current Chunk
        // and Flip with the existing sources.
        if (!PlayFromStart)
        {
            NextEventTime = AudioSettings.dspTime + 0.1;
            Running = true;
        }
        else if (!Init)
        {
            //Create audio sources
            for (int i = 0, j = Chunk; i < ShingleCount; i++, j++)
            {
                // Each source gets its own child object and is preloaded with consecutive clips
                // from Chunk on, so CurrentTrack needs at least Chunk + 8 entries here.
                GameObject go = new GameObject("Shingle" + i);
                go.transform.SetParent(gameObject.transform);

                AudioSource source = go.AddComponent<AudioSource>();
                source.priority = 0;
                source.clip = CurrentTrack[j];
                source.volume = 0.9f;
                source.outputAudioMixerGroup = MixGroup;

                ShingleSources[i] = source;
            }

            //Schedule event
            NextEventTime = AudioSettings.dspTime + 0.1;

            //Play first source
            while (Flip < 1)
            {
                // Only source 0 is scheduled here, leaving Flip at 1 and Chunk one past the first
                // bar; Update schedules everything after it.
                ShingleSources[Flip].PlayScheduled(NextEventTime);
                NextEventTime += BarLength;
                Flip++;
                Chunk++;
            }

            PlayFromStart = false;
            Running = true;
            Init = true;
            LogWrap.Log(LogCat.Game, "Initialised music queue");
        }
    }

    //---Intensity functions---
    private void IntensityLow()
    {
        SwitchTrack(0);
        AddPercussion(false);
    }

    private void IntensityMed()
    {
        SwitchTrack(1);
        AddPercussion(false);
    }

    private void IntensityHigh()
    {
        SwitchTrack(1);
        AddPercussion(true);
    }

    private void OnChunk(ChunkEventArgs e)
    {
        if (e.StreamId == 0)
        {
            AtChunk++;

            // AtChunk starts at -2 after Reset, so the third chunk event on stream 0 switches to
            // medium intensity and the fourth to high.
            if (AtChunk == 1)
            {
                IntensityMed();
            }

            else if (AtChunk == 2)
            {
                IntensityHigh();
            }
        }
    }

    //---Track functions---
    public void SwitchTrack(int trackId)
    {
        // Only IDs 0 and 1 are accepted; Track02 is reached only through percussion.
        if (trackId >= 0 && trackId <= 1)
        {
            CurrentTrackId = trackId;

            if (CurrentTrackId == 0)
            {
                CurrentTrack = Track00;
            }
            else if (CurrentTrackId == 1)
            {
                CurrentTrack = Track01;
            }
        }
        else
        {
            LogWrap.LogError("Invalid track ID: " + trackId);
        }
    }

    public void AddPercussion(bool on)
    {
        AddPerc = on;
    }

    //---State functions---
    public void RandomizeStart()
    {
        // The integer overload excludes the upper bound, so startRand is 0 to 3 and the error
        // branch is not reached.
        int startRand = UnityEngine.Random.Range(0, 4);

        if (startRand == 0)
        {
            Chunk = 0;
        }
        else if (startRand == 1)
        {
            Chunk = 16;
        }
        else if (startRand == 2)
        {
            Chunk = 32;
        }
        else if (startRand == 3)
        {
            Chunk = 40;
        }
        else
        {
            LogWrap.LogError("Invalid starting point ID selected: " + startRand);
        }

        // The next resume starts scheduling on source 0.
        Flip = 0;

        SwitchTrack(0);
    }

    private void Reset()
    {
        // Once initialised, Stop leaves PlayFromStart false, so the next Play resumes at the new
        // random Chunk using the existing sources.
        Stop();
        RandomizeStart();
        IntensityLow();
        AtChunk = -2; 
    }

    //---Stop functions---
    public void Stop()
    {
        // This only halts scheduling; a bar already passed to PlayScheduled still plays out.
        // Before the first Play it does nothing.
        if (Init)
        {
            Running = false;
            PlayFromStart = false;
        }
    }

    public void StopImmediate()
    {
        if (Init)
        {
            // Also stops every source, cutting off both the bar in progress and any already
            // scheduled one.
            Stop();

            for (int i = 0; i < ShingleSources.Length; i++)
            {
                ShingleSources[i].Stop();
            }
        }
    }
    //---Volume---
    private void OnUnpause(UnpauseEventArgs e)
    {
        // Resumes only when returning to gameplay.
        if (e.IsGameplay)
        {
            Play();
        }
    }

    public void SetShingleVolume(int sourceId, float vol)
    {
        // sourceId must be 0 to 7, and the sources exist only after the first Play.
        ShingleSources[sourceId].volume = vol;
    }

    //---Getters and setters---
    public int CurrentTrackId { get; private set; }
    /// <summary>
    /// These are read every frame by OBMusicState and written only inside this class.
    /// </summary>
    public bool Running { get; private set; }
    public int Chunk { get; private set; }
    public bool AddPerc { get; private set; }
    
    [ContextMenu("Sort clips by name")]
    private void SortClips()
    {
        // Update plays clips by array position, so sorting by name in the editor makes name order
        // the playback order.
        Array.Sort(Track00, delegate(AudioClip a, AudioClip b) { return a.name.CompareTo(b.name); });
        Array.Sort(Track01, delegate(AudioClip a, AudioClip b) { return a.name.CompareTo(b.name); });
        Array.Sort(Track02, delegate(AudioClip a, AudioClip b) { return a.name.CompareTo(b.name); });
        LogWrap.Log(LogCat.Game, "All track clips have been sorted alphabetically on " + name);
    }
}
