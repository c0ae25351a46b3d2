using Crystal;
using UnityEngine;

/// <summary>
/// Singularly responsible for playing player sound effects, including
/// randomization of hit/jump sound selection.
/// </summary>
public class PlayerAudio : MonoBehaviour
{
    private AvatarAudio Pack; //the player's avatar's audio pack

    private AudioListener AudListenRdoll;
    private AudioListener AudListenRoot;

    private AudioSource SrcHit;
    private AudioSource SrcIntro;
    private AudioSource SrcJump;
    private AudioSource SrcKO;
    private AudioSource SrcShield;
    private AudioSource SrcStepL;
    private AudioSource SrcStepR;
    private AudioSource SrcVictory;

    private int StepId;

    /// <summary>
    /// Assigns the audio pack and prepares audio sources.
    /// </summary>
    private void Awake()
    {
        // Falls back to the first pack when no active pack is set, so every later Pack access is
        // non-null.
        Pack = Avatars.GetActiveAudio();
        if (Pack == null)
        {
            Pack = Avatars.GetAudio(0);
            LogWrap.LogError("Falling back to default AudioPack: A001_OopsBoy");
        }

        float minDistance = 5f;
        float maxDistance = 20f;

        // Sources and the ragdoll listener sit on the ragdoll root child, so sounds and hearing
        // follow the ragdoll once it detaches from the root's motion.
        GameObject childPlayer = transform.Find("Robo01Hub001").gameObject;

        // Two listeners exist, and at most one should be enabled at a time; Unity expects a single
        // active listener in a scene.
        AudListenRdoll = childPlayer.AddComponent<AudioListener>();
        AudListenRdoll.enabled = false;
        AudListenRoot = gameObject.AddComponent<AudioListener>();

        SrcHit = AudioWrap.AddSource(childPlayer, AudioBank.Get.GrpAvatar, minDistance, maxDistance, 1f, Pack.HitsVol);
        SrcIntro = AudioWrap.AddSource(childPlayer, AudioBank.Get.GrpAvatar, minDistance, maxDistance, 1f, AudioBank.Get.WriggleVol);
        // The fifth argument differs between sources (1 for hit, intro and knockout, 0 for the
        // rest), so keep each source's value when adding or reordering sources.
        SrcJump = AudioWrap.AddSource(childPlayer, AudioBank.Get.GrpAvatar, minDistance, maxDistance, 0f, Pack.JumpsVol);
        SrcKO = AudioWrap.AddSource(childPlayer, AudioBank.Get.GrpAvatar, minDistance, maxDistance, 1f, Pack.KnockoutsVol, 0f);
        SrcShield = AudioWrap.AddSource(childPlayer, AudioBank.Get.GrpAvatar, minDistance, maxDistance, 0f, Pack.ShieldVol);
        SrcStepL = AudioWrap.AddSource(childPlayer, AudioBank.Get.GrpAvatar, minDistance, maxDistance, 0f, Pack.StepsVol);
        SrcStepR = AudioWrap.AddSource(childPlayer, AudioBank.Get.GrpAvatar, minDistance, maxDistance, 0f, Pack.StepsVol);
        SrcVictory = AudioWrap.AddSource(childPlayer, AudioBank.Get.GrpAvatar, minDistance, maxDistance, 0f, Pack.VictoriesVol);

        // Intro and shield sources are left out and keep the default pitch, since they play shared
        // bank clips rather than pack clips.
        if (Pack.Pitch != 1f)
        {
            SrcHit.pitch = Pack.Pitch;
            SrcJump.pitch = Pack.Pitch;
            SrcKO.pitch = Pack.Pitch;
            SrcStepL.pitch = Pack.Pitch;
            SrcStepR.pitch = Pack.Pitch;
            SrcVictory.pitch = Pack.Pitch;
        }
    }

    /// <summary>
    /// Adds event subscriptions.
    /// </summary>
    private void OnEnable()
    {
        EventManager.OnGame += OnGame;
        EventManager.OnKnockout += OnKnockout;
        EventManager.OnRevive += OnRevive;
        EventManager.OnPrize += OnPrize;
    }

    /// <summary>
    /// Removes event subscriptions.
    /// </summary>
    private void OnDisable()
    {
        EventManager.OnGame -= OnGame;
        EventManager.OnKnockout -= OnKnockout;
        EventManager.OnRevive -= OnRevive;
        EventManager.OnPrize -= OnPrize;
    }

    /// <summary>
    /// Stops the wriggle track right as the game begins.
    /// </summary>
    private void OnGame()
    {
        AudioWrap.Stop(SrcIntro);
    }

    /// <summary>
    /// Audio effect of the player's hands and legs being sensed. The optional volume is how hard they made contact with the map.
    /// </summary>
    public void Hit(float vol = 1f)
    {
        // Only retriggers when idle or after 0.15 to 0.25 s of the current clip, so a burst of
        // ragdoll contacts produces spaced hits instead of restarting the sound every frame.
        if (!SrcHit.isPlaying || (SrcHit.isPlaying && SrcHit.time > Random.Range(0.15f, 0.25f)))
        {
            // Clamps to 0..1; PlayerPart passes impulse / 10, so an impulse of 25 gives 2.5 and is
            // clamped to 1.
            vol = vol > 1f ? 1f : (vol < 0f ? 0f : vol);
            SrcHit.volume = vol;

            // Random.Range with int bounds excludes the maximum, so any index in the array can be
            // picked; an empty Hits array would throw here.
            AudioWrap.Play(AudCat.Sfx, SrcHit, Pack.Hits[Random.Range(0, Pack.Hits.Length)]);
        }
    }

    /// <summary>
    /// Audio effect of the player jumping.
    /// </summary>
    public void Jump()
    {
        AudioWrap.Play(AudCat.Sfx, SrcJump, Pack.Jumps[Random.Range(0, Pack.Jumps.Length)]);
    }

    /// <summary>
    /// Audio effect of the player being knocked out.
    /// </summary>
    private void OnKnockout()
    {
        // Hearing moves to the ragdoll root because the root object no longer carries the visible
        // body after knockout.
        AudListenRoot.enabled = false;
        AudListenRdoll.enabled = true;

        // Hit() runs with full volume, so the knockout always has a hard impact alongside the
        // voice clip.
        Hit();
        AudioWrap.Play(AudCat.Sfx, SrcKO, Pack.Knockouts[Random.Range(0, Pack.Knockouts.Length)]);
    }

    /// <summary>
    /// Toggles the ragdoll's audio listener as the prize opens/closes.
    /// </summary>
    private void OnPrize(PrizeEventArgs e)
    {
        // While the prize is open neither listener is enabled; closing it re-enables the ragdoll
        // listener, which assumes the player is still knocked out.
        if (e.Open)
        {
            AudListenRdoll.enabled = false;
        }
        else
        {
            AudListenRdoll.enabled = true;
        }
    }

    /// <summary>
    /// Moves listening back to the player root as the player is revived.
    /// </summary>
    private void OnRevive()
    {
        AudListenRdoll.enabled = false;
        AudListenRoot.enabled = true;
    }

    /// <summary>
    /// Audio effect of a shield being consumed, played only when the player survived.
    /// </summary>
    public void Shield(bool playerSurvived)
    {
        if (playerSurvived)
        {
            AudioWrap.Play(AudCat.Sfx, SrcShield, AudioBank.Get.ShieldBreak);
        }
    }

    /// <summary>
    /// Audio effect of left footfalls, selecting randomly or ordered.
    /// </summary>
    public void StepLeft()
    {
        if (Pack.StepsSequential)
        {
            StepOrdered(SrcStepL);
        }
        else
        {
            AudioWrap.Play(AudCat.Sfx, SrcStepL, Pack.Steps[Random.Range(0, Pack.Steps.Length)]);
        }
    }

    /// <summary>
    /// Audio effect of right footfalls, selecting randomly or ordered.
    /// </summary>
    public void StepRight()
    {
        if (Pack.StepsSequential)
        {
            StepOrdered(SrcStepR);
        }
        else
        {
            AudioWrap.Play(AudCat.Sfx, SrcStepR, Pack.Steps[Random.Range(0, Pack.Steps.Length)]);
        }
    }

    /// <summary>
    /// Audio effect of ordered footfalls.
    /// </summary>
    public void StepOrdered(AudioSource src)
    {
        // StepId is shared by both feet, so left and right steps advance one sequence together
        // rather than alternating two separate ones.
        AudioWrap.Play(AudCat.Sfx, src, Pack.Steps[StepId]);

        StepId++;

        // Wraps after the last clip; with 3 steps the order is 0,1,2,0. A pack with fewer steps
        // than the current StepId would throw before the wrap.
        if (StepId >= Pack.Steps.Length)
        {
            StepId = 0;
        }
    }

    /// <summary>
    /// Audio effect of the player's victory run.
    /// </summary>
    public void Victory()
    {
        AudioWrap.Play(AudCat.Sfx, SrcVictory, Pack.Victories[Random.Range(0, Pack.Victories.Length)]);
    }

    /// <summary>
    /// Audio effect of the player's intro wriggle.
    /// </summary>
    public void Wriggle()
    {
        AudioWrap.Play(AudCat.Sfx, SrcIntro, AudioBank.Get.Wriggle);
    }
}
